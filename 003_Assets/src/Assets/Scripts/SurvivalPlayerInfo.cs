/*
 * Holds one player's state for a survival match: the network player, the chosen character and gear
 * slots, ready and dead flags, the picture, the view ID, and level, experience and game record.
 * The constructor sets every field except _picture to null, zero or false.
 */
using UnityEngine;

public class SurvivalPlayerInfo : ScriptableObject
{
	public PhotonPlayer _player;
	public int _charID;
	public int[] _charInfo = new int[4];
	public bool _ready;
	public bool _dead;
	public string _picture;
	public int _viewID;
	public int _level;
	public int _exp;
	public int _totalGame;
	public int _winGame;
	
	public SurvivalPlayerInfo()
	{
		_player = null;
		_charID = 0;
		_charInfo[0] = 0; // 캐릭터 종류
		_charInfo[1] = 0; // 캐릭터 서브웨폰
		_charInfo[2] = 0; // 캐릭 헬멧
		_charInfo[3] = 0; // 캐릭터 마스크
		_ready = false;
		_dead = false;
		_level = 0;
		_exp = 0;
		_totalGame = 0;
		_winGame = 0;
		_viewID = 0;
	}
}
