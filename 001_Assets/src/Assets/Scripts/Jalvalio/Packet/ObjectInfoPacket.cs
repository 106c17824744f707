/*
 * Query packet for stored objects on the "Item" URL. The request carries a category (all, by type
 * or by name), a value and an authseq. Each returned row becomes an ObjectInfo through the
 * BaseObject Hashtable constructor.
 */
using UnityEngine;

using Jalvalio.Data;
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
    public class ObjectInfoPacket : BaseArrayPacket
    {
        public const string PACKET_ELEMENTNAME = "objectinfo";
        public const string PACKET_ELEMENTNAME_SUB = "object";
        public const string PACKET_URLNAME = "Item";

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

        public void setValue(string val)
        {
            inPacket.Add("value", val);
        }

        public void setValue(int val)
        {
            // The int is converted to a string, so the "value" entry is a string either way.
            setValue(Util.parseString(val));
        }

        public void setAuthSeq(string authseq)
        {
            inPacket.Add("authseq", authseq);
        }

        /// <summary>
        /// Reads the lowercase "authseq" key from the response, whereas UserInfoPacket reads
        /// "AUTH_SEQ".
        /// </summary>
        public string getAuthSeq()
        {
            return Util.parseString(outPacket["authseq"]);
        }

        public ObjectInfo getResult(int pos)
        {
            return new ObjectInfo(getItem(pos));
        }



    }
}
