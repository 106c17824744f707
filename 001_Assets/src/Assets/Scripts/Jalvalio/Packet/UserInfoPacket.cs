/*
 * Single-record user lookup on the "User" URL. The request carries an authseq, and the getters
 * read the reply fields from outPacket instead of from rows.
 */
using UnityEngine;

using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	public class UserInfoPacket : BaseArrayPacket
	{
		public const string PACKET_ELEMENTNAME = "userinfo";
		public const string PACKET_URLNAME = "User";

        /// <summary>
        /// No sub-element name is given, and the reply fields are read from outPacket rather than
        /// through getItem.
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

        public void setAuthSeq(string authseq)
        {
            inPacket.Add("authseq", authseq);
        }

        public string getAuthSeq()
        {
            // The request key is "authseq", but this reply key is "AUTH_SEQ".
            return Util.parseString(outPacket["AUTH_SEQ"]);
        }

        public int getAuthType()
        {
            return Util.parseInt(outPacket["AUTH_TYPE"]);
        }

        public string getLoginId()
        {
            return Util.parseString(outPacket["LOGIN_ID"]);
        }

        public string getNickName()
        {
            return Util.parseString(outPacket["NICK_NAME"]);
        }

        public string getImgUrl()
        {
            return Util.parseString(outPacket["IMG_URL"]);
        }

        public override string ToString()
        {
            return string.Format("[UserInfoPacket]ERROR:{0}, TIME:{1}, AUTHSEQ:{2}, AUTHTYPE:{3}, LOGINID:{4}, NICKNAME:{5}, IMGURL:{6} ",
                getError(), getTime(), getAuthSeq(), getAuthType(), getLoginId(), getNickName(), getImgUrl());
        }
    }
}
