/*
 * Builds a request for file information and turns each returned entry into a FileInfo object.
 * Callers set a category code and, optionally, a value; both are added to the inherited inPacket.
 * The overrides give the inherited packet code the URL name "Info" and the element names
 * "fileinfo" and "file". After the exchange, getResult(pos) wraps the item that getItem returns at
 * that position.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections;

using Jalvalio.Base;
using Jalvalio.Utils;
using UnityEngine;

namespace Jalvalio.Packet
{
    public class FileInfoPacket : BaseArrayPacket
    {
        public const string PACKET_ELEMENTNAME = "fileinfo";
        public const string PACKET_ELEMENTNAME_SUB = "file";
        public const string PACKET_URLNAME = "Info";
        /// <summary>
        /// Category codes for setCategory; the int is added as given, with no check that it is one
        /// of these.
        /// </summary>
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

        /// <summary>
        /// Both setValue overloads write under the same "value" key, one with an int and one with a
        /// string.
        /// </summary>
        public void setValue(int type)
        {
            inPacket.Add("value", type);
        }

        public void setValue(String name)
        {
            inPacket.Add("value", name);
        }

        /// <summary>
        /// A new FileInfo is built on every call, so the fields are parsed again from the item's
        /// table each time.
        /// </summary>
        public FileInfo getResult(int pos)
        {
            return new FileInfo(getItem(pos));
        }

        /// <summary>
        /// Holds one parsed file entry; it derives from UnityEngine.Object but is created with new
        /// and only carries values.
        /// </summary>
        public class FileInfo : UnityEngine.Object
        {
            private int type;
            private String filename;
            private int ver;
            private long size;
            private String hash;
            private String url;
            private String desc;

            /// <summary>
            /// Each field is read from an uppercase key of the item table; how missing or malformed
            /// values convert is left to the Util parse methods.
            /// </summary>
            public FileInfo(Hashtable data)
            {
                this.type = Util.parseInt(data["TYPE"]);
                this.filename = Util.parseString(data["NAME"]);
                this.hash = Util.parseString(data["HASH"]);
                this.url = Util.parseString(data["URL"]);
                this.desc = Util.parseString(data["DESC"]);
                this.ver = Util.parseInt(data["VER"]);
                this.size = Util.parseLong(data["SIZE"]);
            }

            /**
             * @return file description
             */
            public String getDesc()
            {
                return desc;
            }

            /**
             * @return hash checksum
             */
            public String getHash()
            {
                return hash;
            }

            /**
             * @return file name
             */
            public String getName()
            {
                return filename;
            }

            /**
             * @return size
             */
            public long getSize()
            {
                return size;
            }

            /**
             * @return type
             */
            public int getType()
            {
                return type;
            }

            /**
             * @return url
             */
            public String getUrl()
            {
                return url;
            }

            /**
             * @return version
             */
            public int getVer()
            {
                return ver;
            }
        }

    };
}
