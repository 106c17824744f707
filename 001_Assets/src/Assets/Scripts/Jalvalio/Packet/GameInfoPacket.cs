/*
 * Asks for game info under the Auth URL name. The caller sets the game ID and market ID, plus the
 * app ID for Android markets. The reply's game version is parsed as an int from GM_VER, and the
 * download URL is read as a string from GM_DOWNURL.
 */
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 게임 정보
	/// </summary>
	public class GameInfoPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "gameinfo";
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
		
		public void setGameID(string gameid) {
			inPacket.Add("gameid", gameid);
		}
		
		public void setMarketID(int marketid) {
			// The market ID is added as an int, while the game and app IDs are added as strings.
			inPacket.Add("marketid", marketid);
		}
		
		/// <summary>
		/// 안드로이드 마켓에서만 사용
		/// </summary>
		public void setAppID(string appid) {
			inPacket.Add("appid", appid);
		}
		
		public int getGameVer() {
			return Util.parseInt(outPacket["GM_VER"]);
		}
		
		public string getDownUrl() {
			return Util.parseString(outPacket["GM_DOWNURL"]);
		}
		
		public override string ToString ()
		{
			return string.Format("[GameInfoPacket] ERROR:{0},TIME:{1}, VER:{2}, URL:{3}",
			                     getError(),
			                     getTime(),
			                     getGameVer(),
			                     getDownUrl());
		}
	}
}
