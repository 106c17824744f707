/*
 * Requests a team list from the Team endpoint for one category and wraps each returned item as a
 * Team. The documented category values are CATEGORY_INFO_NOW (0) and CATEGORY_INFO_BEFORE (100).
 */
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;


namespace Jalvalio.Packet
{
	/**
	 * 팀 리스트 요청
	 */
	public class TeamInfosPacket : BaseArrayPacket 
	{
		public const string PACKET_ELEMENTNAME = "teaminfos"; //packet root element명
		
		/** Element이름 */
		public const string PACKET_ELEMENTNAME_SUB = "team";
		
		public const string PACKET_URLNAME = "Team";

		/** 현재진행중 */
		public const int CATEGORY_INFO_NOW = 0;
		/** 이전 */
		public const int CATEGORY_INFO_BEFORE = 100;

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
		/// Expects CATEGORY_INFO_NOW or CATEGORY_INFO_BEFORE; the value is stored without any
		/// check.
		/// </summary>
		public void setCategory(int category)
		{
			inPacket.Add("category", category);
		}
		
		public Team getTeam(int pos)
		{
			return new Team(getItem(pos));
		}

		public class Team : UnityEngine.Object
		{
			private long idx;

			private string teamname;
			
			private int eventidx;
			
			private string leaderseq;

			/// <summary>
			/// The team index is parsed as a long from TEAMDATA_IDX, the event index from
			/// TEAMEVENT_IDX is an int, and LEADER_SEQ stays a string.
			/// </summary>
			public Team(Hashtable data)
			{
				idx = Util.parseLong(data["TEAMDATA_IDX"]);
				teamname = Util.parseString(data["TEAM_NAME"]);
				eventidx = Util.parseInt(data["TEAMEVENT_IDX"]);
				leaderseq = Util.parseString(data["LEADER_SEQ"]);
			}

			public int getEventidx()
			{
				return eventidx;
			}

			public long getIdx()
			{
				return idx;
			}

			public string getLeaderseq()
			{
				return leaderseq;
			}
			
			public string getTeamname()
			{
				return teamname;
			}

			public override string ToString ()
			{
				return string.Format("[Team]EVENTID:{0}, TEAMID:{1}, NAME:{2}, LEADER:{3}", getEventidx(), getIdx(), getTeamname(), getLeaderseq());
			}
		}
	}
}
