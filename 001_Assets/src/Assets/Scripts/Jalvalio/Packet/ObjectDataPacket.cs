/*
 * Batches object changes for the "Item" URL. Each add method appends one Hashtable row with an
 * "operator" code to inArrayData, and getResult reads one ObjectResult per returned row. Inserts
 * and updates send the object's full toHashMap, while deletes send only IDX.
 */
using UnityEngine;
using System.Collections;

using Jalvalio.Data;
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
    public class ObjectDataPacket : BaseArrayPacket
    {
        public const string PACKET_ELEMENTNAME = "objectdata";
        public const string PACKET_ELEMENTNAME_SUB = "object";
        public const string PACKET_URLNAME = "Item";

        public const int OPERATOR_INSERT = 1;
        public const int OPERATOR_DELETE = 2;
        public const int OPERATOR_UPDATA = 3;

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
        /// Accepts any BaseObject. An ObjectInfo also contributes its IDX through its overridden
        /// toHashMap.
        /// </summary>
        public bool addObjectNew(BaseObject obj)
        {
            if (obj == null) return false;

            Hashtable h = obj.toHashMap();
            h.Add("operator", OPERATOR_INSERT);
            inArrayData.Add(h);
            return true;

        }

        /// <summary>
        /// idx is not checked here, so it is sent as given. The ObjectInfo overload is the one that
        /// refuses an index of 0.
        /// </summary>
        public bool addObjectDel(long idx)
        {
            Hashtable h = new Hashtable();
            h.Add("operator", OPERATOR_DELETE);
            h.Add("IDX", idx);
            inArrayData.Add(h);
            return true;
        }

        public bool addObjectDel(ObjectInfo obj)
        {
            if (obj == null) return false;
            if (obj.getmIdx() == 0) return false;

            return addObjectDel(obj.getmIdx());
        }

        /// <summary>
        /// 오브젝트를 변경한다.
        /// </summary>
        public bool addObjectSet(ObjectInfo obj)
        {
            // mIdx stays 0 for objects built with (type, name) and never given an index. Such
            // objects are refused: false is returned and nothing is queued.
            if (obj == null) return false;
            if (obj.getmIdx() == 0) return false;
            Hashtable h = obj.toHashMap();
            h.Add("operator", OPERATOR_UPDATA);
            inArrayData.Add(h);
            return true;

        }
        public ObjectResult getResult(int pos)
        {
            return new ObjectResult(getItem(pos));
        }



    }
}
