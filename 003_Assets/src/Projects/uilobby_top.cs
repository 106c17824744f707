/*
 * Shows the user's gold, bucks, canned food and energy from UserDataMgr. The labels are filled in
 * Start and again on each re-enable after a disable.
 */
using UnityEngine;

public class UILobby_top : MonoBehaviour {
	
	public UILabel cash;
	public UILabel bucks;
	public UILabel canfood;
	public UILabel energy;
	
	/// <summary>
	/// False until the first disable, so the first OnEnable, which runs before Start, does not fill
	/// the labels twice.
	/// </summary>
	private bool reset;
	// Use this for initialization
	void Start () {	
		OnRecvUserDataInfo();
	}
	
	void OnEnable() {
		if(reset == true) {
			OnRecvUserDataInfo();
			reset = false;
		}
	}
	
	void OnDisable() {
		reset = true;	
	}
	
	private void OnRecvUserDataInfo() {
		cash.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.gold.ToString();
		bucks.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks.ToString();
		canfood.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood.ToString();
		energy.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.energy.ToString();
	}
}
