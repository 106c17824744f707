/*
 * Builds a "userlogdata" packet whose entries are Hashtables holding type, name, message and two
 * long parameters, appended to the inherited inArrayData; the shorter overloads fill in defaults
 * and all funnel into the five-argument addLog.
 */
using UnityEngine;
using System.Collections;

using Jalvalio.Base;
using Jalvalio.Data;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
    public class UserLogDataPacket : BaseArrayPacket
    {
        public const string PACKET_ELEMENTNAME = "userlogdata";
        public const string PACKET_ELEMENTNAME_SUB = "log";
        public const string PACKET_URLNAME = "User";

        /// <summary>
        /// Lowest accepted log type; anything below it is rejected unless it equals
        /// TYPE_FRIEND_REQUEST.
        /// </summary>
        public const int MIN_TYPE = 1000;
        public const int TYPE_FRIEND_REQUEST = 1;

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

        public bool addLog(int type, string name, string message, long lparam, long rparam)
        {
            // Example: type 5 returns false and adds nothing, while types 1 and 1000 both pass.
            if (MIN_TYPE > type && TYPE_FRIEND_REQUEST != type)
            {
                return false;
            }
            Hashtable h = new Hashtable();
            h.Add("type", type);
            h.Add("name", name);
            h.Add("message", message);
            h.Add("lparam", lparam);
            h.Add("rparam", rparam);
            inArrayData.Add(h);
            return true;
        }

        public bool addLog(int type, string name, string message)
        {
            return addLog(type, name, message, 0, 0);
        }

        public bool addLog(int type, string name)
        {
            return addLog(type, name, "", 0, 0);
        }

        /// <summary>
        /// Records a friend request with the login id as the name, an empty message and both
        /// parameters zero.
        /// </summary>
        public bool addLogFriendRequest(string friendloginid)
        {
            return addLog(TYPE_FRIEND_REQUEST, friendloginid);
        }
    }
}
