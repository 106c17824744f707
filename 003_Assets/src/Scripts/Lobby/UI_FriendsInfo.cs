/*
 * Fills two NGUI grids with friend items: twenty numbered placeholders in one, and one item per
 * non-null KakaoFriends entry, labelled by nickname, in the other. Each fill detaches and hides
 * the grid's old children, builds each item from a prefab, resets its local transform and layer,
 * strips its UIPanel, then calls Reposition. Every item's button sends SendKey to this object.
 */
using UnityEngine;
using System.Collections.Generic;
public class UI_FriendsInfo : MonoBehaviour {

	public UIGrid 	_gamefriend_grid;
	public UIGrid 	_invitefriend_grid;
	public GameObject	_GameFriendsBtn;
	public GameObject	_GameInviteFriendsBtn;

	SortedDictionary<int, GameObject> _frienditemList = new SortedDictionary<int, GameObject>();
	void ShowKakaoGameFriendsInfo()
	{
		// Detaching a child lowers childCount, so index 0 is always the next old item; old items
		// are hidden and unparented, not destroyed here.
		while( _gamefriend_grid.transform.childCount > 0 )
		{
			_gamefriend_grid.transform.GetChild( 0 ).transform.gameObject.SetActive( false );
			_gamefriend_grid.transform.GetChild( 0 ).transform.parent = null;
		}
		
		GameObject _obj = null;
		int max = 20;
		int playerCnt = 0;
		KakaoFriends.Friend myFriend = null;
		for( int i = 0; i < max; ++i )
		{
			GameObject loadObject = Resources.Load("Prefab/ui/Lobby/Friends_Item") as GameObject;
			// AddChild clones this instance under the grid, so the temporary copy is destroyed at
			// the end of each pass.
			GameObject createObject = Instantiate(loadObject) as GameObject;
			_obj = NGUITools.AddChild(_gamefriend_grid.gameObject, createObject);
			

			_obj.GetComponent<UIButtonMessage>().target = this.gameObject;
			_obj.GetComponent<UIButtonMessage>().functionName = "SendKey";
			// Labels show the loop index, 0 through 19.
			_obj.GetComponent<UI_FriendsItem>()._Name.text = i.ToString();
			

			Transform grid_transform = _obj.transform;
			grid_transform.parent = _gamefriend_grid.gameObject.transform;
			Vector3 position = Vector3.zero;
			position.z -=100; 
			grid_transform.localPosition = position;
			grid_transform.localRotation = Quaternion.identity;
			grid_transform.localScale = Vector3.one;
			
			_obj.layer = _gamefriend_grid.gameObject.layer;
			Destroy(_obj.GetComponent<UIPanel>());
			DestroyImmediate(createObject);

		}
		// Lays out all new children at once after the loop.
		_gamefriend_grid.Reposition();
		
		
	}
	void ShowKakaoInviteFriendsInfo()
	{
		while( _invitefriend_grid.transform.childCount > 0 )
		{
			_invitefriend_grid.transform.GetChild( 0 ).transform.gameObject.SetActive( false );
			_invitefriend_grid.transform.GetChild( 0 ).transform.parent = null;
		}
		
		GameObject _obj = null;
		// The count is read once before the loop; null entries are skipped without creating an
		// item.
		int max = KakaoFriends.Instance.friends.Count;
		int playerCnt = 0;
		KakaoFriends.Friend myFriend = null;
		for( int i = 0; i < max; ++i )
		{
			myFriend = KakaoFriends.Instance.friends[ i ];
			if ( myFriend == null) continue;
			string nickname = myFriend.nickname;
			string _url = myFriend.profileImageUrl;
				GameObject loadObject = Resources.Load("Prefab/ui/Friends_Item") as GameObject;
				GameObject createObject = Instantiate(loadObject) as GameObject;
				_obj = NGUITools.AddChild(_invitefriend_grid.gameObject, createObject);
				
				_obj.GetComponent<UIButtonMessage>().target = this.gameObject;
				_obj.GetComponent<UIButtonMessage>().functionName = "SendKey";
				_obj.GetComponent<UI_FriendsItem>()._Name.text = nickname.ToString();
				
				Transform grid_transform = _obj.transform;
				grid_transform.parent = _invitefriend_grid.gameObject.transform;
				Vector3 position = Vector3.zero;
				position.z -=10; 
				grid_transform.localPosition = position;
				grid_transform.localRotation = Quaternion.identity;
				grid_transform.localScale = Vector3.one;
				
				_obj.layer = _invitefriend_grid.gameObject.layer;
				Destroy(_obj.GetComponent<UIPanel>());
		DestroyImmediate(createObject);

		}
		_invitefriend_grid.Reposition();
		
		
	}

	/// <summary>
	/// Receives every item's button message; its body is empty, so clicks do nothing more.
	/// </summary>
	void SendKey()
	{
	}

}
