/*
 * Holds the Hashtable given to the constructor and returns that same reference from getData.
 */
using System.Xml.Serialization;
using System.Collections;

namespace Jalvalio.Base {
  public class BaseItem {
    private Hashtable data;

    public Hashtable getData() {
      return data;
    }

    public BaseItem(Hashtable data)
    {
      this.data = data;
    }
  }
}
