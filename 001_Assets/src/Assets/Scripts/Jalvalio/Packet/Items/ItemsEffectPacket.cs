/*
 * Requests item effects under the Item URL name. setCategory chooses all, by type or by ID, and
 * setValue supplies the value that category needs. getResult wraps each returned item in an
 * ItemEffect.
 */
using Jalvalio.Base;
using Jalvalio.Utils;
using Jalvalio.Data;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 아이템 효과
	/// </summary>
	public class ItemsEffectPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "itemseffect";
		public const string PACKET_ELEMENTNAME_SUB = "item";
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
		
		/// <summary>
		/// 카테고리에 따라 value를 다르게 셋팅해서 사용해야 합니다.
		/// </summary>
		public void setCategory(int category) {
			inPacket.Add("category", Util.parseString(category));
		}
		
		/// <summary>
		/// Stored through Util.parseString, just like the category.
		/// </summary>
		public void setValue(int val) {
			inPacket.Add("value", Util.parseString(val));
		}
		
		public ItemEffect getResult(int pos) {
			return new ItemEffect(getItem(pos));
		}
	}
}
