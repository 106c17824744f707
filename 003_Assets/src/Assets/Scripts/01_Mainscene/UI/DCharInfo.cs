/*
 * Holds one character slot in a squad selection list. Init stores the slot's id, level, sprite and
 * whether it can be picked. StartSelect passes these to the mission brief's SetBtnCharInfo only
 * when the slot can be picked and its toggle is on.
 */
using UnityEngine;

public class DCharInfo : MonoBehaviour {
	
	public GameObject 	_MissionBriefInfo;
	public UISprite 	_CharSprite;
	public GameObject 	_CheckSprite;
	
	public int 			_Slotid;

	public int			_CharID = -1;
	public int 			_Level = -1;

	private bool 		_IsDispatched;
	
	
	public void Init (int charid, int level, string spritename, bool IsActive)
	{
		_CharID = charid;
		_Level = level;
		
		_CharSprite.spriteName = spritename;
		
		// The same sprite name goes to all three button states, so the icon does not change on
		// hover or press.
		this.gameObject.GetComponent<UIButton> ().normalSprite = spritename;
		this.gameObject.GetComponent<UIButton> ().hoverSprite = spritename;
		this.gameObject.GetComponent<UIButton> ().pressedSprite = spritename;

		_IsDispatched = IsActive;
	}
	
	public void ResetCharInfo ()
	{
		// This clears _CharID and _Slotid, but _Level and _IsDispatched keep their values from the
		// last Init.
		_CharSprite.spriteName = string.Empty;
		_CheckSprite.SetActive (true);
		_CharID = -1;
		_Slotid = -1;
	}
	
	public void StartSelect ()
	{
		if (!_IsDispatched)
			return;

		if (this.gameObject.GetComponent<UIToggle> ().value)
		{
			_MissionBriefInfo.GetComponent<UI_MAPZONE_MissionBrief> ().SetBtnCharInfo (_CharSprite.spriteName, _CharID, _Level);
		}
	}
}
