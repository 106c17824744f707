/*
 * Requests a page of rankings from the Rank endpoint and reads each ranked entry back as a Rank.
 * The caller sets the rank ID, a CATEGORY_ constant, a count and a start position, and may add
 * friend auth sequences to inArrayData. Besides the item list that getRank(pos) wraps, the reply
 * carries top-level MAXCOUNT and SORTTIME values, which are read from outPacket.
 */
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;


namespace Jalvalio.Packet
{
	/**
	 * 랭크 리스트를 요청한다.
	 */
	public class RankInfoPacket : BaseArrayPacket 
	{
		public const string PACKET_ELEMENTNAME = "ranksinfo"; //packet root element명
		
		/** Element이름 */
		public const string PACKET_ELEMENTNAME_SUB = "rank";
		
		public const string PACKET_URLNAME = "Rank";

		/** 내림차순 */
		public const int SORT_DESC = 0;
		/** 오름차순 */
		public const int SORT_ASC = 1;

		/** 전체 */
		public const int CATEGORY_ALL = 0;
		/** 친구 */
		public const int CATEGORY_FRIEND = 1;
		/** 내 기록 */
		public const int CATEGORY_MY = 2;
		/** 전체중 내기록 */
		public const int CATEGORY_MY_ALLRANK = 3;

		/** 전체(Backup) */
		public const int CATEGORY_BACKUP_ALL = 100;
		/** 친구(Backup) */
		public const int CATEGORY_BACKUP_FRIEND = 101;
		/** 내 기록(Backup) */
		public const int CATEGORY_BACKUP_MY = 102;
		/** 전체중 내기록(Backup) */
		public const int CATEGORY_BACKUP_MY_ALLRANK = 103;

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
		/// The rank ID is sent under the key type, not id.
		/// </summary>
		public void setRankID(int id)
		{
			inPacket.Add("type", id);
		}

		/// <summary>
		/// Takes one of the CATEGORY_ constants; the backup variants are the base values plus 100,
		/// e.g. CATEGORY_FRIEND 1 becomes CATEGORY_BACKUP_FRIEND 101.
		/// </summary>
		public void setCategory(int category)
		{
			inPacket.Add("category", category);
		}

		public void setCount(int count)
		{
			inPacket.Add("count", count);
		}
		
		/// <summary>
		/// Like setCount, this stores the value as given, with no range check here.
		/// </summary>
		public void setPos(int pos)
		{
			inPacket.Add("pos", pos);
		}
		 
		/** 친구의 AuthSeq */
		public void addFriend(string authseq)
		{
			// Each friend becomes its own hashtable holding only AUTH_SEQ, appended to
			// inArrayData; repeated calls with the same value add repeated entries.
			Hashtable item = new Hashtable();
			item.Add("AUTH_SEQ", authseq);
			
			inArrayData.Add(item);
		}

		/// <summary>
		/// Reads MAXCOUNT from the top-level reply fields, not from any item, so it is meaningful
		/// only after a reply.
		/// </summary>
		public int getRankMaxCount()
		{
			return Util.parseInt(outPacket["MAXCOUNT"]);
		}

		/// <summary>
		/// SORTTIME is kept as a string, exactly as Util.parseString returns it; it is not parsed
		/// into a time value.
		/// </summary>
		public string getSortTime()
		{
			return Util.parseString(outPacket["SORTTIME"]);
		}

		public Rank getRank(int pos)
		{
			return new Rank(getItem(pos));
		}

		public override string ToString ()
		{
			return string.Format("{0}, MAX:{1}, SORTTIME:{2}", base.ToString(), getRankMaxCount(), getSortTime());
		}

		public class Rank : UnityEngine.Object
		{
			private int rank;
			
			private long point;
			
			private string loginid;
			
			private string imgurl;
			
			private string nickname;
			
			private string authseq;
			
			private string regtime;

			/// <summary>
			/// Fills all seven fields from the item hashtable by their upper-case keys; LOGIN_ID
			/// and REG_TIME are read too, though ToString prints only rank, point, auth sequence
			/// and nickname.
			/// </summary>
			public Rank(Hashtable data)
			{
				rank = Util.parseInt(data["RANK"]);
				point = Util.parseInt(data["RANK_POINT"]);
				authseq = Util.parseString(data["AUTH_SEQ"]);
				nickname = Util.parseString(data["NICK_NAME"]);
				imgurl = Util.parseString(data["IMG_URL"]);
				loginid = Util.parseString(data["LOGIN_ID"]);
				regtime = Util.parseString(data["REG_TIME"]);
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

			public long getPoint()
			{
				return point;
			}

			public int getRank()
			{
				return rank;
			}

			public string getRegtime()
			{
				return regtime;
			}

			public override string ToString ()
			{
				return string.Format("[Rank]RANK:{0}, POINT:{1}, AUTHSEQ:{2}, NICKNAME:{3}", getRank(), getPoint(), getAuthseq(), getNickname());
			}
	
		}
	}
}
