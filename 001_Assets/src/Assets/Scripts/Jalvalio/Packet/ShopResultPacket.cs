/*
 * Reports a shop billing outcome to the Shop endpoint and reads back a result string and one
 * ShopResult for each returned item. The bill code and result go into inPacket under billcode and
 * result. An optional recipient auth sequence and message are added only when non-empty. After the
 * reply, getResult() reads the top-level result from outPacket, while getResult(pos) wraps one
 * item.
 */
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;


namespace Jalvalio.Packet
{
	public class ShopResultPacket : BaseArrayPacket 
	{
		public const string PACKET_ELEMENTNAME = "shopresult"; //packet root element명
		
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

		public void setCode(string code)
		{
			inPacket.Add("billcode", code);
		}

		public void setResult(string result)
		{
			inPacket.Add("result", result);
		}
		
		/// <summary>
		/// A null or empty value leaves toauthseq out of the request, rather than sending it empty.
		/// </summary>
		public void setToAuthSeq(string authseq)
		{
			if(!string.IsNullOrEmpty(authseq))
			{
				inPacket.Add("toauthseq", authseq);
			}
		}
		
		public void setToMessage(string message)
		{ 
			if(!string.IsNullOrEmpty(message))
			{
				inPacket.Add("tomessage", message);
			}
		}
		
		/// <summary>
		/// Uses the same key, result, as setResult, but reads the reply's outPacket rather than the
		/// request.
		/// </summary>
		public string getResult()
		{
			return Util.parseString(outPacket["result"]);
		}
		
		public ShopResult getResult(int pos)
		{
			return new ShopResult(getItem(pos));
		}
		
		public override string ToString ()
		{
			return string.Format("{0}, RESULT:{1}", base.ToString(), getResult());
		}
		
		public class ShopResult : BaseItem
		{
			private string objectid;
			
			private int error;
			
			/// <summary>
			/// OBJECT_ID and error are read in addition to whatever BaseItem takes from the same
			/// hashtable.
			/// </summary>
			public ShopResult(Hashtable data) : base(data)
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
				return string.Format("[ShopResult]ERROR:{0}, ITEM{1}", getError(), base.ToString());
			}
		}
	}
}
