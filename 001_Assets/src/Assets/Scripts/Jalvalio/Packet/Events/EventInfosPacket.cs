/*
 * Requests the notice or event page list under the Event URL name. setCategory picks one of the
 * three category constants. Each returned item under eventinfos/event is wrapped by getEvent into
 * an EventInfo, which copies its index, title and page URL.
 */
using System;
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 공지사항, 이벤트 페이지 URL
	/// </summary>
	public class EventInfosPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "eventinfos";
		public const string PACKET_ELEMENTNAME_SUB = "event";
		public const string PACKET_URLNAME = "Event";
		
		/// <summary>
		/// 공지사항 대분류
		/// </summary>
		public const int CATEGORY_NOTI = 0;
		
		/// <summary>
		/// 이벤트 대분류
		/// </summary>
		public const int CATEGORY_EVENT = 1;
		
		/// <summary>
		/// 인게임 공지 대분류
		/// </summary>
		public const int CATEGORY_INGAME = 2;
		

		public override string getElementSubName ()
		{
			return PACKET_ELEMENTNAME_SUB;
		}
		
		public override string getUrlName()
		{
			return PACKET_URLNAME;
		}
		
		public override string getElementName() {
			return PACKET_ELEMENTNAME;
		}
		
		/// <summary>
		/// Expects CATEGORY_NOTI (0), CATEGORY_EVENT (1) or CATEGORY_INGAME (2). The value is not
		/// checked and is stored as the string Util.parseString produces.
		/// </summary>
		public void setCategory(int category) {
			inPacket.Add("category", Util.parseString(category));
		}
		
		public EventInfo getEvent(int pos) {
			// Each call makes a new EventInfo from the item at pos.
			return new EventInfo(getItem(pos));
		}
		
		public override string ToString ()
		{
			return string.Format("[EventInfosPacket]ERROR:{0}, TIME:{1}, COUNT:{2}", getError(), getTime(), getItemCount());
		}
		
		/// <summary>
		/// 이벤트페이지 URL 하나
		/// </summary>
		public class EventInfo : UnityEngine.Object
		{
			private string pageurl;
			private int idx;
			private string title;
			
			public EventInfo(Hashtable data) {
				// Reads the upper-case keys IDX, TITLE and PAGE_URL, and getPageurl returns the
				// last of these.
				idx = Util.parseInt(data["IDX"]);
				title = Util.parseString(data["TITLE"]);
				pageurl = Util.parseString(data["PAGE_URL"]);
			}
			
			public int getIdx() {
				return idx;
			}
			
			public string getPageurl() {
				return pageurl;
			}
			
			public string getTitle() {
				return title;
			}
			
			public override string ToString ()
			{
				return string.Format("[EventInfo]IDX:{0}, TITLE:{1}, URL:{2}",
				                     getIdx(), getTitle(), getPageurl());
			}
		}
	}
}
