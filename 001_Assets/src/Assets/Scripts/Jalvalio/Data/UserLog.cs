/*
 * One user log entry read from a response row: TYPE, NAME, REG_TIME, MESSAGE and the two numeric
 * parameters LPARAM and RPARAM. UserLogInfoPacket builds these from its returned rows. On its
 * request side, that packet fills lparam with an item id for gifts and with an event index for web
 * events.
 */
using UnityEngine;
using System.Collections;

using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Data
{
    public class UserLog
    {
        int type;
        string name;
        string time;
        long lparam;
        long rparam;
        string message;

        public UserLog(Hashtable data)
        {
            type = Util.parseInt(data["TYPE"]);
            lparam = Util.parseLong(data["LPARAM"]);
            rparam = Util.parseLong(data["RPARAM"]);
            name = Util.parseString(data["NAME"]);
            // getRegTime returns this value as the unparsed string.
            time = Util.parseString(data["REG_TIME"]);
            message = Util.parseString(data["MESSAGE"]);
        }

        public long getLparam()
        {
            return lparam;
        }

        public string getMessage()
        {
            return message;
        }

        public string getName()
        {
            return name;
        }

        public long getRparam()
        {
            return rparam;
        }

        public string getRegTime()
        {
            return time;
        }

        public int getType()
        {
            return type;
        }

        public override string ToString()
        {
            return string.Format("[UserLog]TYPE:{0}, NAME:{1}, LPARAM:{2}, RPARAM:{3}, MESSAGE:{4}, TIME:{5}",
                type, name, lparam, rparam, message, time);
        }
    }
}
