/*
 * Builds the device description sent under the Auth URL name with the element name devicedata. The
 * caller fills in model, OS, OS version and language code through the setters, and each setter
 * adds one key to inPacket. getElementSubName returns null, unlike the list packets in this set,
 * which name a sub-element.
 */
using Jalvalio.Base;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 단말기 정보
	/// </summary>
	public class DevicePacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "devicedata";
		public const string PACKET_URLNAME = "Auth";
		
		#region 플랫폼 종류
		/// <summary>
		/// These are the values meant for setPlatForm, which stores them under the key os.
		/// </summary>
		public const string PLATFORM_ANDROID = "android";
		public const string PLATFORM_IOS = "ios";
		public const string PLATFORM_WINDOWS = "windows";
		#endregion
		
		public DevicePacket ()
		{
		}
		
		public override string getElementSubName ()
		{
			return null;
		}
		
		public override string getUrlName() {
			return PACKET_URLNAME;
		}
		
		public override string getElementName()
		{
			return PACKET_ELEMENTNAME;
		}
		
		/// <summary>
		/// 단말기 기종
		/// </summary>
		public void setModel(string model) {
			// Each setter calls Add rather than assigning by key, so calling the same setter twice
			// depends on how inPacket handles a duplicate key.
			inPacket.Add("model", model);
		}
		
		/// <summary>
		/// 플랫폼 종류
		/// </summary>
		public void setPlatForm(string platform) {
			inPacket.Add("os", platform);
		}
		
		/// <summary>
		/// 플랫폼 버전
		/// </summary>
		public void setPlatVer(string platver) {
			inPacket.Add("osver", platver);
		}
		
		/// <summary>
		/// 언어 종류
		/// </summary>
		public void setLancode(string code) {
			inPacket.Add("lancode", code);
		}
		
		public override string ToString ()
		{
			return string.Format("[DevicePacket]ERROR:{0}, TIME:{1}",
				getError(), getTime());
		}
	}
}
