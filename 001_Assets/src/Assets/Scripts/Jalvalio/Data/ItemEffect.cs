/*
 * Read-only record of one item effect, filled once from a response Hashtable's ITEM_ID, ITEM_TYPE,
 * ITEM_NAME and ITEM_EFF entries through the Util parsers. The getters return those values as
 * stored, and ToString formats all four for logging.
 */
using UnityEngine;
using System.Collections;
using Jalvalio.Utils;

namespace Jalvalio.Data
{
    public class ItemEffect
    {
        int id;
        int type;
        string name;
        string effect;

        public ItemEffect(Hashtable data)
        {
            id = Util.parseInt(data["ITEM_ID"]);
            type = Util.parseInt(data["ITEM_TYPE"]);
            name = Util.parseString(data["ITEM_NAME"]);
            // The effect stays as the raw string. Unlike ObjectEffect, it is not split into
            // key/value pairs.
            effect = Util.parseString(data["ITEM_EFF"]);
        }

        public int getId()
        {
            return id;
        }

        public string getEffect()
        {
            return effect;
        }

        public string getName()
        {
            return name;
        }

        public int getType()
        {
            return type;
        }

        public override string ToString()
        {
            return string.Format("[ItemEffect]ITEMID:{0}, TYPE:{1}, NAME:{2}, EFFECT:{3}", getId(), getType(), getName(), getEffect());
        }
    }
}
