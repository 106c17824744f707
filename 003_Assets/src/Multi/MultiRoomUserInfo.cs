/*
 * Holds one multiplayer room member's state: the Photon player, character, dead flag, view ID,
 * level, experience and game record. New entries start connected, alive and zeroed.
 */
using UnityEngine;

public class MultiRoomUserInfo : ScriptableObject
{
	public PhotonPlayer _player;
	public int _charID;
	public int _charInfo;
	public bool _dead;
	public int _viewID;

	//내가 가지고있는 유저의 정보들
	public int _level;
	public int _exp;
	public int _totalGame;
	public int _winGame;
	public bool _IsConnect;

	public MultiRoomUserInfo ()
	{
		_player = null;
		_charID = 0;
		_charInfo = 0;
		_dead = false;
		_level = 0;
		_exp = 0;
		_totalGame = 0;
		_winGame = 0;
		_viewID = 0;
		_IsConnect = true;
	}
}
