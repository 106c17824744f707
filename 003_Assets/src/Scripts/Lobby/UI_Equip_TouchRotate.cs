/*
 * Spins the SP child of the Select_Camera object about its vertical axis by the horizontal drag
 * amount while enabled.
 */
using UnityEngine;

public class UI_Equip_TouchRotate : MonoBehaviour
{
	private Transform _CharacterTrans;
	private bool mDragStarted = false;	

	void Start () {
		GameObject _createObj = GameObject.Find ("Select_Camera");
		_CharacterTrans = _createObj.transform.FindChild ("SP");
	}
	void OnDrag(Vector2 delta)
	{
		if( enabled )
		{
			_CharacterTrans.Rotate( 0, -delta.x, 0);
		}		
	}

	void OnMouseDown()
	{
	}

}
