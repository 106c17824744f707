/*
 * Builds the request for the point-shop list and reads each returned entry back as a PointShop.
 * The three name getters give the base array packet the URL name, root element and per-item
 * element for this exchange. setCategory and setValue add request parameters to inPacket before
 * sending. After the reply arrives, getPointShop(pos) wraps the item hashtable at that position in
 * a new PointShop.
 */
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;


namespace Jalvalio.Packet
{
	/**
	 * 포인트상점 리스트를 요청한다.
	 */
	public class PointShopInfoPacket : BaseArrayPacket 
	{
		public const string PACKET_ELEMENTNAME = "pointshopinfo"; //packet root element명
		
		/** Element이름 */
		public const string PACKET_ELEMENTNAME_SUB = "shop";
		
		public const string PACKET_URLNAME = "Shop";

		/** 전체목록 */
		public const int CATEGORY_ALL = 0;
		/** 타입별 */
		public const int CATEGORY_TYPE = 1;
		/** ID별 */
		public const int CATEGORY_ID = 2;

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
		/// Expects one of the CATEGORY_ constants above: 0 for the whole list, 1 by type, 2 by ID.
		/// </summary>
		public void setCategory(int category)
		{
			inPacket.Add("category", category);
		}

		public void setValue(int val)
		{
			inPacket.Add("value", val);
		}

		/// <summary>
		/// Builds a new PointShop on each call, so calling it twice for the same pos gives two
		/// separate objects.
		/// </summary>
		public PointShop getPointShop(int pos)
		{
			return new PointShop(getItem(pos));
		}
		
		public class PointShop : UnityEngine.Object
		{
			private int id;
			
			private int type;
			
			private string sname;
			
			private int itemid;
			
			private int price;
			
			private int saleprice;
			
			/// <summary>
			/// Copies every field out of the reply hashtable once, here; the getters return these
			/// copies, so later changes to the hashtable are not seen.
			/// </summary>
			public PointShop(Hashtable data)
			{
				id = Util.parseInt(data["PRODUCT_ID"]);
				type = Util.parseInt(data["PRODUCT_TYPE"]);
				sname = Util.parseString(data["PRODUCT_NAME"]);
				itemid = Util.parseInt(data["POINT_ITEMID"]);
				price = Util.parseInt(data["PRODUCT_PRICE"]);
				saleprice = Util.parseInt(data["PRODUCT_SALE_PRICE"]);
			}

			public int getId()
			{
				return id;
			}

			public int getType()
			{
				return type;
			}

			public string getName()
			{
				return sname;
			}

			public int getItemid()
			{
				return itemid;
			}

			public int getPrice()
			{
				return price;
			}

			public int getSaleprice()
			{
				return saleprice;
			}

			public override string ToString ()
			{
				return string.Format("[PointShop]ID:{0}, TYPE:{1}, NAME:{2}, ITEMID:{3}, PRICE:{4}, SALE:{5}", getId(), getType(), getName(), getItemid(), getPrice(), getSaleprice());
			}
	
		}
	}
}
