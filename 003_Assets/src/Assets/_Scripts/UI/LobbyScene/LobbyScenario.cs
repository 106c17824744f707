/*
 * Serves the scenario lobby: OnEnable points the back button at this object so it returns to squad
 * mode, and each OnClickTestN stores a fixed mission in the Zombie singleton and starts
 * LoadingScene. The test handlers share one body and differ only in the mission number, always one
 * less than the number in the method name, from Test2 with mission 1 to Test11 with mission 10.
 */
using UnityEngine;



public class LobbyScenario : MonoBehaviour
{
	// Back
	public GameObject   _backBtn;

	/// <summary>
	/// Reached through the back button's UIButtonMessage by name, so renaming it means changing the
	/// string in OnEnable too.
	/// </summary>
	void OnClickSQUAD()
	{
		MonoSingleton<LobbyScene>.instance.OnModeChange(LobbyScene.E_LOBBY_MODE.E_LOBBY_SQUAD);
	}


	/// <summary>
	/// The mission is stored first because the next line reads it back through GetMission.
	/// </summary>
	void OnClickTest2()
	{
		MonoSingleton<Zombie>.instance.SetMission(1);
        // Both dictionaries are indexed here, so the mission must exist in MissionTable and its
        // mapID in MapTable. The next line then sets nextScene to "game_Test", which is the value
        // in place when run is called.
        LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
        LoadingScene.instance.nextScene = "game_Test";
        // Called last so it sees the final nextScene value.
        LoadingScene.instance.run(false);
	}

	void OnClickTest3()
	{
		MonoSingleton<Zombie>.instance.SetMission(2);
        LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
        LoadingScene.instance.nextScene = "game_Test";
        LoadingScene.instance.run(false);
	}

	void OnClickTest4()
	{
		MonoSingleton<Zombie>.instance.SetMission(3);
        LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
        LoadingScene.instance.nextScene = "game_Test";
        LoadingScene.instance.run(false);
	}

	void OnClickTest5()
	{
		MonoSingleton<Zombie>.instance.SetMission(4);
        LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
        LoadingScene.instance.nextScene = "game_Test";
        LoadingScene.instance.run(false);
	}

	void OnClickTest6()
	{
		MonoSingleton<Zombie>.instance.SetMission(5);
        LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
        LoadingScene.instance.nextScene = "game_Test";
        LoadingScene.instance.run(false);
	}

	void OnClickTest7()
	{
		MonoSingleton<Zombie>.instance.SetMission(6);
        LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
        LoadingScene.instance.nextScene = "game_Test";
        LoadingScene.instance.run(false);
	}

	void OnClickTest8()
	{
		MonoSingleton<Zombie>.instance.SetMission(7);
        LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
        LoadingScene.instance.nextScene = "game_Test";
        LoadingScene.instance.run(false);
	}

	void OnClickTest9()
	{
		MonoSingleton<Zombie>.instance.SetMission(8);
        LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
        LoadingScene.instance.nextScene = "game_Test";
        LoadingScene.instance.run(false);
	}

	void OnClickTest10()
	{
		MonoSingleton<Zombie>.instance.SetMission(9);
        LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
        LoadingScene.instance.nextScene = "game_Test";
        LoadingScene.instance.run(false);
	}

	void OnClickTest11()
	{
		// Same path as the other test buttons, so mission 10 also has to be present in both
		// tables.
		MonoSingleton<Zombie>.instance.SetMission(10);
        LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
        LoadingScene.instance.nextScene = "game_Test";
        LoadingScene.instance.run(false);
	}

	/// <summary>
	/// The back button's UIButtonMessage is rewritten on every enable, so a click sends
	/// OnClickSQUAD to this object whatever target it held before.
	/// </summary>
	void OnEnable()
	{
		_backBtn.SetActive(true);
		_backBtn.GetComponent<UIButtonMessage>().functionName = "OnClickSQUAD";
		_backBtn.GetComponent<UIButtonMessage>().target = gameObject;
	}
}
