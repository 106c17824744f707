/*
 * Runs a click-through lobby tutorial. Each step shows a guide text sprite and drives lobby UI
 * actions. `OnClickNext` advances the step unless input is locked. Steps past 3 restore time
 * scale, destroy the tutorial and clear the first-login flag.
 */
using UnityEngine;
using System.Collections;
using GameInfo.Service;

public class TutorialUI : MonoBehaviour {
	public enum E_TUTORIAL_STEP {
		E_STEP_READYROOM_DESC = 0,
		E_STEP_CHARINFO_DESC = 1,
		E_STEP_EQUIPINFO_DESC = 2,
		E_STEP_GAMEINFO_DESC = 3		
	};

	private static TutorialUI m_Instance = null;
	private int _currentStep;
	public UISprite _sprite;
	
	/// <summary>
	/// While false, `OnClickNext` ignores clicks.
	/// </summary>
	private bool _isTurch = true;
	
	/// <summary>
	/// Returns an existing `TutorialUI` in the scene, or instantiates the prefab at the origin if
	/// none exists.
	/// </summary>
	public static TutorialUI instance {
		get {
			if(m_Instance == null) {
				m_Instance = FindObjectOfType(typeof(TutorialUI)) as TutorialUI;
				if(m_Instance == null) {
					GameObject go = Resources.Load("Prefab/ui/TutorialUI") as GameObject;
					GameObject clone = Instantiate(go) as GameObject;
					clone.transform.position = Vector3.zero;
					clone.transform.rotation = Quaternion.identity;
					m_Instance = clone.GetComponent<TutorialUI>();
				}
			}
			return m_Instance;
		}
	}
	
	// Use this for initialization
	void Start () {
		// `_currentStep` starts at 0, so the ready-room step shows first.
		OnStep();
	}
	/// <summary>
	/// Step 3 has no action in `OnStep`. `RunGameMode` supplies its text and timing.
	/// </summary>
	public void GameMode() {
		_currentStep = 3;
		OnStep();
		StartCoroutine(RunGameMode());
	}
	private IEnumerator RunGameMode() {
		_sprite.spriteName = "guide4_text";
		_isTurch = false;
		// Clicks are blocked for 5 s, after which the game is paused until the next click.
		yield return new WaitForSeconds(5f);
		
		Time.timeScale = 0f;
		_isTurch = true;
	}
	
	private void OnStep() {
		switch((E_TUTORIAL_STEP)_currentStep) {
			case E_TUTORIAL_STEP.E_STEP_READYROOM_DESC:
				_sprite.spriteName = "guide1_text";
				MonoSingleton<LobbySquad>.instance.OnClickChar1();
				break;
			case E_TUTORIAL_STEP.E_STEP_CHARINFO_DESC:
				_sprite.spriteName = "guide2_text";
				MonoSingleton<LobbySquad>.instance.OnClickCharInfo();
				break;
			case E_TUTORIAL_STEP.E_STEP_EQUIPINFO_DESC:
				_sprite.spriteName = "guide3_text";
				MonoSingleton<LobbySquad>.instance.OnClickSQUAD_MODE();
				MonoSingleton<LobbyScene>.instance.OnClickInven();
				break;
			case E_TUTORIAL_STEP.E_STEP_GAMEINFO_DESC:
				break;
			default:
				// Undoes the pause set in `RunGameMode`.
				Time.timeScale = 1f;
				Destroy(gameObject);
				MonoSingleton<NordeRenProtocol>.instance.IsFirstLogin = false;
				break;
		}
	}
	
	private void OnClickNext() {
		if(!_isTurch) {
			return;
		}
		_currentStep++;
		OnStep();
		
		// Reaching step 3 by clicking sets mission 101 and starts loading the next scene.
		if(_currentStep == 3) {
			MonoSingleton<Zombie>.instance.SetMission(101);
			LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
			LoadingScene.instance.nextScene = "game_Test";
			LoadingScene.instance.run(false);
		}
	}
}
