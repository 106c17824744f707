/*
 * Sends a drop-out request to the User endpoint with no parameters of its own; ToString reports
 * only the error and time from the base packet.
 */
using Jalvalio.Base;

namespace Jalvalio.Packet
{
	/**
	 * 게임을 그만둔다.
	 */
	public class UserDropOutPacket : BaseArrayPacket
	{
		public const string PACKET_ELEMENTNAME = "userdropout"; //packet root element명
		
		public const string PACKET_URLNAME = "User";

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
		
		public override string ToString ()
		{
			return string.Format("[UserDropOutPacket]ERROR:{0}, TIME:{1}", getError(), getTime());
		}
	}
}
