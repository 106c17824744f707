/*
 * Sends one or more team join or leave results to the Team endpoint as entries in inArrayData.
 * addJoinResult and addOutResult build the same four-key entry and differ only in resulttype:
 * TYPE_JOINREQUEST (1) or TYPE_OUT (2). Both kinds can therefore be mixed in one request, in the
 * order they were added.
 */
using System.Collections;
using Jalvalio.Base;


namespace Jalvalio.Packet
{
	/**
	 * 팀원 참가/탈퇴 처리
	 */
	public class TeamResultsPacket : BaseArrayPacket
	{
		public const string PACKET_ELEMENTNAME = "teamresults"; //packet root element명
		
		/** Element이름 */
		public const string PACKET_ELEMENTNAME_SUB = "team";
		
		public const string PACKET_URLNAME = "Team";

		public const int TYPE_JOINREQUEST = 1;
		
		public const int TYPE_OUT = 2;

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
		/// Every call appends a new entry, so the same team and auth sequence can appear more than
		/// once.
		/// </summary>
		public void addJoinResult(long teamdataidx, string authseq, string message)
		{
			Hashtable item = new Hashtable();
			item.Add("resulttype", TYPE_JOINREQUEST);
			item.Add("teamdataidx", teamdataidx);
			item.Add("authseq", authseq);
			item.Add("message", message);
			
			inArrayData.Add(item);
		}

		public void addOutResult(long teamdataidx, string authseq, string message)
		{
			Hashtable item = new Hashtable();
			item.Add("resulttype", TYPE_OUT);
			item.Add("teamdataidx", teamdataidx);
			item.Add("authseq", authseq);
			item.Add("message", message);
			
			inArrayData.Add(item);
		}
	}
}
