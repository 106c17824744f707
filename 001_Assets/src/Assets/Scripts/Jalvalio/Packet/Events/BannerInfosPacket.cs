/*
 * Reads the list of banners returned under the Event URL name, with element bannerinfos and
 * sub-element banner. getBanner wraps the item at a position in a Banner, which copies five fields
 * out of its Hashtable. ToString reports the base error and time along with the item count.
 */
using System;
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 배너 정보
	/// </summary>
	public class BannerInfosPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "bannerinfos";
		public const string PACKET_ELEMENTNAME_SUB = "banner";
		public const string PACKET_URLNAME = "Event";
		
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
		
		public Banner getBanner(int pos) {
			// Builds a fresh Banner on every call, so reading the same position twice gives two
			// separate objects.
			return new Banner (getItem(pos));
		}
		
		public override string ToString ()
		{
			return string.Format("[BannerInfosPacket]ERROR:{0}, TIME:{1}, COUNT:{2}",
			                     getError(),
			                     getTime(),
			                     getItemCount());
		}
		
		/// <summary>
		/// 배너 하나
		/// </summary>
		public class Banner : UnityEngine.Object
		{	
			private int idx;
			
			private int type;
			
			private string imageurl;
			
			private string linkurl;
			
			private string title;
			
			public Banner(Hashtable data) {
				idx = Util.parseInt(data["IDX"]);
				// The BAN_TYPE value is kept in type, and getID returns it. The IDX value is read
				// through getIdx instead.
				type = Util.parseInt(data["BAN_TYPE"]);
				title = Util.parseString(data["TITLE"]);
				imageurl = Util.parseString(data["IMG_URL"]);
				linkurl = Util.parseString(data["LINK_URL"]);
			}
			
			public int getIdx() {
				return idx;
			}
			
			public string getImageurl() {
				return imageurl;
			}
			
			public string getLinkurl() {
				return linkurl;
			}
			
			public string getTitle() {
				return title;
			}
			
			public int getID() {
				return type;
			}
			
			public override string ToString ()
			{
				return string.Format("[Banner]IDX:{0}, ID:{1}, TITLE:{2}, IMAGE:{3}, URL:{4}",
				                     getIdx(), getID(), getTitle(), getImageurl(), getLinkurl());
			}
		}
	}
}
