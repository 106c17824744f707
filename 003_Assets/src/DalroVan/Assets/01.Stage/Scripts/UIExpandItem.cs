/*
 * Forwards a true activation to eventReceiver by calling functionName with this GameObject; a
 * false activation, a null receiver or an empty name sends nothing.
 */
using UnityEngine;

public class UIExpandItem : MonoBehaviour 
{
    public UILabel	itemName;
    public UILabel	itemCount;

    public int      itemID;

      public GameObject eventReceiver;
      public string functionName = "OnActivate"; 

    void OnActivate (bool active) 
    {
	    if (active && eventReceiver != null && !string.IsNullOrEmpty(functionName))
	    {
		    eventReceiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	    }
    }
}
