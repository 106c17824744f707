/*
 * Requests a page of team rankings from the Team endpoint and wraps each returned item as a
 * TeamRank. The caller puts the team event, team data index, a CATEGORY_ constant, count, start
 * position and an auth key into inPacket. The reply's top-level MAXCOUNT and SORTTIME are read
 * from outPacket. ToString appends those two values to the base description, so it reflects the
 * reply only after one has arrived.
 */
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;


namespace Jalvalio.Packet
{
	/**
	 * 랭크 리스트를 요청한다.
	 */
	public class TeamRankInfosPacket : BaseArrayPacket 
	{
		public const string PACKET_ELEMENTNAME = "teamrankinfos"; //packet root element명
		
		/** Element이름 */
		public const string PACKET_ELEMENTNAME_SUB = "team";
		
		public const string PACKET_URLNAME = "Team";

		/** 내림차순 */
		public const int SORT_DESC = 0;
		/** 오름차순 */
		public const int SORT_ASC = 1;

		/** 전체 */
		public const int CATEGORY_ALL = 0;
		/** 내팀 */
		public const int CATEGORY_MY = 1;
		/** 팀전체 */
		public const int CATEGORY_TEAM = 2;

		/** 전체(Backup) */
		public const int CATEGORY_BACKUP_ALL = 100;
		/** 내팀(Backup) */
		public const int CATEGORY_BACKUP_MY = 101;
		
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
		
		public void setTeamEventIdx(int idx)
		{
			inPacket.Add("teameventidx", idx);
		}
		
		/// <summary>
		/// Takes an int here, while TeamMemberInfosPacket.setTeamDataIdx takes a long; both write
		/// the key teamdataidx.
		/// </summary>
		public void setTeamDataIdx(int idx)
		{
			inPacket.Add("teamdataidx", idx);
		}
		
		/// <summary>
		/// Takes one of the CATEGORY_ constants; the backup variants add 100, e.g. CATEGORY_MY 1
		/// becomes CATEGORY_BACKUP_MY 101.
		/// </summary>
		public void setCategory(int category)
		{
			inPacket.Add("category", category);
		}

		public void setCount(int count)
		{
			inPacket.Add("count", count);
		}
		
		public void setPos(int pos)
		{
			inPacket.Add("pos", pos);
		}
		
		/// <summary>
		/// Stored under authkey as given, with no null or empty check, unlike the optional setters
		/// in the shop result packets.
		/// </summary>
		public void setAuthKey(string authkey)
		{
			inPacket.Add("authkey", authkey);
		}

		/// <summary>
		/// Reads MAXCOUNT from the reply's top-level fields, not from any item.
		/// </summary>
		public int getTeamMaxCount()
		{
			return Util.parseInt(outPacket["MAXCOUNT"]);
		}

		public string getSortTime()
		{
			return Util.parseString(outPacket["SORTTIME"]);
		}

		public TeamRank getTeamRank(int pos)
		{
			return new TeamRank(getItem(pos));
		}

		public override string ToString ()
		{
			return string.Format("{0}, MAX:{1}, SORTTIME:{2}", base.ToString(), getTeamMaxCount(), getSortTime());
		}

		public class TeamRank : UnityEngine.Object
		{
			private int rank;
			
			private int teamidx;
			
			private string teamname;
			
			private string leaderseq;
			
			private int membercount;
			
			private long point;

			/// <summary>
			/// The team's point total comes from the SUM key and is parsed as a long; rank, team
			/// index and member count are ints.
			/// </summary>
			public TeamRank(Hashtable data)
			{
				rank = Util.parseInt(data["RANK"]);
				teamidx = Util.parseInt(data["TEAMDATA_IDX"]);
				teamname = Util.parseString(data["TEAM_NAME"]);
				leaderseq = Util.parseString(data["LEADER_SEQ"]);
				membercount = Util.parseInt(data["MEMBER_COUNT"]);
				point = Util.parseLong(data["SUM"]);
			}

			public string getLeaderseq()
			{
				return leaderseq;
			}

			public int getMembercount()
			{
				return membercount;
			}

			public long getPoint()
			{
				return point;
			}

			public int getRank()
			{
				return rank;
			}

			public int getTeamidx()
			{
				return teamidx;
			}

			public string getTeamname()
			{
				return teamname;
			}
			
			public override string ToString ()
			{
				return string.Format("[TeamRank]RANK:{0}, POINT:{1}, TEMID:{2}, NAME:{3},COUNT:{4}, LEADER:{5}", getRank(), getPoint(), getTeamidx(), getTeamname(), getMembercount(), getLeaderseq());
			}
		}
	}
}
