/*
 * An item record for a result row. The BaseItem constructor reads the item fields, and this class
 * adds the row's error and operator codes, which are parsed from the lowercase "error" and
 * "operator" keys.
 */
using UnityEngine;
using System.Collections;

using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Data
{
    public class ItemResult : BaseItem
    {
        int error;
        int _operator = 0;

        public ItemResult(Hashtable data)
            : base(data)
        {
            error = Util.parseInt(data["error"]);
            _operator = Util.parseInt(data["operator"]);
        }


        public int getError()
        {
            return error;
        }

        public int getOperator()
        {
            return _operator;
        }

        public override string ToString()
        {
            return string.Format("[ItemDataResult]ERROR:{0}, ITEMID:{1}, {2}", getError(), getOperator(), base.ToString());
        }
    }
}
