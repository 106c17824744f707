/*
 * Sends the device's push key to the Push endpoint, together with a platform type taken from the
 * PLATFORMTYPE_ constants; it reads no fields back.
 */
using Jalvalio.Base;


namespace Jalvalio.Packet
{
	/**
	 * 단말의 푸시키를 등록 한다.
	 */
	public class PushDataPacket : BaseArrayPacket
	{
		public const string PACKET_ELEMENTNAME = "pushdata"; //packet root element명
		
		public const string PACKET_URLNAME = "Push";
		
		public const int PLATFORMTYPE_NONE = 0;
		public const int PLATFORMTYPE_ANDROID = 1;
		public const int PLATFORMTYPE_IOS = 2;
		
		/// <summary>
		/// Returns null because this packet defines no per-item element name.
		/// </summary>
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
		
		public void setPlatFormType(int platformtype)
		{
			inPacket.Add("platformtype", platformtype);
		}
		
		public void setPushKey(string key)
		{
			inPacket.Add("pushkey", key);
		}
	}
}
