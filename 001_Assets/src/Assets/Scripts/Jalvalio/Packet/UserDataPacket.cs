/*
 * Updates the user's nickname, image URL and duplicate flag through the User endpoint; ToString
 * reports only the base error and time.
 */
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/**
	 * 사용자정보를 갱신 한다.
	 */
	public class UserDataPacket : BaseArrayPacket
	{
		public const string PACKET_ELEMENTNAME = "userdata"; //packet root element명
		
		public const string PACKET_URLNAME = "User";
		
		public const int DUPLICATE_ON = 1;
		
		public const int DUPLICATE_OFF = 0;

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

		public void setNickName(string nickname)
		{
			inPacket.Add("nickname", nickname);
		}

		/// <summary>
		/// Reads back the nickname that was set on the request, not a value from the reply.
		/// </summary>
		public string getNickName()
		{
			return Util.parseString(inPacket["nickname"]);
		}

		public void setImageUrl(string imageurl)
		{
			inPacket.Add("imageurl", imageurl);
		}
		
		/// <summary>
		/// Expects DUPLICATE_ON (1) or DUPLICATE_OFF (0) and stores it converted by
		/// Util.parseString, rather than as an int.
		/// </summary>
		public void setDuplicate(int duplicate)
		{
			inPacket.Add("duplicate", Util.parseString(duplicate));
		}
		
		public override string ToString ()
		{
			return string.Format("[UserDataPacket]ERROR:{0}, TIME:{1}", getError(), getTime());
		}
	}
}
