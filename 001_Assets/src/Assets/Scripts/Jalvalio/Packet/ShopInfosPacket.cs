/*
 * Requests the shop item list from the Shop endpoint, optionally narrowed by a category, and reads
 * each returned item as a Shop. setCategory and setValue put request parameters into inPacket
 * before sending. After the reply, getResult(pos) wraps the item hashtable at that position.
 */
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;


namespace Jalvalio.Packet
{
	/**
	 * 상점 리스트를 요청한다.
	 */
	public class ShopInfosPacket : BaseArrayPacket 
	{
		public const string PACKET_ELEMENTNAME = "shopinfos"; //packet root element명
		
		/** Element이름 */
		public const string PACKET_ELEMENTNAME_SUB = "shop";
		
		public const string PACKET_URLNAME = "Shop";

		/** 전체목록 */
		public const int CATEGORY_ALL = 0;
		/** 타입별 */
		public const int CATEGORY_TYPE = 1;
		/** Code로 */
		public const int CATEGORY_CODE = 2;

		public override string getElementSubName()
		{
			return PACKET_ELEMENTNAME_SUB;
		}

		public override string getUrlName()
		{
			return PACKET_URLNAME;
		}

		public override string getElementName()
		{
			return PACKET_ELEMENTNAME;
		}

		/// <summary>
		/// Expects one of the CATEGORY_ constants above: 0 for the whole list, 1 by type, 2 by
		/// code.
		/// </summary>
		public void setCategory(int category)
		{
			inPacket.Add("category", category);
		}

		/// <summary>
		/// Both overloads write the same key, value: this one with an int and the next with a
		/// string, so the stored type follows whichever overload is called.
		/// </summary>
		public void setValue(int val)
		{
			inPacket.Add("value", val);
		}

		public void setValue(string val)
		{
			inPacket.Add("value", val);
		}

		/// <summary>
		/// Builds a new Shop from the item at pos on every call; nothing is cached.
		/// </summary>
		public Shop getResult(int pos)
		{
			return new Shop(getItem(pos));
		}
		
		public class Shop : UnityEngine.Object
		{
			private int idx;

			private long price;

			private string desc;

			private string code;

			private string sname;
			
			private string imgurl;
			
			private int type;
			
			private int option1;
			
			/// <summary>
			/// Reads eight fields by upper-case keys. The price is parsed as a long, while idx,
			/// type and option1 are ints, and code comes from BILL_CODE.
			/// </summary>
			public Shop(Hashtable data)
			{
				idx = Util.parseInt(data["IDX"]);
				price = Util.parseLong(data["ITEM_PRICE"]);
				desc = Util.parseString(data["ITEM_DESC"]);
				code = Util.parseString(data["BILL_CODE"]);
				imgurl = Util.parseString(data["IMG_URL"]);
				sname = Util.parseString(data["ITEM_NAME"]);
				type = Util.parseInt(data["SHOP_TYPE"]);
				option1 = Util.parseInt(data["ITEM_OPTION1"]);
			}

			public int getIdx()
			{
				return idx;
			}

			public int getType()
			{
				return type;
			}

			public long getPrice()
			{
				return price;
			}

			public string getDesc()
			{
				return desc;
			}

			public string getCode()
			{
				return code;
			}

			public string getName()
			{
				return sname;
			}
			
			public string getImgurl()
			{
				return imgurl;
			}
			
			public int getOption1()
			{
				return option1;
			}

			public override string ToString ()
			{
				return string.Format("[Shop]ID:{0}, NAME:{1}, PRICE:{2}, CODE:{3}", getIdx(), getName(), getPrice(), getCode());
			}
	
		}
	}
}
