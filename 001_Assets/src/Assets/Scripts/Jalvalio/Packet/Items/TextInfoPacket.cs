/*
 * Fetches item text entries under the Item URL name. setCategory and setValue narrow the request,
 * and getText wraps the item at a position in a Text that holds an ID, a type and the string
 * itself.
 */
using System;
using Jalvalio.Base;
using Jalvalio.Utils;
using System.Collections;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 아이템 텍스트 정보 (TextinfoDataPacket)
	/// </summary>
	public class TextInfoPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "textinfo";
		public const string PACKET_ELEMENTNAME_SUB = "text";
		public const string PACKET_URLNAME = "Item";
		
		public const int CATEGORY_ALL = 0;
		public const int CATEGORY_TYPE = 1;
		public const int CATEGORY_ID = 2;

		public override string getElementSubName ()
		{
			return PACKET_ELEMENTNAME_SUB;
		}
		
		public override string getUrlName()
		{
			return PACKET_URLNAME;
		}
		
		public override string getElementName() {
			return PACKET_ELEMENTNAME;
		}
		
		public void setCategory(int category) {
			// Stored as an int, as in ItemsInfoPacket, rather than converted through
			// Util.parseString.
			inPacket.Add("category", category);
		}
		
		public void setValue(int val) {
			inPacket.Add("value", val);
		}
		
		public Text getText(int pos) {
			// Each call builds a new Text from the item Hashtable at pos.
			return new Text(getItem(pos));
		}

		/// <summary>
		/// 텍스트 정보 한가지
		/// </summary>
		public class Text : UnityEngine.Object
		{
			private int id;
			private int type;
			/// <summary>
			/// Holds the string that getText returns, copied from the TEXT key.
			/// </summary>
			private string text;
			
			public Text(Hashtable data) {
				id = Util.parseInt(data["TEXT_ID"]);
				type = Util.parseInt(data["TEXT_TYPE"]);
				text = Util.parseString(data["TEXT"]);
			}
			
			public int getId() {
				return id;
			}
			
			public string getText() {
				return text;
			}
			
			public int getType() {
				return type;
			}
			
			public override string ToString ()
			{
				return string.Format("[Text]ID:{0}, TYPE:{1}, TEXT:{2}", getId(), getType(), getText());
			}
		}
	}
}
