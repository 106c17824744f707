/*
 * A stored object: the BaseObject fields plus the row index IDX and the REG_DATE time. Objects
 * built with (type, name) keep mIdx at 0, which ObjectDataPacket's update and delete helpers
 * reject. toHashMap adds IDX but not the time.
 */
using UnityEngine;
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Data
{
    public class ObjectInfo : BaseObject
    {
        private long mIdx;
        private string mTime;

        public ObjectInfo(Hashtable data) : base(data)
        {
            mIdx = Util.parseLong(data["IDX"]);
            mTime = Util.parseString(data["REG_DATE"]);
        }

        public ObjectInfo(int type, string name) : base(type, name)
        {
        }

        public long getmIdx() { return mIdx; }
        public void setmIdx(long mIdx) { this.mIdx = mIdx; }
        public string getmTime() { return mTime; }

        public override Hashtable toHashMap()
        {
            Hashtable h = base.toHashMap();
            h.Add("IDX", mIdx);
            return h;
        }

    }
}
