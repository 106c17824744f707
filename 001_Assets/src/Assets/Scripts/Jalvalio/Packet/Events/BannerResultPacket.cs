/*
 * Reports a banner click under the Event URL name. setBannerIdx and setCategory each turn an int
 * into a string through Util.parseString and add it to inPacket under banneridx or category.
 */
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 배너 클릭 보고
	/// </summary>
	public class BannerResultPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "bannerresult";
		public const string PACKET_ELEMENTNAME_SUB = "banner";
		public const string PACKET_URLNAME = "Event";
		
		/// <summary>
		/// 배너클릭
		/// </summary>
		public const int CATEGORY_BANNERCLICK = 1;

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
		/// 배너 번호
		/// </summary>
		public void setBannerIdx(int idx) {
			inPacket.Add("banneridx", Util.parseString(idx));
		}

		/// <summary>
		/// Takes a category such as CATEGORY_BANNERCLICK, which is 1. The value is not checked, and
		/// it is converted to a string the same way the banner index is.
		/// </summary>
		public void setCategory(int category) {
			inPacket.Add("category", Util.parseString(category));
		}
		
		public override string ToString ()
		{
			return string.Format("[BannerResultPacket]ERROR:{0}, TIME:{1}",
				getError(), getTime());
		}
	}
}
