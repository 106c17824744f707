/*
 * Requests the members of one team from the Team endpoint and wraps each returned item as a
 * TeamMember holding an auth sequence, an image URL and a nickname. Before sending, the setters
 * add the team data index, team event index and category to inPacket.
 */
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;
using System;


namespace Jalvalio.Packet
{
	public class TeamMemberInfosPacket : BaseArrayPacket 
	{
		public const string PACKET_ELEMENTNAME = "teammemberinfos"; //packet root element명
		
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
		/// Takes the team data index as a long, the same type as Team.getIdx in TeamInfosPacket, so
		/// a value from there can be passed straight in.
		/// </summary>
		public void setTeamDataIdx(long idx)
		{
			inPacket.Add("teamdataidx", idx);
		}
		
		public void setTeamEventIdx(int idx)
		{
			inPacket.Add("teameventidx", idx);
		}

		/// <summary>
		/// Takes CATEGORY_INFO_NOW (0) or CATEGORY_INFO_BEFORE (100); the value is stored
		/// unchecked.
		/// </summary>
		public void setCategory(int category)
		{
			inPacket.Add("category", category);
		}
		
		public TeamMember getTeamMember(int pos)
		{
			return new TeamMember(getItem(pos));
		}

		public class TeamMember : UnityEngine.Object
		{
			private string authseq;

			private string imgurl;
			
			private string nickname;

			/// <summary>
			/// Copies the three strings once, at construction; later changes to the hashtable are
			/// not seen.
			/// </summary>
			public TeamMember(Hashtable data)
			{
				authseq = Util.parseString(data["AUTH_SEQ"]);
				imgurl = Util.parseString(data["IMG_URL"]);
				nickname = Util.parseString(data["NICK_NAME"]);
			}

			public string getAuthseq()
			{
				return authseq; 
			}

			public string getImgurl()
			{
				return imgurl;
			}

			public string getNickname()
			{
				return nickname;
			}

			public override string ToString ()
			{
				return string.Format("[TeamMember]AUTHSEQ:{0}, NICKNAME:{1}, IMGURL:{2}", getAuthseq(), getNickname(), getImgurl());
			}
	
		}
	}
}
