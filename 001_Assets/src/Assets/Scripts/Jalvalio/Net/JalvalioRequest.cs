using System.Collections.Generic;
using System.Text;
using System.Xml;
using UnityEngine;

using Jalvalio.Base;
using Jalvalio.Constants;
using Jalvalio.Net.Protocol;
using Jalvalio.Utils;

namespace Jalvalio.Net
{
	/// <summary>
	/// 패킷 하나의 HTTP 전송 (POST http://host:port/url)
	/// </summary>
	public class JalvalioRequest
	{
		private const string TAG = "JalvalioRequest";
		private BasePacket mPacket;
		private WWW mWWW;

		public JalvalioRequest(BasePacket packet) {
			mPacket = packet;
		}

		public WWW send() {
			string url = "http://" + JalvalioConfig.getServerHost() + ":" + JalvalioConfig.getServerPort() + "/" + mPacket.getUrl();
			string xml = mPacket.getXml();
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers["Content-Type"] = "text/xml; charset=utf-8";
			headers["SOAPAction"] = "\"" + mPacket.getSoapAction() + "\"";
			Log.d(TAG, url + " " + xml);
			mWWW = new WWW(url, Encoding.UTF8.GetBytes(xml), headers);
			return mWWW;
		}

		public void receive() {
			// The transfer error is checked before anything else, so a failed request sets
			// ERROR_NETWORK and never reaches the parser.
			if (!string.IsNullOrEmpty(mWWW.error)) {
				Log.e(TAG, mPacket.getElementName() + " " + mWWW.error);
				mPacket.setError(ErrorCode.ERROR_NETWORK);
				return;
			}
			Log.d(TAG, mWWW.text);
			try {
				// Only an XmlException is caught here and turned into ERROR_PARSE.
				mPacket.setXml(SoapEnvelope.parse(mWWW.text));
			} catch (XmlException e) {
				Log.e(TAG, mPacket.getElementName() + " " + e.Message);
				mPacket.setError(ErrorCode.ERROR_PARSE);
			}
		}
	}
}
