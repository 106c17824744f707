/*
 * Logs in under the Auth URL name. The caller puts the auth type, login ID, password, game ID,
 * game version, market ID and app ID into inPacket. After the reply, the caller reads the auth ID,
 * a first-login flag and an auth sequence from lower-case outPacket keys. ToString builds on the
 * base packet's ToString instead of using a fixed prefix.
 */
using System;

using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 로그인(LoginDataPacket)
	/// </summary>
	public class LoginPacket : BaseArrayPacket
	{
		public const string PACKET_ELEMENTNAME = "login";
		public const string PACKET_URLNAME = "Auth";

		#region 인증 타입
		/// <summary>
		/// These are the values for setAuthtype. TYPE_TEST is 1, and the rest follow in order up to
		/// 5.
		/// </summary>
		public const int TYPE_TEST = 1;
		public const int TYPE_RALREVIK = 2;
		public const int TYPE_KAKAO = 3;
		public const int TYPE_FACEBOOK = 4;
		public const int TYPE_TWITTER = 5;
		#endregion

		public LoginPacket ()
		{
		}
		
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
		
 		/// <summary>
		/// 인증타입
		/// </summary>
		public void setAuthtype(int authtype) {
			// The int is converted with Convert.ToString and sent as text, while marketid below
			// stays an int.
			inPacket.Add("authtype", Convert.ToString(authtype));
		}
		
 		/// <summary>
		/// 아이디
		/// </summary>
		public void setLoginid(string loginid) {
			inPacket.Add("loginid", loginid);
		}
		
 		/// <summary>
		/// 게임코드
		/// </summary>
		public void setGameid(string gameid) {
			inPacket.Add("gameid", gameid);
		}
		
 		/// <summary>
		/// 게임버전
		/// </summary>
		public void setGamever(int gamever) {
			inPacket.Add("gamever", Convert.ToString(gamever));
		}
		
 		/// <summary>
		/// 비밀번호
		/// </summary>
		public void setLoginps(string loginps) {
			inPacket.Add("loginps", loginps);
		}
		
 		/// <summary>
		/// 마켓코드
		/// </summary>
		public void setMarketID(int marketid) {
			inPacket.Add("marketid", marketid);
		}
		
 		/// <summary>
		/// APPID
		/// </summary>
		public void setAppID(string appid) {
			inPacket.Add("appid", appid);
		}
		
 		/// <summary>
		/// 회원관리 인증번호
		/// </summary>
		public string getAuthID() {
			return Util.parseString(outPacket["authid"]);
		}
		
		/// <summary>
		/// 최초로그인 여부
		/// </summary>
		public int getFirstLogin() {
			// Parsed as an int rather than a bool, so callers compare against a number.
			return Util.parseInt(outPacket["firstlogin"]);
		}
		
		public string getAuthSeq() {
			return Util.parseString(outPacket["authseq"]);
		}
		
		public override string ToString ()
		{
			return string.Format("{0}, AUTHID:{1}, FIRSTLOGIN:{2}",
				base.ToString(), getAuthID(), getFirstLogin());
		}
	}
}
