/*
 * Requests random box results from the "Shop" URL and exposes each returned entry as a
 * RandomBoxResult. Callers choose a category code and set a name and count, all added to the
 * inherited inPacket. After the exchange, getRemainTime reads a top-level value from outPacket,
 * and getResult(pos) wraps the item that getItem returns at that position. Each RandomBoxResult
 * hands its table to the BaseItem constructor and then parses its own fields from it.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

using Jalvalio.Base;
using Jalvalio.Utils;
using UnityEngine;

namespace Jalvalio.Packet
{
    public class RandomBoxResultPacket : BaseArrayPacket
    {
        public const string PACKET_ELEMENTNAME = "randomboxresult";
        public const string PACKET_ELEMENTNAME_SUB = "box";
        public const string PACKET_URLNAME = "Shop";
        /// <summary>
        /// Category codes for setCategory; the int is added unchecked, so any value reaches the
        /// request.
        /// </summary>
        public const int CATEGORY_RESULT = 0;
        public const int CATEGORY_RESULTLIST = 1;
        public const int CATEGORY_RESULTRENEW = 2;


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

        public void setName(String name)
        {
            inPacket.Add("name", name);
        }

        public void setCount(int count)
        {
            inPacket.Add("count", count);
        }

        /// <summary>
        /// Reads REMAINTIME from outPacket itself rather than from any single result item.
        /// </summary>
        public long getRemainTime()
        {
            return Util.parseLong(outPacket["REMAINTIME"]);
        }

        /// <summary>
        /// A new RandomBoxResult is built on every call, so its base and own fields are parsed
        /// again each time.
        /// </summary>
        public RandomBoxResult getResult(int pos)
        {
            return new RandomBoxResult(getItem(pos));
        }

        public class RandomBoxResult : BaseItem
        {
            private int error;

            private long idx;

            private String objectID;

            private int rate;

            private String message;

            private int oper;

            private String name;

            /// <summary>
            /// The base constructor runs first with the same table. The error code comes from a
            /// lowercase "error" key, while every other field here uses an uppercase key.
            /// </summary>
            public RandomBoxResult(Hashtable data) : base(data) {
			
                error = Util.parseInt(data["error"]);
				
                idx = Util.parseLong(data["IDX"]);
				
                message = Util.parseString(data["MESSAGE"]);
				
                name = Util.parseString(data["NAME"]);
				
                objectID = Util.parseString(data["OBJECT_ID"]);
				
                oper = Util.parseInt(data["OPERATOR"]);
				
                rate = Util.parseInt(data["RATE"]);
            }

            public int getError()
            {
                return error;
            }

            public long getIdx()
            {
                return idx;
            }

            public String getName()
            {
                return name;
            }

            public String getObjectID()
            {
                return objectID;
            }

            public String getMessage()
            {
                return message;
            }

            public int getRate()
            {
                return rate;
            }

            public int getOperator()
            {
                return oper;
            }

        }
    }
}
