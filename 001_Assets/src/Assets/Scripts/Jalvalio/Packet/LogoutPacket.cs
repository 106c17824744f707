/*
 * Represents the logout request under the Auth URL name. It adds no fields of its own beyond the
 * element name logout, and ToString reports the base error and time.
 */
using Jalvalio.Base;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 로그아웃
	/// </summary>
	public class LogoutPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "logout";
		public const string PACKET_URLNAME = "Auth";
		
		public override string getElementSubName ()
		{
			return null;
		}
		
		public override string getUrlName()
		{
			return PACKET_URLNAME;
		}
		
		public override string getElementName() {
			return PACKET_ELEMENTNAME;
		}
		
		public override string ToString ()
		{
			return string.Format("[LogoutPacket]ERROR:{0}, TIME:{1}",
			                     getError(), getTime());
		}
	}
}
