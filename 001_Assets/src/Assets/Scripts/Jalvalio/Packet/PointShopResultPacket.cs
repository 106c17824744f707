/*
 * Sends a point-shop purchase request for one product and reads back results for each returned
 * item. setPointShopId puts the product ID into inPacket under PRODUCT_ID. The recipient auth
 * sequence and message are optional and are added only when non-empty. After the reply,
 * getToAuthSeq reads a top-level field from outPacket, and getResult(pos) wraps each item in a
 * PointShopResult, which adds OBJECT_ID and error to what BaseItem reads.
 */
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;


namespace Jalvalio.Packet
{
	public class PointShopResultPacket : BaseArrayPacket 
	{
		public const string PACKET_ELEMENTNAME = "pointshopresult"; //packet root element명
		
		/** Element이름 */
		public const string PACKET_ELEMENTNAME_SUB = "shop";
		
		public const string PACKET_URLNAME = "Shop";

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

		public void setPointShopId(int pointshopid)
		{
			inPacket.Add("PRODUCT_ID", pointshopid);
		}
		
		/// <summary>
		/// A null or empty value leaves the toauthseq key out of the request entirely, rather than
		/// sending an empty string.
		/// </summary>
		public void setToAuthSeq(string authseq)
		{
			if(!string.IsNullOrEmpty(authseq))
			{
				inPacket.Add("toauthseq", authseq);
			}
		}
		
		/// <summary>
		/// Same rule as setToAuthSeq: nothing is added for a null or empty message.
		/// </summary>
		public void setToMessage(string message)
		{ 
			if(!string.IsNullOrEmpty(message))
			{
				inPacket.Add("tomessage", message);
			}
		}
		
		public string getToAuthSeq()
		{
			return Util.parseString(outPacket["toauthseq"]);
		}
		public PointShopResult getResult(int pos)
		{
			return new PointShopResult(getItem(pos));
		}
		
		public class PointShopResult : BaseItem
		{
			private string objectid;
			
			private int error;
			
			public PointShopResult(Hashtable data) : base(data)
			{
				objectid = Util.parseString(data["OBJECT_ID"]);
				error = Util.parseInt(data["error"]);
			}
			
			public string getObjectid()
			{
				return objectid;
			}
			
			public int getError()
			{
				return error;
			}
			
			public override string ToString ()
			{
				return string.Format("[PointShopResult]ERROR:{0}, ITEM{1}", getError(), base.ToString());
			}
		}
	}
}
