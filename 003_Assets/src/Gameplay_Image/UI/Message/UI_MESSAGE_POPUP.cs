/*
 * Message popup that OnDelete hides only while _IsItemGet is false, the value Init sets.
 */
using UnityEngine;

public class UI_MESSAGE_POPUP : MonoBehaviour {

	bool _IsItemGet;

	public void Init() {
		_IsItemGet = false;
	}

	public void OnDelete(){
        if ( _IsItemGet == true )
        {
        }
        else
        {
            gameObject.SetActive( false );
        }
	}
}
