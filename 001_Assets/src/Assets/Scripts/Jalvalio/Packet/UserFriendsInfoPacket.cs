/*
 * Requests a friend list on the "User" URL. setCategory puts the category into inPacket, and
 * getUserFriend wraps each returned "friend" row in a UserFriend holding the auth sequence, login
 * id, nickname and image URL. ToString reports the packet's error, time and row count.
 */
using UnityEngine;
using System.Collections;

using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
    public class UserFriendsInfoPacket : BaseArrayPacket
    {
        public const string PACKET_ELEMENTNAME = "userfriendsinfo";
        public const string PACKET_ELEMENTNAME_SUB = "friend";
        public const string PACKET_URLNAME = "User";

        public const int CATEGORY_ALL = 0;

        public override string getElementSubName()
        {
            return PACKET_ELEMENTNAME_SUB;
        }

        public override string getUrlName()
        {
            return PACKET_URLNAME;
        }

        public override string getElementName()
        {
            return PACKET_ELEMENTNAME;
        }

        public void setCategory(int category)
        {
            // The category is stored as a string, whereas the other packets' setCategory methods
            // store the int.
            inPacket.Add("category", Util.parseString(category));
        }

        /// <summary>
        /// Reads the row at pos from getItem. This packet names its accessor getUserFriend instead
        /// of getResult.
        /// </summary>
        public UserFriend getUserFriend(int pos)
        {
            return new UserFriend(getItem(pos));
        }

        public override string ToString()
        {
            return string.Format("[UserFriendsInfoPacket]ERROR:{0}, TIME:{1}, COUNT:{2}",
                getError(), getTime(), getItemCount());
        }

        public class UserFriend : Object
        {
            string authseq;
            string loginid;
            string nickname;
            string imgurl;

            public UserFriend(Hashtable data)
            {
                // AUTH_SEQ is uppercase, but the other three keys are lowercase with underscores.
                // Each lookup must match the key spelling in the response.
                authseq = Util.parseString(data["AUTH_SEQ"]);
                loginid = Util.parseString(data["login_id"]);
                nickname = Util.parseString(data["nick_name"]);
                imgurl = Util.parseString(data["img_url"]);
            }

            public string getAuthseq()
            {
                return authseq;
            }

            public string getImgurl()
            {
                return imgurl;
            }

            public string getLoginid()
            {
                return loginid;
            }

            public string getNickname()
            {
                return nickname;
            }

            public override string ToString()
            {
                return string.Format("[UserFriendsInfoPacket]AUTHSEQ:{0}, LOGINID:{1}, NICKNAME:{2}, IMGURL:{3}", getAuthseq(), getLoginid(), getNickname(), getImgurl());
            }
        }
    }
}
