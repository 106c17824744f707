/*
 * Queries the server version under the Auth URL name and reads two strings from the reply: VERSION
 * through getVersion and IP through getIp.
 */
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 서버 버전
	/// </summary>
	public class ServerVersionPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "serverversion";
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
		
		public string getVersion() {
			return Util.parseString(outPacket["VERSION"]);
		}
		
		/// <summary>
		/// 불량트래픽 방어로 인해 이동되는 서버의 IP
		/// </summary>
		public string getIp() {
			return Util.parseString(outPacket["IP"]);
		}
		
		public override string ToString ()
		{
			// Calls both getters, so it reads VERSION and IP from outPacket each time it is
			// formatted.
			return string.Format("[ServerVersionPacket]ERROR:{0},TIME:{1},VER:{2},IP:{3}",
			                     getError(), getTime(), getVersion(), getIp());
		}
	}
}
