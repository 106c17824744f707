/*
 * Puts a request body between a fixed XML declaration and SOAP envelope, and loads response text
 * into an XmlDocument. LoadXml throws on malformed text, and parse does not catch it.
 */
using System.Xml;

namespace Jalvalio.Net.Protocol
{
	/// <summary>
	/// SOAP 봉투
	/// </summary>
	public static class SoapEnvelope
	{
		private const string HEAD = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>";
		private const string TAIL = "</soap:Body></soap:Envelope>";

		public static string wrap(string body) {
			return HEAD + body + TAIL;
		}

		public static XmlDocument parse(string xml) {
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc;
		}
	}
}
