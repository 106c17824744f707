/*
 * An item record that adds the UP_TIME string to whatever the BaseItem constructor reads from the
 * same Hashtable. ToString puts the base item text first.
 */
using UnityEngine;
using System.Collections;

using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Data
{
    public class ItemInfo : BaseItem
    {
        string regtime;

        public ItemInfo(Hashtable data) : base(data)
        {
            regtime = Util.parseString(data["UP_TIME"]);
        }

        public string getRegtime()
        {
            return regtime;
        }

        public override string ToString()
        {
            return string.Format("[ItemInfo]{0}, TIME:{1}", base.ToString(), getRegtime());
        }
    }
}
