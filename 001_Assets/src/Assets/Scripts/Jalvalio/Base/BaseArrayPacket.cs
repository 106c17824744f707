/*
 * Sends a list of hashtables as repeated XML elements whose attribute values pass through
 * encryptURL, and parses same-named response elements back into hashtables with decrypted values.
 * Subclasses name the element and URL, from which the service URL, namespace and sub-action are
 * built.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Xml;

namespace Jalvalio.Base
{
	public abstract class BaseArrayPacket : BasePacket {
		/// <summary>
		/// 내부 데이터(String 변환)
		/// </summary>
		protected ArrayList inArrayData;
		
		/// <summary>
		/// 외부 데이타(수신데이타)
		/// </summary>
		protected ArrayList outArrayData;

		/// <summary>
		/// 서브 패킷 처리. 각 클래스에서 구현.
		/// </summary>
		public abstract string getElementSubName();
		
		public abstract string getUrlName();

		public BaseArrayPacket() {
			inArrayData = new ArrayList();
		}
		
		public override string getUrl() {
			return getUrlName() + "?wsdl";
		}
		
		public override string getNamespace() {
			return "http://hub.gameserver.example/" + getUrlName();
		}
		
		public override string getXmlSub() {
			// Returns null, not an empty string, when nothing was queued.
			if(inArrayData.Count == 0) return null;   // 배열 데이타 없음

			StringBuilder sbPacket = new StringBuilder();

			foreach (Hashtable subElement in inArrayData) {
				sbPacket.Append("<").Append(getElementSubName());
				foreach(System.Collections.DictionaryEntry pair in subElement) {
					sbPacket.Append(" " + pair.Key + "=\"")
						.Append(Utils.SecretManager.encryptURL(pair.Value.ToString()))
						.Append("\"");
				}
				sbPacket.Append(">");
				// Each element is left empty, with its data only in attributes, e.g. <name
				// key="…"></name>; attribute order follows Hashtable enumeration, not insertion
				// order.
				sbPacket.Append("</").Append(getElementSubName()).Append(">");
			}
			return sbPacket.ToString ();
		}
		
		public int getItemCount() {
			if(outArrayData != null) {
				return outArrayData.Count;
			} else return 0;
		}
		
		public Hashtable getItem(int pos) {
			if(outArrayData != null) {
				// Throws on an out-of-range pos; null only when no response was parsed.
				return (Hashtable)outArrayData[pos];
			} else return null;
		}
		
		public string getSoapActionSub() {
			return getNamespace() + "/" + getElementSubName();
		}
		
		public override void setXmlSub (XmlDocument doc)
		{
			if(getElementSubName() == null) return;
				
			// Replaced on each parse, dropping earlier results.
			outArrayData = new ArrayList();
			
			// Matches the tag at any depth in the document.
			XmlNodeList oCollection = doc.GetElementsByTagName(getElementSubName());
			foreach (XmlNode oNode in oCollection) {
				Hashtable item = new Hashtable();
				foreach(XmlAttribute oAttribute in oNode.Attributes) {
					item.Add(oAttribute.Name, Utils.SecretManager.decryptURL(oAttribute.Value));
				}
				
				outArrayData.Add(item);
			}
		}
		
		public override string ToString ()
		{
			return string.Format("[{3}]ERROR:{0}, TIME:{1}, COUNT:{2}", getError(), getTime(), getItemCount(), this.GetType().Name);
		}
	}
}
