/*
 * Lists team events from the Team endpoint, reading each item in the reply as a TeamEvent through
 * getTeamEvent(pos). It has no setters of its own, so it adds no request parameters beyond what it
 * inherits.
 */
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;


namespace Jalvalio.Packet
{
	public class TeamEventInfosPacket : BaseArrayPacket 
	{
		public const string PACKET_ELEMENTNAME = "teameventinfos"; //packet root element명
		
		/** Element이름 */
		public const string PACKET_ELEMENTNAME_SUB = "team";
		
		public const string PACKET_URLNAME = "Team";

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
		
		public TeamEvent getTeamEvent(int pos)
		{
			return new TeamEvent(getItem(pos));
		}
		

		public class TeamEvent : UnityEngine.Object
		{
			private int idx;

			private string eventname;
			
			private string eventimgurl;
			
			private int maxmember;

			/// <summary>
			/// The event name is read from TEAM_NAME and the member limit from MAX_CNT, so the
			/// field names here differ from the reply keys they come from.
			/// </summary>
			public TeamEvent(Hashtable data)
			{
				idx = Util.parseInt(data["IDX"]);
				eventname = Util.parseString(data["TEAM_NAME"]);
				eventimgurl = Util.parseString(data["IMG_URL"]);
				maxmember = Util.parseInt(data["MAX_CNT"]);
			}

			public string getEventimgurl()
			{
				return eventimgurl;
			}

			public string getEventname()
			{
				return eventname;
			}
			
			public int getIdx()
			{
				return idx;
			}

			public int getMaxmember()
			{
				return maxmember;
			}

			public override string ToString ()
			{
				return string.Format("[TeamEvent]ID:{0}, NAME:{1}, MAX:{2}, URL:{3}", getIdx(), getEventname(), getMaxmember(), getEventimgurl());
			}
	
		}
	}
}
