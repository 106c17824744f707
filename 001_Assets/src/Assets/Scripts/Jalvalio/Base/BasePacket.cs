/*
 * Builds a SOAP request from a packet's request table and reads a SOAP response back into its
 * response table. getXml writes an element named by getElementName in getNamespace, with the
 * encoded authid, the secret level and each non-null inPacket entry as percent-encoded attributes.
 * It then adds the child markup from getXmlSub and wraps the whole element in a SOAP envelope.
 * setXml takes the first response element with the same name, decodes its attributes into
 * outPacket and passes the document to setXmlSub, after which callback hands the packet to the
 * registered delegate.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

using Jalvalio.Utils;

namespace Jalvalio.Base
{
	/// <summary>
	/// 패킷 기본 클래스. 요청(inPacket)을 XML로 만들고, 응답 XML을 outPacket에 담는다.
	/// </summary>
	public abstract class BasePacket
	{
		public delegate void onCallbackResult(BasePacket packet);

		/// <summary>
		/// 요청 데이타
		/// </summary>
		protected Hashtable inPacket = new Hashtable();

		/// <summary>
		/// 응답 데이타
		/// </summary>
		protected Hashtable outPacket = new Hashtable();

		private onCallbackResult mCallbackResult;
		private string mAuthId = string.Empty;
		/// <summary>
		/// -1 means unset, so getmSecret falls back to the configured default: setmSecret(2) gives
		/// 2, while never calling it gives JalvalioConfig.getDefaultSecretLevel().
		/// </summary>
		private int mSecret = -1;
		private string mTag = string.Empty;
		private object mTagObject;

		public abstract string getElementName();
		public abstract string getUrl();
		public abstract string getNamespace();

		public virtual string getXmlSub() {
			return null;
		}

		public virtual void setXmlSub(XmlDocument doc) {
		}

		#region 요청 설정
		public void setmCallbackResult(onCallbackResult callback) { mCallbackResult = callback; }
		public void setAuthId(string authid) { mAuthId = authid; }
		public void setmSecret(int level) { mSecret = level; }
		public int getmSecret() { return mSecret < 0 ? JalvalioConfig.getDefaultSecretLevel() : mSecret; }
		public void setTag(string tag) { mTag = tag; }
		public string getTag() { return mTag; }
		public void setTagObject(object tag) { mTagObject = tag; }
		public object getTagObject() { return mTagObject; }
		#endregion

		#region 응답
		public int getError() {
			// After setXml, "error" holds the decoded attribute string, and after setError it
			// holds an int, so both forms are read through Util.parseInt.
			return Util.parseInt(outPacket["error"]);
		}

		public void setError(int error) {
			outPacket["error"] = error;
		}

		public string getTime() {
			return Util.parseString(outPacket["time"]);
		}
		#endregion

		public string getSoapAction() {
			return getNamespace() + "/" + getElementName();
		}

		/// <summary>
		/// 요청 XML (root 속성 = inPacket, 하위 = getXmlSub)
		/// </summary>
		public string getXml() {
			StringBuilder sb = new StringBuilder();
			sb.Append("<").Append(getElementName()).Append(" xmlns=\"").Append(getNamespace()).Append("\"");
			sb.Append(" authid=\"").Append(SecretManager.encryptURL(mAuthId)).Append("\"");
			sb.Append(" secret=\"").Append(getmSecret()).Append("\"");
			foreach (DictionaryEntry pair in inPacket) {
				// A null value writes no attribute at all, but an empty string still writes the
				// attribute with an empty value.
				if (pair.Value == null) continue;
				sb.Append(" ").Append(pair.Key).Append("=\"").Append(SecretManager.encryptURL(pair.Value.ToString())).Append("\"");
			}
			// If getXmlSub returns null, StringBuilder appends nothing, so the element has an
			// empty body.
			sb.Append(">").Append(getXmlSub()).Append("</").Append(getElementName()).Append(">");
			return Net.Protocol.SoapEnvelope.wrap(sb.ToString());
		}

		/// <summary>
		/// 응답 XML을 outPacket과 하위 데이타로 읽는다.
		/// </summary>
		public void setXml(XmlDocument doc) {
			XmlNode node = doc.GetElementsByTagName(getElementName())[0];
			// XmlNodeList returns null for a missing index, so a response without this element
			// sets ERROR_PARSE (-2) and skips setXmlSub.
			if (node == null) {
				setError(Constants.ErrorCode.ERROR_PARSE);
				return;
			}
			foreach (XmlAttribute attr in node.Attributes) {
				// Response attributes overwrite keys that are already there, so the server's error
				// and time replace earlier values.
				outPacket[attr.Name] = SecretManager.decryptURL(attr.Value);
			}
			setXmlSub(doc);
		}

		public void callback() {
			if (mCallbackResult != null) mCallbackResult(this);
		}

		public override string ToString() {
			return string.Format("[{0}]ERROR:{1}, TIME:{2}", GetType().Name, getError(), getTime());
		}
	}
}
