/*
 * Holds one object's effect table: OBJ_ID, OBJ_TYPE and an OBJ_EFFECT string in "{key=value,...}"
 * form. getEffectHash splits that string into a Hashtable once, at construction. A lookup by key
 * returns the raw entry or passes it through a Util parser, and getEffectToString writes the table
 * back in the same brace form. Parsing and formatting follow the same rules as BaseObject's
 * OBJECT_DATA.
 */
using UnityEngine;
using System.Collections;

using Jalvalio.Utils;

namespace Jalvalio.Data
{
    public class ObjectEffect
    {
        string id;
        int type;
        Hashtable effect;

        public ObjectEffect(Hashtable data)
        {
            id = Util.parseString(data["OBJ_ID"]);
            type = Util.parseInt(data["OBJ_TYPE"]);
            effect = getEffectHash(Util.parseString(data["OBJ_EFFECT"]));
        }

        public string getId()
        {
            return id;
        }

        public int getType()
        {
            return type;
        }

        public object getEffect(string key)
        {
            // A missing key yields null, because the Hashtable indexer returns null instead of
            // throwing.
            return effect[key];
        }

        public string getEffectToString(string key)
        {
            return Util.parseString(effect[key]);
        }

        public int getEffectToInt(string key)
        {
            return Util.parseInt(effect[key]);
        }

        public long getEffectToLong(string key)
        {
            return Util.parseLong(effect[key]);
        }

        /// <summary>
        /// Output order follows Hashtable enumeration, not the order in OBJ_EFFECT. An empty table
        /// gives "{}".
        /// </summary>
        private string setEffectHash(Hashtable data)
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            buf.Append("{");
            IDictionaryEnumerator it = data.GetEnumerator();
            int cnt = 0;
            while (it.MoveNext())
            {
                if (cnt > 0) buf.Append(",");
                cnt++;
                buf.Append(it.Key.ToString() + "=" + it.Value.ToString());
            }
            buf.Append("}");
            return buf.ToString();
        }

        /// <summary>
        /// Example: "{atk=5, def=3}" gives atk→"5" and def→"3". Pieces without '=' are skipped, and
        /// a repeated key makes Add throw.
        /// </summary>
        private Hashtable getEffectHash(string strEffect)
        {
            Hashtable h = new Hashtable();

            string itemsExp = strEffect.TrimStart('{').TrimEnd('}');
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

        public Hashtable getEffect()
        {
            return effect;
        }

        public string getEffectToString()
        {
            return setEffectHash(effect);
        }

        public override string ToString()
        {
            return string.Format("[ObjectEffect]ID={0}, TYPE={1}",getId(), getType());
        }
    }
}
