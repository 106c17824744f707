/*
 * Requests extra rank data by category and option, and turns each returned item into a RankExtra.
 * getRankExtra reads the category back from inPacket. The value given to setCategory before
 * sending therefore also decides how each reply item is parsed.
 */
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;


namespace Jalvalio.Packet
{
	/**
	 * 랭크 리스트를 요청한다.
	 */
	public class RankExtraPacket : BaseArrayPacket
	{
		public const string PACKET_ELEMENTNAME = "rankextra"; //packet root element명
		
		/** Element이름 */
		public const string PACKET_ELEMENTNAME_SUB = "rank";
		
		public const string PACKET_URLNAME = "Rank";

		public const int CATEGORY_CLEARREMAINTIME = 1;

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

		public void setCategory(int category)
		{
			inPacket.Add("category", category);
		}

		public void setOption(int option)
		{
			inPacket.Add("option", option);
		}

		public RankExtra getRankExtra(int pos)
		{
			// Uses the request's category rather than anything from the reply, so setCategory must
			// have been called on this same packet.
			return new RankExtra(Util.parseInt(inPacket["category"]), getItem(pos));
		}

		public class RankExtra
		{
			private int category;
			
			private long valueLong;

			public RankExtra(int category, Hashtable data)
			{
				this.category = category;

				// Only CATEGORY_CLEARREMAINTIME reads a field, REMAIN_TIME, as a long. For any
				// other category valueLong keeps its default of 0; for example, category 5 gives
				// VALUE:0 in ToString.
				switch(category)
				{
				case CATEGORY_CLEARREMAINTIME:
					valueLong = Util.parseLong(data["REMAIN_TIME"]);
					break;
				}
			}

			public int getCategory()
			{
				return category;
			}

			public long getLongValue()
			{
				return valueLong;
			}

			public override string ToString ()
			{
				return string.Format("[RankExtra]CATEGORY:{0}, VALUE:{1}", getCategory(), getLongValue());
			}
	
		}
	}
}
