/*
 * Base class for packets: subclasses override the virtual name getters, which getName and url
 * forward to, and getCount and getItem read outPacket through the PacketINFO singleton.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace Jalvalio.Base {
  public class BaseArrayPacket {
    public virtual string getElementSubName(){
         return null;
    }
    public virtual string getUrlName(){
         return null;
    }
    public virtual string getElementName(){
         return null;
    }

    public string getName()
    {
      return getElementName();
    }

    public string url()
    {
      return getUrlName();
    }

    public int getCount()
    {
      return (PacketINFO.getInstance()).getPacketItemCount(outPacket);
    }

    public Hashtable getItem(int idx)
    {
      return (PacketINFO.getInstance()).getPacketItemAt(outPacket, idx);
    }

    public Hashtable inPacket = new Hashtable();
    /// <summary>
    /// Starts as whatever getNullPacket returns, so getCount and getItem query that value until
    /// outPacket is replaced.
    /// </summary>
    public Hashtable outPacket = PacketINFO.getInstance().getNullPacket();
    public String elementSubName;
    public String elementHash;
  }
}
