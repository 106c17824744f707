using UnityEngine;

// 로비 화면 모드 (스쿼드 / PVE / PVP / 시나리오): 모드마다 패널 하나, 고른 모드는 Zombie.userGameMode
public class LobbyScene : MonoSingleton<LobbyScene>
{
	public enum E_LOBBY_MODE
	{
		E_LOBBY_SQUAD,
		E_LOBBY_PVE,
		E_LOBBY_PVP,
		E_LOBBY_SCENARIO,
		E_LOBBY_MODE_COUNT
	}

	public GameObject[] _modeObject = new GameObject[(int)E_LOBBY_MODE.E_LOBBY_MODE_COUNT];

	void Start()
	{
		OnModeChange(E_LOBBY_MODE.E_LOBBY_SQUAD);
	}

	public void OnModeChange(E_LOBBY_MODE mode)
	{
		MonoSingleton<Zombie>.instance.userGameMode = mode;
		for (int i = 0; i < _modeObject.Length; i++)
		{
			_modeObject[i].SetActive(i == (int)mode);
		}
	}

	// 스쿼드 화면의 장비 (인벤토리)
	public void OnClickInven()
	{
		OnModeChange(E_LOBBY_MODE.E_LOBBY_SQUAD);
		MonoSingleton<LobbySquad>.instance.curMode = LobbySquad.E_SQUAD_MODE.E_SQUAD_EQUIP;
	}
}
