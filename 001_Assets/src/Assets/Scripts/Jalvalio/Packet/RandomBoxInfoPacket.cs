/*
 * Query packet for random boxes on the "Shop" URL. The request carries a category and an int
 * value, and getResult turns each returned "box" row into a RandomBox. RandomBox copies the row's
 * index, type, name, description and three OPT_ integers. It packs the INIT_ and POINT_ item id
 * and count pairs into two BaseItem objects.
 */
using UnityEngine;
using System.Collections;

using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
    public class RandomBoxInfoPacket : BaseArrayPacket
    {
        public const string PACKET_ELEMENTNAME = "randomboxinfo";
        public const string PACKET_ELEMENTNAME_SUB = "box";
        public const string PACKET_URLNAME = "Shop";

        public const int CATEGORY_ALL = 0;
        public const int CATEGORY_TYPE = 1;
        public const int CATEGORY_NAME = 2;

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

        /// <summary>
        /// Unlike the object query packets, this sends value as an int rather than converting it to
        /// a string.
        /// </summary>
        public void setValue(int val)
        {
            inPacket.Add("value", val);
        }

        public RandomBox getResult(int pos)
        {
            return new RandomBox(getItem(pos));
        }

        public class RandomBox : Object
        {
            /// <summary>
            /// IDX is parsed as a long, while type and the OPT_ fields are parsed as ints.
            /// </summary>
            long idx;
            int type;
            string boxname;
            string desc;
            int optResult;
            int optType;
            int optValue;
            BaseItem initItem;
            BaseItem pointItem;

            public RandomBox(Hashtable data)
            {
                idx = Util.parseLong(data["IDX"]);
                type = Util.parseInt(data["TYPE"]);
                boxname = Util.parseString(data["NAME"]);
                desc = Util.parseString(data["DESC"]);
                optResult = Util.parseInt(data["OPT_RESULT"]);
                optType = Util.parseInt(data["OPT_TYPE"]);
                optValue = Util.parseInt(data["OPT_VALUE"]);
                // Only the item id and the count come from the row. The first and third BaseItem
                // constructor arguments are passed as 0.
                initItem = new BaseItem(0, Util.parseInt(data["INIT_ITEMID"]), 0, Util.parseLong(data["INIT_ITEMCNT"]));
                pointItem = new BaseItem(0, Util.parseInt(data["POINT_ITEMID"]), 0, Util.parseLong(data["POINT_ITEMCNT"]));
            }

            public long getIdx()
            {
                return idx;
            }

            public string getName()
            {
                return boxname;
            }

            public int getType()
            {
                return type;
            }

            public string getDesc()
            {
                return desc;
            }

            public BaseItem getInitItem()
            {
                return initItem;
            }

            public int getOptResult()
            {
                return optResult;
            }

            public int getOptType()
            {
                return optType;
            }

            public int getOptValue()
            {
                return optValue;
            }

            public BaseItem getPointItem()
            {
                return pointItem;
            }
        }
    }
}
