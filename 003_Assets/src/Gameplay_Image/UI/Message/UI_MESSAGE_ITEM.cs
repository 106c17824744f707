/*
 * Message list entry. OnRead resets the shared popup and shows it when the singleton has one
 * assigned; the other handlers do nothing.
 */
using UnityEngine;

public class UI_MESSAGE_ITEM : MonoBehaviour {

	public void OnRead(){
        if ( MonoSingleton<UI_MESSAGE>.instance._UI_MESSAGE_POPUP )
        {
            MonoSingleton<UI_MESSAGE>.instance._UI_MESSAGE_POPUP.GetComponent<UI_MESSAGE_POPUP>().Init();
            MonoSingleton<UI_MESSAGE>.instance._UI_MESSAGE_POPUP.SetActive( true );
        }
	}

	public void OnDel(){
	}
	
	public void OnGetHeart(){
	}
}
