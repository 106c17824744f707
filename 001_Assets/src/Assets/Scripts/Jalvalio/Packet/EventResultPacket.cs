/*
 * Request and response packet for events, sent under the "Event" URL name with "eventresult" as
 * the element name and "event" as the sub-element name. Callers put the category (CATEGORY_RESULT
 * or CATEGORY_RESULTLIST) and an event index into inPacket. After the response arrives, getResult
 * wraps the row at pos in an EventResult. EventResult lets the BaseItem constructor read the item
 * fields and adds the game-board index, message, object id, operator, option result and error
 * code.
 */
using UnityEngine;
using System.Collections;

using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
    public class EventResultPacket : BaseArrayPacket
    {
        public const string PACKET_ELEMENTNAME = "eventresult";
        public const string PACKET_ELEMENTNAME_SUB = "event";
        public const string PACKET_URLNAME = "Event";

        public const int CATEGORY_RESULTLIST = 2;
        public const int CATEGORY_RESULT = 1;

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
            inPacket.Add("category", category);
        }

        public void setEventIdx(int idx)
        {
            inPacket.Add("eventidx", idx);
        }

        /// <summary>
        /// pos selects a row from getItem. The same Hashtable is read first by BaseItem and then by
        /// EventResult.
        /// </summary>
        public EventResult getResult(int pos)
        {
            return new EventResult(getItem(pos));
        }

        public override string ToString()
        {
            return string.Format("[EventResultInfosPacket]ERROR:{0}, TIME:{1}, COUNT:{2}",
                getError(), getTime(), getItemCount());
        }

        public class EventResult : BaseItem
        {
            int idx;
            string message;
            string objectid;
            int oper;
            int optresult;
            int error;

            public EventResult(Hashtable data) : base(data)
            {
                // getIdx returns this GAMEBOARD_IDX value, not the event index set in the request.
                idx = Util.parseInt(data["GAMEBOARD_IDX"]);
                message = Util.parseString(data["MESSAGE"]);
                objectid = Util.parseString(data["OBJECT_ID"]);
                oper = Util.parseInt(data["OPERATOR"]);
                optresult = Util.parseInt(data["OPT_RESULT"]);
                // The error code uses the lowercase "error" key, unlike the uppercase keys above.
                error = Util.parseInt(data["error"]);
            }

            public int getIdx()
            {
                return idx;
            }

            public string getMessage()
            {
                return message;
            }

            public string getObjectid()
            {
                return objectid;
            }

            public int getOperator()
            {
                return oper;
            }

            public int getOptresult()
            {
                return optresult;
            }

            public int getError()
            {
                return error;
            }

            public override string ToString()
            {
                return string.Format("[EventResult]IDX:{0}, ITEM{1}", getIdx(), base.ToString());
            }
        }
    }
}
