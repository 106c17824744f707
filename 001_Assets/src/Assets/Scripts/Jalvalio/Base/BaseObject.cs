/*
 * Holds an object's type, its name and a free-form key/value map, and converts the object to and
 * from the Hashtable form used in packets. The Hashtable constructor reads OBJECT_TYPE,
 * OBJECT_NAME and OBJECT_DATA. OBJECT_DATA is a flat "{key=value,...}" string that getSubData
 * parses. toHashMap writes the same three keys back, with setSubData rebuilding that string, so
 * its output has the shape the Hashtable constructor reads. Every typed accessor goes through the
 * string accessors, so the map's entries are read and written as strings.
 */
using UnityEngine;
using System.Collections;
using Jalvalio.Utils;

namespace Jalvalio.Base
{
    public class BaseObject
    {
        private int mObjectType;
        private string mObjectName;
        /// <summary>
        /// Entries parsed from OBJECT_DATA are strings. The field is protected so subclasses can
        /// reach the map directly.
        /// </summary>
        protected Hashtable mMapData;

        public BaseObject(int type, string name)
        {
            mObjectType = type;
            mObjectName = name;
            mMapData = new Hashtable();
        }

        public BaseObject(Hashtable data)
        {
            mObjectType = Util.parseInt(data["OBJECT_TYPE"]);
            mObjectName = Util.parseString(data["OBJECT_NAME"]);
            mMapData = getSubData(Util.parseString(data["OBJECT_DATA"]));
        }

        /// <summary>
        /// Parses a string such as "{a=1, b=2}". The braces are trimmed, the rest is split on ',',
        /// and each piece is trimmed and split on '='. A piece without '=' is skipped, such as the
        /// single empty piece from "{}", which gives an empty table. Only the first two parts are
        /// kept, so "a=1=2" stores a→"1". Spaces around '=' stay: "a = 1" gives key "a " and value
        /// " 1". A repeated key makes Hashtable.Add throw ArgumentException.
        /// </summary>
        private Hashtable getSubData(string strData)
        {
            Hashtable h = new Hashtable();

            string itemsExp = strData.TrimStart('{').TrimEnd('}');
            string[] items = itemsExp.Split(',');
            foreach (string item in items)
            {
                string itemExp = item.Trim();
                string[] itemInfos = itemExp.Split('=');
                if (itemInfos.Length < 2) continue;
                h.Add(itemInfos[0], itemInfos[1]);
            }
            return h;
        }

        /// <summary>
        /// Writes each entry as key=value, joined by ',' inside braces with no spaces, in Hashtable
        /// enumeration order, which is not insertion order. An empty map gives "{}". For getSubData
        /// to read the string back unchanged, keys and values must not contain ',' or '=', and
        /// values must be non-null because ToString is called on each one.
        /// </summary>
        private string setSubData(Hashtable data)
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            buf.Append("{");
            IDictionaryEnumerator it = data.GetEnumerator();
            int cnt = 0;
            while (it.MoveNext())
            {
                if(cnt>0) buf.Append(",");
                cnt++;
                buf.Append(it.Key.ToString() + "=" + it.Value.ToString());
            }
            buf.Append("}");
            return buf.ToString();
        }

        public int getmObjectType()
        {
            return mObjectType;
        }

        public string getmObjectName()
        {
            return mObjectName;
        }

        public string getDataToString(string key)
        {
            return Util.parseString(mMapData[key]);
        }

        public int getDataToInt(string key)
        {
            return Util.parseInt(getDataToString(key));
        }

        public long getDataToLong(string key)
        {
            return Util.parseLong(getDataToString(key));
        }

        public void setDataToString(string key, string val)
        {
            // The indexer assignment replaces an existing key, unlike the Add used when parsing.
            mMapData[key] = val;
        }

        public void setDataToInt(string key, int val)
        {
            setDataToString(key, Util.parseString(val));
        }

        public void setDataToLong(string key, long val)
        {
            setDataToString(key, Util.parseString(val));
        }

        public void removeData(string key)
        {
            mMapData.Remove(key);
        }

        public bool containsData(string key)
        {
            return mMapData.ContainsKey(key);
        }

        public int getDataCount()
        {
            return mMapData.Count;
        }

        public void getDataClear()
        {
            mMapData.Clear();
        }

        public string getDataToString()
        {
            return setSubData(mMapData);
        }

        public virtual Hashtable toHashMap()
        {
            Hashtable h = new Hashtable();
            h.Add("OBJECT_TYPE", mObjectType);
            h.Add("OBJECT_NAME", mObjectName);
            h.Add("OBJECT_DATA", setSubData(mMapData));
            return h;
        }

        public override string ToString()
        {
            return string.Format("[BaseObject]TYPE:{0}, NAME:{1}, COUNT:{2}", getmObjectType(), getmObjectName(), setSubData(mMapData));
        }
    }
}
