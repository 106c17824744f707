/*
 * Query packet for object effects on the "Item" URL. The caller picks a category (all, by type or
 * by id) and a value, and both go into inPacket. getResult wraps each returned "object" row as an
 * ObjectEffect.
 */
using UnityEngine;

using Jalvalio.Data;
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
    public class ObjectEffectPacket : BaseArrayPacket
    {
        public const string PACKET_ELEMENTNAME = "objecteffect";
        public const string PACKET_ELEMENTNAME_SUB = "object";
        public const string PACKET_URLNAME = "Item";

        public const int CATEGORY_ALL = 0;
        public const int CATEGORY_TYPE = 1;
        public const int CATEGORY_ID = 2;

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
        /// 입력할 카테고리를 설정한다.
        /// </summary>
        /// <param name="category">카테고리</param>
        public void setCategory(int category)
        {
            inPacket.Add("category", category);
        }

        /// <summary>
        /// 입력할 항목을 설정한다.
        /// </summary>
        /// <param name="val">항목</param>
        public void setValue(int val)
        {
            // The int is converted to a string first, so both overloads send "value" as a string.
            setValue(Util.parseString(val));
        }

        /// <summary>
        /// 입력할 항목을 설정한다.
        /// </summary>
        /// <param name="val">항목</param>
        public void setValue(string val)
        {
            inPacket.Add("value", val);
        }

        /// <summary>
        /// pos selects the row from getItem, and a new ObjectEffect is parsed on each call.
        /// </summary>
        public ObjectEffect getResult(int pos)
        {
            return new ObjectEffect(getItem(pos));
        }

    }
}
