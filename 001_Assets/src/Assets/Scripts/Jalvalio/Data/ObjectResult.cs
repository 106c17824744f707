/*
 * One result row of an ObjectDataPacket, read from the error, operator, IDX and OBJECT_NAME keys.
 * The operator field holds the operation code; in requests that code is one of ObjectDataPacket's
 * OPERATOR_ constants.
 */
using UnityEngine;
using System.Collections;
using Jalvalio.Utils;

namespace Jalvalio.Data
{
    public class ObjectResult
    {
        int error;
        int _operator = 0;
        long idx = 0;
        string name;

        public ObjectResult(Hashtable data)
        {
            error = Util.parseInt(data["error"]);
            _operator = Util.parseInt(data["operator"]);
            idx = Util.parseLong(data["IDX"]);
            name = Util.parseString(data["OBJECT_NAME"]);
        }

        public int getError()
        {
            return error;
        }

        public int getOperator()
        {
            return _operator;
        }

        public string getName()
        {
            return name;
        }

        public long getIdx()
        {
            return idx;
        }
    }
}
