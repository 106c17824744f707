/*
 * Bridges the game to an Android in-app store through the current Unity activity. Init attaches
 * the thread and fetches that activity. The "Call To android" methods invoke Java methods on it,
 * and the "Call From android" methods take string results and rebroadcast them as Unity messages
 * to scene objects. Until Initiate has obtained the activity, the outgoing calls return empty text
 * or -1, and IsStore reports false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;


public class StoreBilling : MonoSingleton<StoreBilling>
{
	AndroidJavaObject AndroidPlugin;
	static Dictionary<string, int> nd;
	
	string    strLabelQuery   = string.Empty;
	public AndroidJavaObject plugin
	{
        get {
			return AndroidPlugin; 
		}
    }

    /// <summary>
    /// Fetches UnityPlayer.currentActivity into AndroidPlugin and returns 0 on success. It returns
    /// -1 on the Windows editor or when no activity is found, and then AndroidPlugin stays null.
    /// </summary>
    private int Initiate()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		
            if(UnityPlayer != null)
            {
                // import android plugin
                AndroidPlugin = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                UnityPlayer.Dispose();
            
                if(AndroidPlugin == null)
                    return -1;

                return 0;
            }
        }

        return -1;
    }
	
	
	/// <summary>
	/// Broadcasts a message to every GameObject that carries an active MonoBehaviour; the HashSet
	/// makes an object with several behaviours receive it once. A null or empty parameter list
	/// sends a bare message, one parameter is passed as is, and two or more arrive as a single
	/// object[]. Objects with no matching method are ignored.
	/// </summary>
	void SendMSG(string methodString, params object[] parameters)
	{
		HashSet<GameObject> _objs = new HashSet<GameObject>();
		Component[] _behavs = (Component[])FindObjectsOfType(typeof(MonoBehaviour));

		for(int i = 0; i < _behavs.Length; i++)
			_objs.Add(_behavs[i].gameObject);
		
		foreach(GameObject _o in _objs)
		{
			if(parameters != null)
			{
				if(parameters.Length == 0)  			_o.SendMessage(methodString, SendMessageOptions.DontRequireReceiver);
				else if(parameters.Length == 1) 		_o.SendMessage(methodString, parameters[0], SendMessageOptions.DontRequireReceiver);
				else    								_o.SendMessage(methodString, parameters, SendMessageOptions.DontRequireReceiver);
			}
			else 	_o.SendMessage(methodString, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	//--------------
	// Call From android
	//--------------

	public void CommandComplete(string strParam)
	{
		// Keeps the formatted text in strLabelQuery and forwards that same text to listeners as
		// OnCommandComplete.
		strLabelQuery = "Result of command request = " + strParam;
        SendMSG("OnCommandComplete", strLabelQuery);
	}

	public void PurchaseMSG(string strParam)
	{
	}

	public void PurchaseComplete(string strParam)
	{
        // Expects a JSON object with a product array and sends one OnPurchaseComplete per entry.
        // For example, {"product":[{"product_id":"a"},{"product_id":"b"}]} sends "a" and then "b".
        // Input without a product key sends nothing.
        JsonData jdata = JsonMapper.ToObject(strParam);
		if(!((IDictionary)jdata).Contains("product"))
			return;
		string strPID = string.Empty;
		
	    for(int i=0; i < jdata["product"].Count; i++)
	    {
	      strPID=jdata["product"][i]["product_id"].ToString();
          SendMSG("OnPurchaseComplete", strPID);
	    }
      }

    public void PurchaseFail(string error)
    {
        switch (error)
        {
            case "0":
                break;
            case "1":
                break;
            case "2":
                break;
            case "1000":
                break;
            case "9100":
                break;
        }  
    }
	
	//--------------
	// Call To android
	//--------------
	
	public bool IsStore()
	{
      // True only when the activity exists and its IsIapPlugin call returns a value above zero.
      if(AndroidPlugin != null && AndroidPlugin.Call<int>("IsIapPlugin")>0)
            return true;
        return false;
    }

    public string userID
    {
        get{
            if (AndroidPlugin != null)
                return AndroidPlugin.Call<string>("GetUserID");
            return string.Empty;
        }
    }
	
	/// <summary>
	/// Returns the plugin's result code for the purchase request, or -1 when no activity was
	/// obtained.
	/// </summary>
	public int CallPaymentRequest(string strPID)
	{
		if(AndroidPlugin != null)
		{
            int Res = AndroidPlugin.Call<int>("PaymentRequest", (object)"YOUR_STORE_APP_ID", (object)strPID);
			return Res;
		}
		return -1;
	}
	
	public int CallCommandRequest()
	{
		if(AndroidPlugin != null)
		{
            // Passes the request name and a trailing 0 along with the two id strings; the plugin's
            // code is returned unchanged.
            int Res = AndroidPlugin.Call<int>("CommandRequest", "YOUR_STORE_APP_ID", "0000000000", "request_purchase_history", 0);
			return Res;
		}
		return -1;
	}
		
	//--------------
	// Start
	//--------------	
	
	public override void Init ()
	{
        // Unity's native UnitySendMessage finds objects by name, so incoming callbacks rely on
        // this fixed name. DontDestroyOnLoad keeps the bridge alive across scene loads.
        gameObject.name = "STOREBridge";
		// The current thread is attached to the JVM before Initiate reaches the activity through
		// JNI.
		AndroidJNI.AttachCurrentThread();
		Initiate();
		DontDestroyOnLoad(gameObject);
    }
    
}
