/*
 * Changes item counts under the Item URL name. Each addItem call queues one item change in
 * inArrayData, and getResult wraps the returned item at a position in an ItemResult.
 */
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;
using Jalvalio.Data;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 아이템 증감.
	/// </summary>
	public class ItemsDataPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "itemsdata";
		public const string PACKET_ELEMENTNAME_SUB = "item";
		public const string PACKET_URLNAME = "Item";
		
		/// <summary>
		/// 갯수를 입력한걸로 설정
		/// </summary>
		public const int OPERATOR_SET = 0;
		
		/// <summary>
		/// 입력수만큼 현재 갯수에서 추가
		/// </summary>
		public const int OPERATOR_ADD = 1;
		
		/// <summary>
		/// 입력수 만큼 현재 갯수에서 감소
		/// </summary>
		public const int OPERATOR_SUB = 2;
		
		/// <summary>
		/// 아이템 삭제
		/// </summary>
		public const int OPERATOR_DEL = 3;
		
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
		
		public void addItem(int oper, int itemtype, int itemid, int itemattr, long itemcount) {
			Hashtable data = new Hashtable ();
			
			// The oper value should be OPERATOR_SET (0), OPERATOR_ADD (1), OPERATOR_SUB (2) or
			// OPERATOR_DEL (3), but it is stored without a check. All five values go through
			// Util.parseString.
			data.Add ("operator", Util.parseString(oper));
			data.Add ("itemtype", Util.parseString(itemtype));
			data.Add ("itemid", Util.parseString(itemid));
			data.Add ("itemattr", Util.parseString(itemattr));
			data.Add ("itemcount", Util.parseString(itemcount));

			inArrayData.Add (data);
		}
		
		public void addItem(int oper, BaseItem item) {
			// Spreads a BaseItem into the five-value overload, so both overloads queue the same
			// kind of entry.
			addItem(oper, item.getType(), item.getId(), item.getAttr(), item.getCount());
		}
		
		public ItemResult getResult(int pos) {
			return new ItemResult(getItem(pos));
		}
	}
}
