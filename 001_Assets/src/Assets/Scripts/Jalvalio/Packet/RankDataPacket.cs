/*
 * Uploads rank points to the Rank endpoint as an array of entries, with one entry for each addRank
 * call.
 */
using System.Collections;
using Jalvalio.Base;


namespace Jalvalio.Packet
{
	public class RankDataPacket : BaseArrayPacket 
	{
		public const string PACKET_ELEMENTNAME = "ranksdata"; //packet root element명
		public const string PACKET_ELEMENTNAME_SUB = "rank";
		
		public const string PACKET_URLNAME = "Rank";
		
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
		/// Each call appends a new hashtable to inArrayData, so calling it twice with the same id
		/// sends two entries; the point is kept as a long.
		/// </summary>
		public void addRank(int id, long point)
		{
			Hashtable item = new Hashtable();
			item.Add("ranktype", id);
			item.Add("rankpoint", point);

			inArrayData.Add(item);
		}
	}
}
