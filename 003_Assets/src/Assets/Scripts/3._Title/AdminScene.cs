/*
 * Handles the title screen's agreement and nickname pages. A typed nickname is stored in the user
 * data and sent through NordeRenProtocol. OnRecvUserInfo sends a series of requests for the user's
 * data. OnRecvSlotInfo starts loading the lobby scene through LoadingScene.
 */
using UnityEngine;

public class AdminScene : MonoBehaviour {

	public GameObject _agreePage;
	public GameObject _nickNamePage;
	public GameObject _agreeNext;
	public GameObject _nickNameNext;
	
	public UIInput _textinput;
	
	// Use this for initialization
	void Start () {
		// Only the nickname page is shown at start; the agreement page is not activated here.
		_nickNamePage.SetActive(true);
	}
	
	/*********************************
	 * 특정 UI 프리팹에 내장된 함수
	 * 1. OnActivate (bool bActive)
	 * 	: UI가 활성화 또는 비활성 상황에 대한 메시지를 받는다.
	 */
	
	void OnActivate(bool bActive)
	{
		// The agreement page's Next button follows the active state passed in.
		_agreeNext.SetActive(bActive);
			
	}
	
	void OnEnable()
	{
		TextSet();
	}
	
	////////////////////////////////
	// Page Controll
	///////////////////////////////
	public void OnClickAgreeNext()
	{
		_agreePage.SetActive(false);
		_nickNamePage.SetActive(true);
	}
	public void OnClickNickNameNext()
	{
		// Empty input returns before anything is stored or sent.
		if(_textinput.value == string.Empty) return;
		
		if(_textinput.value != string.Empty)
		{
			UserDataMgr.instance.userInfo.userNickname = _textinput.value;
			_nickNameNext.SetActive(true);
		}
		else 
			_nickNameNext.SetActive(false);
		
		// Sends the stored nickname, with an empty string and 1 as the other two arguments.
		NordeRenProtocol.instance.SendUserInfoChange(UserDataMgr.instance.userInfo.userNickname, string.Empty, 1);		
		
	}
	
	/// <summary>
	/// Join and OnSubmit only store the nickname and show or hide the Next button. Unlike
	/// OnClickNickNameNext, they send nothing.
	/// </summary>
	public void Join()
	{
		if(_textinput.value != string.Empty)
		{
			UserDataMgr.instance.userInfo.userNickname = _textinput.value;
			_nickNameNext.SetActive(true);
			
		}
		else _nickNameNext.SetActive(false);
	}
	
	void OnSubmit(string nickName)
	{
		if(nickName != string.Empty)
		{
			UserDataMgr.instance.userInfo.userNickname = nickName;
			_nickNameNext.SetActive(true);
		}
		else _nickNameNext.SetActive(false);
	}
	
	
	
	///////////////////////////////////////
	// Update Logic Data
	///////////////////////////////////////
	void OnRecvUserInfo()
	{
		NordeRenProtocol.instance.SendUserDataInfo();
		
		NordeRenProtocol.instance.SendUserCharInfo();
		NordeRenProtocol.instance.SendUserItemInfo();
		
		NordeRenProtocol.instance.SendPointShopInfo();

		
		NordeRenProtocol.instance.SendUserMissionInfo();
		NordeRenProtocol.instance.SendUserAchievementInfo();
		NordeRenProtocol.instance.SendUserAchievementRewardInfo();
		
		NordeRenProtocol.instance.SendUserSlotInfo();
		
		NordeRenProtocol.instance.SendUserHeartTimeInfo();		
		NordeRenProtocol.instance.SendUserMissionTimeInfo();
		
		NordeRenProtocol.instance.SendUserMissionTileInfo();
		
		NordeRenProtocol.instance.SendUserDispatchInfo();
	}
	
	void OnRecvUserMoney(){
	}
	void OnRecvUserEnergy(){
	}
	void OnRecvCharacterALL(){
	}
	
	void OnRecvSlotInfo(){
		// nextScene is set before run so the loader knows which scene to open.
		LoadingScene.instance.nextScene = "_lobby";
		LoadingScene.instance.run (false);
	}
	
	void OnRecvItemALL(){
	}
	
	void OnRecvPlayData(){
	}
	
	void OnAchievementInfo(){
	}
	
	
	
	void TextSet(){
	}
}
