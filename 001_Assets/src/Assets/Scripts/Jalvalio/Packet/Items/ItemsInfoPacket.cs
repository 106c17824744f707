/*
 * Requests item definitions under the Item URL name, filtered by a category and a value, with an
 * auth sequence set through setAuthSeq. getResult wraps each returned item in an ItemInfo.
 */
using Jalvalio.Base;
using Jalvalio.Utils;
using Jalvalio.Data;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 아이템 정보
	/// </summary>
	public class ItemsInfoPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "itemsinfo";
		public const string PACKET_ELEMENTNAME_SUB = "item";
		public const string PACKET_URLNAME = "Item";

		public const int CATEGORY_ALL = 0;
		public const int CATEGORY_TYPE = 1;
		public const int CATEGORY_ID = 2;
		
		public const int TYPE_ALL = 0;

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
			// Category and value are added as ints here, not converted to strings as they are in
			// ItemsEffectPacket.
			inPacket.Add("category", category);
		}
		
		public void setValue(int val) {
			inPacket.Add("value", val);
		}
		
		public void setAuthSeq(string authseq) {
			inPacket.Add("authseq", authseq);
		}
		
		public string getAuthSeq() {
			// Reads the lower-case key authseq back from the response.
			return Util.parseString(outPacket["authseq"]);
		}
		
		public ItemInfo getResult(int pos) {
			return new ItemInfo(getItem(pos));
		}
	}
}
