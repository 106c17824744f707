/*
 * Sends a team index and team name to the Team endpoint under teamidx and teamname; it defines no
 * per-item element and reads nothing back.
 */
using Jalvalio.Base;


namespace Jalvalio.Packet
{
	/**
	 * 팀 생성및 초기화
	 */
	public class TeamDataPacket : BaseArrayPacket 
	{
		public const string PACKET_ELEMENTNAME = "teamdata"; //packet root element명
		
		public const string PACKET_URLNAME = "Team";

		public override string getElementSubName()
		{
			return null;
		}

		public override string getUrlName()
		{
			return PACKET_URLNAME;
		}

		public override string getElementName()
		{
			return PACKET_ELEMENTNAME;
		}

		public void setTeamIdx(int idx)
		{
			inPacket.Add("teamidx", idx);
		}

		public void setTeamName(string name)
		{
			inPacket.Add("teamname", name);
		}
	}
}
