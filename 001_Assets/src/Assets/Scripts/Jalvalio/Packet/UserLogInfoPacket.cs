/*
 * Requests user log entries of one type on the "User" URL and reads each returned "log" row as a
 * UserLog. Every helper ends in the five-argument setLog, which puts type, expirytime, name,
 * lparam and rparam into inPacket. Shorter overloads fill the missing values with 0 and "". The
 * named helpers take their type from the private TYPE_ constants, and the gift and web-event
 * helpers carry an id in lparam.
 */
using UnityEngine;

using Jalvalio.Base;
using Jalvalio.Data;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
    public class UserLogInfoPacket : BaseArrayPacket
    {
        public const string PACKET_ELEMENTNAME = "userloginfo";
        public const string PACKET_ELEMENTNAME_SUB = "log";
        public const string PACKET_URLNAME = "User";

        /// <summary>
        /// Private codes that the named helpers pass as the type argument. Callers outside the
        /// class pass raw ints to setLog instead.
        /// </summary>
        private const int TYPE_FRIENDREQUEST = 1;
        private const int TYPE_SHOPRESULT = 2;
        private const int TYPE_USERDROP = 3;
        private const int TYPE_ITEMGIFT = 4;
        private const int TYPE_WEBEVENT = 5;
        private const int TYPE_POINTRESULT = 7;
        private const int TYPE_TEAMJOINREQUEST = 10;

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

        /// <summary>
        /// All five keys are written on every call. The request therefore carries type, expirytime,
        /// name, lparam and rparam even when the caller gave only a type.
        /// </summary>
        public void setLog(int type, long expirytime, string name, long lparam, long rparam)
        {
            inPacket.Add("type", type);
            inPacket.Add("expirytime", expirytime);
            inPacket.Add("name", name);
            inPacket.Add("lparam", lparam);
            inPacket.Add("rparam", rparam);
        }

        public void setLog(int type, long expirytime, string name)
        {
            setLog(type, expirytime, name, 0, 0);
        }

        public void setLog(int type, long expirytime)
        {
            setLog(type, expirytime, "", 0, 0);
        }

        public void setLog(int type)
        {
            // Example: setLog(4) sends type 4, expirytime 0, name "", lparam 0 and rparam 0.
            setLog(type, 0, "", 0, 0);
        }

        public void setLogShopResult(long expirytime, string name)
        {
            setLog(TYPE_SHOPRESULT, expirytime, name);
        }

        public void setLogShopResult(long expirytime)
        {
            setLog(TYPE_SHOPRESULT, expirytime);
        }

        public void setLogShopResult()
        {
            setLog(TYPE_SHOPRESULT);
        }

        public void setLogPointShopResult(long expirytime, string name)
        {
            setLog(TYPE_POINTRESULT, expirytime, name);
        }

        public void setLogPointShopResult(long expirytime)
        {
            setLog(TYPE_POINTRESULT, expirytime);
        }

        public void setLogPointShopResult()
        {
            setLog(TYPE_POINTRESULT);
        }

        public void setLogTeamJoinRequest(long expirytime, string name)
        {
            setLog(TYPE_TEAMJOINREQUEST, expirytime, name);
        }

        public void setLogTeamJoinRequest(long expirytime)
        {
            setLog(TYPE_TEAMJOINREQUEST, expirytime);
        }

        public void setLogTeamJoinRequest()
        {
            setLog(TYPE_TEAMJOINREQUEST);
        }

        /// <summary>
        /// The item id goes in lparam, widened from int to long, and rparam is 0.
        /// </summary>
        public void setLogMessageGift(long expirytime, string name, int itemid)
        {
            setLog(TYPE_ITEMGIFT, expirytime, name, itemid, 0);
        }

        public void setLogMessageGift(long expirytime, string name)
        {
            setLog(TYPE_ITEMGIFT, expirytime, name);
        }

        public void setLogMessageGift(long expirytime)
        {
            setLog(TYPE_ITEMGIFT, expirytime);
        }

        public void setLogMessageGift()
        {
            setLog(TYPE_ITEMGIFT);
        }

        public void setLogWebEvent(long expirytime, int eventidx)
        {
            // The name is fixed to "EVENTMANAGER" and the event index goes in lparam. This is the
            // only web-event overload that sends that name; the shorter ones send "".
            setLog(TYPE_WEBEVENT, expirytime, "EVENTMANAGER", eventidx, 0);
        }

        public void setLogWebEvent(long expirytime)
        {
            setLog(TYPE_WEBEVENT, expirytime);
        }

        public void setLogWebEvent()
        {
            setLog(TYPE_WEBEVENT);
        }

        public void setLogFriendRequest(long expirytime, string friendloginid)
        {
            setLog(TYPE_FRIENDREQUEST, expirytime, friendloginid);
        }

        public void setLogFriendRequest(long expirytime)
        {
            setLog(TYPE_FRIENDREQUEST, expirytime);
        }

        public void setLogFriendRequest()
        {
            setLog(TYPE_FRIENDREQUEST);
        }

        /// <summary>
        /// pos selects a returned row from getItem, and each call builds a new UserLog.
        /// </summary>
        public UserLog getResult(int pos)
        {
            return new UserLog(getItem(pos));
        }
    }
}
