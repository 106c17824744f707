/*
 * Turns an NGUI press into a long press. OnPress records whether the item is held, and Update
 * accumulates the held time. After 0.5 seconds it opens _DescObject once through
 * RewardItemInfo.Init with the current _ItemType. While not held, every frame resets the timer and
 * hides and clears the panel.
 */
using UnityEngine;

public class RewardItemPressingInfo : MonoBehaviour {

	public enum ITEMTYPE
	{		
		NONE = 0,
		WEAPON,
		PARTS,
		TALISMAN
	}
	
	private float _PressingMaxTime = 0.5f;
	public ITEMTYPE _ItemType;
	
	private bool _IsPress;
	private bool _IsShowInfo;
	
	
	private float _PressingTime;
	
	public GameObject _DescObject;
	
	// Use this for initialization
	void Start () {
		_DescObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(_IsPress)
		{
			_PressingTime += Time.deltaTime;
			if(!_IsShowInfo && _PressingTime >= _PressingMaxTime)
			{
				_IsShowInfo = true;
				ShowItemInfo(true);
			}
		}
		else
		{
			_PressingTime = 0.0f;
			_IsShowInfo = false;
			ShowItemInfo(false);
		}
		
	}
	
	public void ShowItemInfo(bool IsShow)
	{
		if(IsShow)
		{
			_DescObject.SetActive(true);
			_DescObject.GetComponent<RewardItemInfo>().Init(_ItemType);
		}
		else
		{
			_DescObject.SetActive(false);
			_DescObject.GetComponent<RewardItemInfo>().ResetItemStat();
		}
	}
	
	void OnPress(bool pressed)
	{
		_IsPress = pressed;
	}
}
