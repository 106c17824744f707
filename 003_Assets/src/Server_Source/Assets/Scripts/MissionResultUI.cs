/*
 * Drives the in-game HUD for zombie missions and its options panel. Each frame in survival or
 * multiplay mode, Update reads kill and wave data from shared singletons (MainLogic, ZombieWave,
 * Zombie, NPCManager), changes music RPM by the number of living players, keeps NPC spawning
 * topped up, and starts the NextWave coroutine once a wave's kill target is reached. NextWave
 * freezes the wave, raises the level, and then either backs up player HP and changes map or
 * respawns a fresh wave. The _nextWave flag, shared by Update and NextWave, stops the coroutine
 * from starting twice. The public setters fill labels, gauges, digit sprites and progress windows,
 * and the option handlers pause, resume, toggle sound or leave for the lobby.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Many methods use the inspector references without a null check, so any reference a method
/// touches must be assigned in the scene before that method runs.
/// </summary>
public class MissionResultUI : MonoBehaviour
{
	/// <summary>
	/// Selects which icon and text layout RunCountUI writes. MISSIONNAME_UI writes to
	/// _MissionTarget and not to a numbered row.
	/// </summary>
	public enum COUNT_UI_TYPE
	{
		KILL_UI, WAVE_UI, RESCUE_UI, SEARCH_UI, MISSIONNAME_UI
	}

	public UILabel _killCountLabel;
	/// <summary>
	/// NextWave writes the new wave number here after its one-second pause, but only when the label
	/// is assigned.
	/// </summary>
	public UILabel _waveCountLabel;

	GameObject[] _targetPos;
	int _findCount = 0;
	GameObject _padLockObject;
	GameObject _missionNPC;
	float _missionWaitTime;
	float _padFreeTime;
	GameObject _gageObject;
	/// <summary>
	/// Set true when NextWave starts and cleared only at the end of its respawn branch. While it is
	/// true, Update does not restart the coroutine, even though the kill count stays at the maximum
	/// for several frames.
	/// </summary>
	bool _nextWave = false;
	bool _clearMission = false;

	float _condition1;
	float _condition2;
	float _condition3;
	
	/// <summary>
	/// The four digit sprites of the mm:ss timer. SetTimeSprite writes each of them with a "time_N"
	/// sprite name.
	/// </summary>
	public UISprite _minUnit;
	public UISprite _minTens;
	public UISprite _secUnit;
	public UISprite _secTens;
	public UISprite _timeBack;
	public GameObject _timeObject;
	public GameObject _MultiplayUI;
	public GameObject _MissionTarget;
	public GameObject _KillInfo;
	public GameObject _WaveInfo;
	public GameObject _TaskUI;

	private int _killcnt;
	private int _prekillcnt;
	private int _wavecnt;
	private int _prewavecnt;
	private int _rescuecnt;
	private int _prerescuecnt;
	private int _searchcnt;
	private int _presearchcnt;
	private float _RemainTime;
	
	/// <summary>
	/// SetLeaderMark shows only the entry at the given index.
	/// </summary>
	public UISprite[] _LeaderMark;
	public UILabel _LeaderCool;
	public GameObject _PVEBack;
	public UILabel _MyScore;
	public UILabel _NextScore;

	/// <summary>
	/// Holds the last seconds-units digit passed to SetTimeSprite. It starts at -1 so that the
	/// first call always differs from any digit.
	/// </summary>
	private int _preNum = -1;

	private string _missionname = string.Empty;
	private string _premissionname = string.Empty;

	public GameObject _SearchItemInfo;
	public GameObject _missionInfo;
	public GameObject _MMInfo;

	public GameObject _gameOptionUI;
	public GameObject Btn_BGM;
	public GameObject Btn_SFX;
	public GameObject _BtnAttackUI;
	public GameObject _JoystickAttackUI;

	public GameObject FirstGage;
	public GameObject SecondGage;
	public GameObject _MissionProgressInfo;

	/// <summary>
	/// The count rows used by RunCountUI, whose lineNum must be a valid index here (0 to 2 with the
	/// default size). ResetUI hides every row, so every entry must be assigned.
	/// </summary>
	public GameObject[] _uilabelObject = new GameObject[3];

	/// <summary>
	/// Parent slots for the progress windows. SetMissionProgressInfoWindows uses only the first
	/// widgetNum slots, which is at most 2.
	/// </summary>
	public GameObject[] _MissionProgressInfoPos = new GameObject[4];

	/// <summary>
	/// Exchanges two entries in place. Both indices must be in range for the array.
	/// </summary>
	private void swap(GameObject[] arr, int id1, int id2)
	{
		GameObject temp = arr[id1];
		arr[id1] = arr[id2];
		arr[id2] = temp;
	}

	/// <summary>
	/// ResetUI runs first to zero the timer digits and hide the rows and the timer, and ClearCount
	/// then zeros the counters. Both mode branches show the attack button and hide the joystick
	/// attack UI. They differ in the task panel and the multiplay panel.
	/// </summary>
	void Start()
	{
		ResetUI();
		ClearCount();

		if(_gameOptionUI)
		{
			_gameOptionUI.SetActive(false);
		}

		if(MonoSingleton<Zombie>.instance.MODEIsMULTIPLAY())
		{
			_BtnAttackUI.SetActive(true);
			_JoystickAttackUI.SetActive(false);
			SetTaskUI(false);
			_MultiplayUI.SetActive(true);
			// Seeds the kill target for multiplay from the current wave, so the kill limit has a
			// value before the first NextWave call recomputes it.
			MonoSingleton<MainLogic>.instance.maxKillCount = MonoSingleton<ZombieWave>.instance.GetMaxNPCCount();
		}
		else
		{
			_BtnAttackUI.SetActive(true);
			_JoystickAttackUI.SetActive(false);
			SetTaskUI(true);
			_MultiplayUI.SetActive(false);
		}

		// Syncs the ON/OFF labels with the stored GameOption flags before the player touches the
		// toggles.
		confirmBGM();
		confirmEffect();
	}

	public void SetTaskUI(bool show)
	{
		_TaskUI.SetActive(show);
	}

	/// <summary>
	/// Hides the kill gauge when the maximum is zero or negative, which also avoids dividing by
	/// zero. Otherwise it fills the gauge with kills/max and writes the text: 7 kills of 20 gives a
	/// fill of 0.35 and "7/20".
	/// </summary>
	void UpdateKillCount()
	{
		if (null == _KillInfo)
		{
			return;
		}

		int killCount = MonoSingleton<MainLogic>.instance.GetKillCount();
		int maxCount = MonoSingleton<MainLogic>.instance.maxKillCount;

		if(maxCount <= 0)
		{
			_KillInfo.SetActive(false);
		}
		else
		{
			_KillInfo.SetActive(true);

			UISprite gagebar = _KillInfo.transform.FindChild("gagebar").GetComponent<UISprite>();
			gagebar.fillAmount = (float)killCount/(float)maxCount;

			UILabel countlbl = _KillInfo.transform.FindChild("count").GetComponent<UILabel>();
			countlbl.text = killCount.ToString() + "/" + maxCount.ToString();
		}
	}

	/// <summary>
	/// The survival and multiplay blocks share the same music and wave logic. Only survival also
	/// updates the timer and the score, and only multiplay re-activates _MultiplayUI each frame.
	/// The two mode checks are independent, so both blocks run if both return true.
	/// </summary>
	void Update()
	{
		if(MonoSingleton<Zombie>.instance.MODEIsSURVIVAL())
		{
			if(!MonoSingleton<MainLogic>.instance.IsMissionEnd())
			{
				// Music RPM by living players: one player gives 4, two give 2, three or more give
				// 0 (only when a BGM engine is playing), and zero players leave it unchanged.
				if(MonoSingleton<Zombie>.instance.AlivingPlayerNum <= 2)
				{
					if(MonoSingleton<Zombie>.instance.AlivingPlayerNum == 1)
					{
						MonoSingleton<FMOD_Manager>.instance.ChangeRPM(MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine(), 4);
					}
					else if(MonoSingleton<Zombie>.instance.AlivingPlayerNum != 0)
					{
						MonoSingleton<FMOD_Manager>.instance.ChangeRPM(MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine(), 2);
					}
				}
				else
				{
					if(MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine() != null)
					{
						MonoSingleton<FMOD_Manager>.instance.ChangeRPM(MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine(), 0);
					}
				}

				// Wave 진행상황을 표시한다
				if(MonoSingleton<MainLogic>.instance.GetKillCount() >= MonoSingleton<ZombieWave>.instance.GetMaxNPCCount() &&
				   MonoSingleton<ZombieWave>.instance.GetMaxNPCCount() > 0)
				{
					// A wave is complete when the kill count reaches the NPC maximum and that
					// maximum is positive, so a zero maximum never ends a wave. The flag check
					// keeps the coroutine to one instance during its one-second wait.
					if(!_nextWave &&
					   !MonoSingleton<MainLogic>.instance.IsMissionEnd())
					{
						StartCoroutine("NextWave");
					}
				}
				else
				{
					// Requests the remaining count each frame while the wave runs. With a maximum
					// of 20 and 7 kills, this asks for 13.
					MonoSingleton<NPCManager>.instance.StartSpawn(MonoSingleton<ZombieWave>.instance.GetMaxNPCCount()-MonoSingleton<MainLogic>.instance.GetKillCount());
				}
				
				_WaveInfo.SetActive(true);
				SetWaveNumUI(MonoSingleton<ZombieWave>.instance.waveLevel);
				// Remaining time is truncated to whole seconds and then split. For example, 125.8
				// becomes 125, which shows as 2 minutes and 5 seconds.
				int remainTime = (int)MonoSingleton<ZombieWave>.instance.remainTime;
				SetTimeSprite(remainTime/60, remainTime%60);
				SetPVEMyScore(MonoSingleton<Zombie>.instance.lastScore);
			}
			else
			{
				// After the mission ends, the playing BGM is stopped on every frame that this
				// branch runs.
				MonoSingleton<FMOD_Manager>.instance.StopBGM(MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine());
			}
		}

		if(MonoSingleton<Zombie>.instance.MODEIsMULTIPLAY())
		{
			if(!MonoSingleton<MainLogic>.instance.IsMissionEnd())
			{
				// Multiplay repeats the survival music and wave steps but shows no timer or PVE
				// score.
				_MultiplayUI.SetActive(true);

				if(MonoSingleton<Zombie>.instance.AlivingPlayerNum <= 2)
				{
					if(MonoSingleton<Zombie>.instance.AlivingPlayerNum == 1)
					{
						MonoSingleton<FMOD_Manager>.instance.ChangeRPM(MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine(), 4);
					}
					else if(MonoSingleton<Zombie>.instance.AlivingPlayerNum != 0)
					{
						MonoSingleton<FMOD_Manager>.instance.ChangeRPM(MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine(), 2);
					}
				}
				else
				{
					if(MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine() != null)
					{
						MonoSingleton<FMOD_Manager>.instance.ChangeRPM(MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine(), 0);
					}
				}

				// Wave 진행상황을 표시한다
				if(MonoSingleton<MainLogic>.instance.GetKillCount() >= MonoSingleton<ZombieWave>.instance.GetMaxNPCCount() &&
				   MonoSingleton<ZombieWave>.instance.GetMaxNPCCount() > 0)
				{
					if(!_nextWave &&
					   !MonoSingleton<MainLogic>.instance.IsMissionEnd())
					{
						StartCoroutine("NextWave");
					}
				}
				else
				{
					MonoSingleton<NPCManager>.instance.StartSpawn(MonoSingleton<ZombieWave>.instance.GetMaxNPCCount()-MonoSingleton<MainLogic>.instance.GetKillCount());
				}

				_WaveInfo.SetActive(true);
				SetWaveNumUI(MonoSingleton<ZombieWave>.instance.waveLevel);
			}
			else
			{
				MonoSingleton<FMOD_Manager>.instance.StopBGM(MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine());
			}
		}
	}

	/// <summary>
	/// Any index outside the array, such as -1, hides every leader mark.
	/// </summary>
	public void SetLeaderMark(int num)
	{
		for(int i=0;i<_LeaderMark.Length;i++)
		{
			if(i == num)
			{
				_LeaderMark[i].gameObject.SetActive(true);
			}
			else
			{
				_LeaderMark[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The "#,###" format inserts group separators, so 12345 becomes "12,345". Zero formats to an
	/// empty string because the pattern has no required digit.
	/// </summary>
	public void SetPVEMyScore(int score)
	{
		if(_MyScore == null)
			return;

		_MyScore.text = string.Format("{0:#,###}", score);
	}

	public void SetPVENextScore(int score)
	{
		if(_NextScore == null)
			return;

		_NextScore.text = score.ToString();
	}

	/// <summary>
	/// Sets the flag first so Update cannot start a second copy. It then stops the wave timer,
	/// blocks attacks on living players, and pauses and clears the live NPCs before waiting.
	/// WaitForSeconds uses scaled time, so the wait does not advance while GamePause has set
	/// timeScale to 0.
	/// </summary>
	IEnumerator NextWave()
	{
		_nextWave = true;
		MonoSingleton<ZombieWave>.instance.StopTimeCheck();
		MonoSingleton<MainLogic>.instance.DontAttackAlivePC(true);
		MonoSingleton<NPCManager>.instance.PauseAliveNPC();
		MonoSingleton<NPCManager>.instance.ClearAliveNPC();

		yield return new WaitForSeconds(1.0f);

		if(_waveCountLabel)
		{
			// Shows the level plus one because the increment happens on the next line, so the
			// label matches the new level.
			_waveCountLabel.text = (MonoSingleton<ZombieWave>.instance.waveLevel + 1).ToString();
		}
		
		MonoSingleton<ZombieWave>.instance.waveLevel += 1;
		Zombie.Log ("Nextwave ------ " + MonoSingleton<ZombieWave>.instance.waveLevel);
		// Recomputed after the increment so the kill target belongs to the new level.
		MonoSingleton<MainLogic>.instance.maxKillCount = MonoSingleton<ZombieWave>.instance.GetMaxNPCCount();

		bool bNextMap = false;

		// A map change happens only in survival, and only when the new level is 11, 21, 31 and so
		// on. For example, going from 10 to 11 gives 11 % 10 == 1, while level 1 is excluded.
		if( MonoSingleton<Zombie>.instance.MODEIsSURVIVAL() &&
		   (MonoSingleton<ZombieWave>.instance.waveLevel != 1) &&
		   (((MonoSingleton<ZombieWave>.instance.waveLevel) % 10) == 1) )
		{
			bNextMap = true;
		}

		// map change
		if(bNextMap)
		{
			Zombie.Log ("Nextwave Map Loading : " + MonoSingleton<ZombieWave>.instance.waveLevel);

			GameObject[] players = MonoSingleton<MainLogic>.instance.GetPlayers();

			// Backs up four player slots into pcCurHP, which must hold at least four entries. An
			// empty or dead slot stores 0. A living player whose energy truncates to 0 or less,
			// such as 0.4, stores 1, so a living player is never saved as dead.
			for(int i=0;i<4;i++)
			{
				// 플레이어 정보 백업
				if( players.Length <= i || null == players[i] )
				{
					MonoSingleton<ZombieWave>.instance.pcCurHP[i] = 0;
				}
				else
				{
					PlayerController playerController = players[i].GetComponent<PlayerController>();
					
					// Dead?
					if(null == playerController || playerController.IsDead() == true )	
					{
						MonoSingleton<ZombieWave>.instance.pcCurHP[i] = 0;
					}
					else
					{
						MonoSingleton<ZombieWave>.instance.pcCurHP[i] = (int)playerController.GetEnergy();

						if(0 >= MonoSingleton<ZombieWave>.instance.pcCurHP[i])
							MonoSingleton<ZombieWave>.instance.pcCurHP[i] = 1;
					}
				}
			}

			// In this branch _nextWave stays true and DontAttackAlivePC(false) is not called.
			MonoSingleton<ZombieWave>.instance.nextMap();
		}
		else
		{
			// Creates the new wave's NPCs, reports the wave number and resets the kill count, so
			// Update's completion check is false again. It then spawns the full count and restarts
			// the timer in survival only. Attacks are re-enabled and the flag is cleared last, so
			// the next completion can only be detected after the reset.
			MonoSingleton<NPCManager>.instance.CreateNPC();
			
			MonoSingleton<MainLogic>.instance.GameWaveNumber();
			MonoSingleton<MainLogic>.instance.ResetKillCount();
			MonoSingleton<NPCManager>.instance.StartSpawn(MonoSingleton<ZombieWave>.instance.GetMaxNPCCount());
			
			if(MonoSingleton<Zombie>.instance.MODEIsSURVIVAL())
			{
				MonoSingleton<ZombieWave>.instance.StartTimeCheck();
			}

			MonoSingleton<MainLogic>.instance.DontAttackAlivePC(false);

			_nextWave = false;
		}
	}

	/// <summary>
	/// Splits each value into a tens digit and a units digit: 2:05 gives 0, 2, 0 and 5. Values of
	/// 100 or more produce a tens digit above 9, which GetNumberSprite turns into an empty sprite
	/// name.
	/// </summary>
	public void SetTimeSprite(int minute, int second)
	{
		_timeObject.SetActive(true);

		int mT = minute / 10;
		int mU = minute % 10;

		int sT = second / 10;
		int sU = second % 10;

		// Records the latest seconds-units digit. This method is the only place that reads it.
		if(_preNum != sU)
		{
			_preNum = sU;
		}

		_secUnit.gameObject.SetActive(true);
		_secUnit.spriteName = GetNumberSprite(sU);
		_minTens.spriteName = GetNumberSprite(mT);
		_minUnit.spriteName = GetNumberSprite(mU);
		_secTens.spriteName = GetNumberSprite(sT);
		// Resets the seconds-units colour to white each time the timer is written.
		SetTimeUIColor(Color.white);
	}

	//모두 Init안시켜준 상태이므로 반드시 Time프리팹 있는채로 돌려야됨
	IEnumerator ShowLastTime(UISprite ori, int secU)
	{
		// Spawns a red copy of digit secU at the local origin of the object named "Time", keeps it
		// for one second and then destroys it. If the prefab cannot be loaded, the coroutine ends
		// with no effect.
		GameObject temp_Sprite = Resources.Load("Prefab/ui/TimeEffectUI") as GameObject;
		
		if(temp_Sprite != null)
		{
			GameObject temp_parent = GameObject.Find("Time");
			GameObject Num_Sprite = Instantiate(temp_Sprite, ori.transform.position, ori.transform.rotation) as GameObject;
			Num_Sprite.transform.parent = temp_parent.transform; 
			Num_Sprite.transform.localPosition = Vector3.zero;
			Vector3 temp_scale = Vector3.zero;
			
			Num_Sprite.GetComponent<UISprite>().spriteName = GetNumberSprite(secU);
			Num_Sprite.GetComponent<UISprite>().color = Color.red;
			Num_Sprite.GetComponent<UISprite>().MakePixelPerfect();
			yield return new WaitForSeconds(1.0f);
			Destroy(Num_Sprite);
		}
		yield return null;
	}

	/// <summary>
	/// Changes the colour only while the seconds-units sprite is active.
	/// </summary>
	void SetTimeUIColor(Color color)
	{
		if(_secUnit.gameObject.activeSelf)
		{
			_secUnit.color = color;
		}
	}

	/// <summary>
	/// Maps 0 to 9 onto "time_0" through "time_9". Any other value returns an empty string.
	/// </summary>
	string GetNumberSprite (int num)
	{
		string sprite_name = string.Empty;
		
		switch(num)
		{
		case 0:
			sprite_name = "time_0";
			break;
		case 1:
			sprite_name = "time_1";
			break;
		case 2:
			sprite_name = "time_2";
			break;
		case 3:
			sprite_name = "time_3";
			break;
		case 4:
			sprite_name = "time_4";
			break;
		case 5:
			sprite_name = "time_5";
			break;
		case 6:
			sprite_name = "time_6";
			break;
		case 7:
			sprite_name = "time_7";
			break;
		case 8:
			sprite_name = "time_8";
			break;
		case 9:
			sprite_name = "time_9";
			break;
		}
		return sprite_name;
	}

	void SetTimeZero()
	{
		_minUnit.GetComponent<UISprite>().spriteName = "time_0";
		_minTens.GetComponent<UISprite>().spriteName = "time_0";
		_secUnit.GetComponent<UISprite>().spriteName = "time_0";
		_secTens.GetComponent<UISprite>().spriteName = "time_0";
	}

	/// <summary>
	/// Zeros the timer digits and hides every count row and the timer. It also resets _findCount.
	/// </summary>
	public void ResetUI()
	{
		SetTimeZero();
		for(int i=0;i<_uilabelObject.Length;i++)
		{
			_uilabelObject[i].SetActive(false);
		}
		_timeObject.SetActive(false);
		_findCount = 0;
	}

	/// <summary>
	/// Zeros each counter together with its "pre" partner and empties both mission name strings.
	/// </summary>
	public void ClearCount()
	{
		_killcnt = 0;
		_prekillcnt = 0;
		_wavecnt = 0;
		_prewavecnt = 0;
		_rescuecnt = 0;
		_prerescuecnt = 0;
		_searchcnt = 0;
		_presearchcnt = 0;
		_missionname = string.Empty;
		_premissionname = string.Empty;
	}

	/// <summary>
	/// Each row needs children named "sprite" and "text". Kill and search rows show
	/// changeNum/maxNum (KILL with 3 and 10 gives "3/10"). Rescue always uses "/1", and wave shows
	/// only changeNum. The mission name case ignores lineNum and both numbers.
	/// </summary>
	public void RunCountUI(int lineNum, COUNT_UI_TYPE UItype, int changeNum, int maxNum, string missionname)
	{
		switch(UItype)
		{
		case COUNT_UI_TYPE.KILL_UI:
			_uilabelObject[lineNum].SetActive(true);
			_uilabelObject[lineNum].transform.FindChild("sprite").gameObject.GetComponent<UISprite>().spriteName = "info_kill";
			_uilabelObject[lineNum].transform.FindChild("text").gameObject.GetComponent<UILabel>().text = changeNum.ToString() + "/" + maxNum.ToString();
			break;
		case COUNT_UI_TYPE.RESCUE_UI:
			_uilabelObject[lineNum].SetActive(true);
			_uilabelObject[lineNum].transform.FindChild("sprite").gameObject.GetComponent<UISprite>().spriteName = "info_rescue";
			_uilabelObject[lineNum].transform.FindChild("text").gameObject.GetComponent<UILabel>().text = changeNum.ToString() + "/1";
			break;
		case COUNT_UI_TYPE.SEARCH_UI:
			_uilabelObject[lineNum].SetActive(true);
			_uilabelObject[lineNum].transform.FindChild("sprite").gameObject.GetComponent<UISprite>().spriteName = "info_search";
			_uilabelObject[lineNum].transform.FindChild("text").gameObject.GetComponent<UILabel>().text = changeNum.ToString() + "/" + maxNum.ToString();
			break;
		case COUNT_UI_TYPE.WAVE_UI:
			_uilabelObject[lineNum].SetActive(true);
			_uilabelObject[lineNum].transform.FindChild("sprite").gameObject.GetComponent<UISprite>().spriteName = "info_wave";
			_uilabelObject[lineNum].transform.FindChild("text").gameObject.GetComponent<UILabel>().text = changeNum.ToString();
			break;
		case COUNT_UI_TYPE.MISSIONNAME_UI:
			_MissionTarget.SetActive(true);
			_MissionTarget.transform.FindChild("word").GetComponent<UILabel>().text = missionname.ToString();
			break;
		}
	}

	/// <summary>
	/// Maps 0 to 9 onto "wave_0" through "wave_9". Any other value returns an empty string.
	/// </summary>
	string GetWaveNumberSprite (int num)
	{
		string sprite_name = string.Empty;
		
		switch(num)
		{
		case 0:
			sprite_name = "wave_0";
			break;
		case 1:
			sprite_name = "wave_1";
			break;
		case 2:
			sprite_name = "wave_2";
			break;
		case 3:
			sprite_name = "wave_3";
			break;
		case 4:
			sprite_name = "wave_4";
			break;
		case 5:
			sprite_name = "wave_5";
			break;
		case 6:
			sprite_name = "wave_6";
			break;
		case 7:
			sprite_name = "wave_7";
			break;
		case 8:
			sprite_name = "wave_8";
			break;
		case 9:
			sprite_name = "wave_9";
			break;
		}
		return sprite_name;
	}

	/// <summary>
	/// Returns the place value of the leading digit: 1 when hundred and ten are both zero, 10 when
	/// only hundred is zero, and 100 otherwise. unit does not affect the result.
	/// </summary>
	int GetCipher(int hundred, int ten, int unit)
	{
		int cipher;
		if(hundred == 0)
		{
			if(ten == 0)
			{
				cipher = 1;
			}
			else
			{
				cipher = 10;
			}
		}
		else
		{
			cipher = 100;
		}
		return cipher;
	}

	void SetWaveNumUI_Temp(int num)
	{
		_WaveInfo.transform.FindChild("Label").GetComponent<UILabel>().text = num.ToString();
	}

	/// <summary>
	/// The number of digits shown follows the leading digit. 7 shows only num1 as wave_7, 42 shows
	/// num1 as 4 and num2 as 2, and 135 fills all three. At 1000 or more the hundreds value exceeds
	/// 9 and maps to an empty sprite name.
	/// </summary>
	void SetWaveNumUI(int num)
	{
		int firstNum = 0;
		int secondNum = 0;
		int thirdNum = 0;

		firstNum = num/100;
		// Below 100, num/10 is already a single digit. From 100 upward it needs % 10, so 135 gives
		// 3 and not 13.
		secondNum = firstNum==0 ? num/10 : (num/10)%10;
		thirdNum = num%10;

		// All three digits are enabled first, and the switch then hides the ones this number does
		// not use.
		_WaveInfo.transform.FindChild("num1").gameObject.SetActive(true);
		_WaveInfo.transform.FindChild("num2").gameObject.SetActive(true);
		_WaveInfo.transform.FindChild("num3").gameObject.SetActive(true);

		int Ciperher = GetCipher(firstNum, secondNum, thirdNum);
		
		switch(Ciperher)
		{
		case 1:
			_WaveInfo.transform.FindChild("num1").GetComponent<UISprite>().spriteName = GetWaveNumberSprite(thirdNum);
			_WaveInfo.transform.FindChild("num2").gameObject.SetActive(false);
			_WaveInfo.transform.FindChild("num3").gameObject.SetActive(false);
			break;
		case 10:
			_WaveInfo.transform.FindChild("num1").GetComponent<UISprite>().spriteName = GetWaveNumberSprite(secondNum);
			_WaveInfo.transform.FindChild("num2").GetComponent<UISprite>().spriteName = GetWaveNumberSprite(thirdNum);
			_WaveInfo.transform.FindChild("num3").gameObject.SetActive(false);
			break;
		case 100:
			_WaveInfo.transform.FindChild("num1").GetComponent<UISprite>().spriteName = GetWaveNumberSprite(firstNum);
			_WaveInfo.transform.FindChild("num2").GetComponent<UISprite>().spriteName = GetWaveNumberSprite(secondNum);
			_WaveInfo.transform.FindChild("num3").GetComponent<UISprite>().spriteName = GetWaveNumberSprite(thirdNum);
			break;
		}
	}

	public void SetKillUIText(string title)
	{
		if(_KillInfo == null)
			return;
		
		// Also activates the kill gauge, so setting a title makes the gauge visible.
		_KillInfo.SetActive(true);
		_KillInfo.transform.FindChild("lbl_kill_text").GetComponent<UILabel>().text = title;
	}

	public void SetSearchUIText(string title)
	{
		if(_SearchItemInfo == null)
			return;

		_SearchItemInfo.transform.FindChild("lbl_search_text").GetComponent<UILabel>().text = title;
	}

	/// <summary>
	/// An empty string hides the label. info must not be null, since its Length is read.
	/// </summary>
	public void SetMisstionInfoText(string info)
	{
		if(_missionInfo == null)
			return;

		if(info.Length == 0)
		{
			_missionInfo.SetActive(false);
		}
		else
		{
			_missionInfo.SetActive(true);
			_missionInfo.GetComponent<UILabel>().text = info;
		}
	}

	/// <summary>
	/// Shows the map ID, mission type ID and mission goal text only in random-mission mode.
	/// _CurMissionTypeID is used as the key into the MissionTypeTable data.
	/// </summary>
	public void SetMapMissionInfo()
	{
		if( MonoSingleton<Zombie>.instance.GetPlayMode() != E_PLAY_MODE.E_PLAY_RANDOMMISSION)
		{
			_MMInfo.SetActive(false);
			return;
		}

		if(_MMInfo == null)
		{
			return;
		}
		_MMInfo.SetActive(true);

		GameObject MapID = _MMInfo.transform.FindChild("MapID").gameObject;
		GameObject MissionTypeID = _MMInfo.transform.FindChild("MissionTypeID").gameObject;
		GameObject MissionGoal = _MMInfo.transform.FindChild("MissionGoal").gameObject;

		MapID.GetComponent<UILabel>().text = string.Format("{0} : {1}", "MapID", MonoSingleton<Zombie>.instance._CurMissionMapID.ToString());
		MissionTypeID.GetComponent<UILabel>().text = string.Format("{0} : {1}", "MissionType", MonoSingleton<Zombie>.instance._CurMissionTypeID.ToString());
		MissionGoal.GetComponent<UILabel>().text = string.Format("{0} : {1}", "MissionGoal", CSVLoader<MissionTypeTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionTypeID].TypeText);
	}

	/// <summary>
	/// Works like the kill gauge: a maximum of zero or less hides the gauge, and otherwise it fills
	/// the gauge with count/max and writes "count/max".
	/// </summary>
	public void SetSearchUICount(int nCount, int nMax)
	{
		if(nMax <= 0)
		{
			_SearchItemInfo.SetActive(false);
		}
		else
		{
			_SearchItemInfo.SetActive(true);

			UISprite gagebar = _SearchItemInfo.transform.FindChild("gagebar").GetComponent<UISprite>();
			gagebar.fillAmount = (float)nCount/(float)nMax;

			UILabel countlbl = _SearchItemInfo.transform.FindChild("count").GetComponent<UILabel>();
			countlbl.text = nCount.ToString() + "/" + nMax.ToString();
		}
	}

	public void SetFirstGageUI(string info)
	{
		if(FirstGage == null)
			return;

		// This is the only place that activates FirstGage. SetFirstUICount hides it but never
		// shows it again.
		FirstGage.SetActive(true);
		FirstGage.transform.FindChild("desc").GetComponent<UILabel>().text = info;
	}
	
	public void SetSecondGageUI(string info)
	{
		if(SecondGage == null)
			return;

		SecondGage.SetActive(true);
		SecondGage.transform.FindChild("desc").GetComponent<UILabel>().text = info;
	}

	/// <summary>
	/// A positive maximum updates the fill and the text but does not re-activate the gauge. After a
	/// hide, SetFirstGageUI must be called to show it again.
	/// </summary>
	public void SetFirstUICount(int nCount, int nMax)
	{
		if(nMax <= 0)
		{
			FirstGage.SetActive(false);
		}
		else
		{
			UISprite gagebar = FirstGage.transform.FindChild("gagebar").GetComponent<UISprite>();
			gagebar.fillAmount = (float)nCount/(float)nMax;

			UILabel countlbl = FirstGage.transform.FindChild("count").GetComponent<UILabel>();
			countlbl.text = nCount.ToString() + "/" + nMax.ToString();
		}
	}
	
	/// <summary>
	/// Mirrors SetFirstUICount for SecondGage, so SetSecondGageUI is what makes it visible again.
	/// </summary>
	public void SetSecondUICount(int nCount, int nMax)
	{
		if(nMax <= 0)
		{
			SecondGage.SetActive(false);
		}
		else
		{
			UISprite gagebar = SecondGage.transform.FindChild("gagebar").GetComponent<UISprite>();
			gagebar.fillAmount = (float)nCount/(float)nMax;
			
			UILabel countlbl = SecondGage.transform.FindChild("count").GetComponent<UILabel>();
			countlbl.text = nCount.ToString() + "/" + nMax.ToString();
		}
	}

	public void ChangeSecondMissionUI()
	{

	}

	/// <summary>
	/// The mission type sets the number of windows (0 to 2), their icon names, and whether the
	/// first window is large. Each window is filled with text looked up through the adventure
	/// object's Mission_TypeNN component.
	/// </summary>
	public void SetMissionProgressInfoWindows()
	{
		// 아이콘 수, 아이콘 스프라이트 명 , 큰 아이콘 일때
		int widgetNum = 0;
		bool isLarge = false;
		string[] SpriteName = new string[4];
		string largeMissionMonsterID = string.Empty;


		string iconName01 = "01_assault";
		string iconName02 = "02_specialassault";
		string iconName03 = "03_recovery";
		string iconName04 = "04_survival";
		string iconName05 = "05_escape";

		switch (MonoSingleton<Zombie>.instance._CurMissionType)
		{
		case Zombie.RANDOMMISSION_TYPE.NONE:
			return;
		case Zombie.RANDOMMISSION_TYPE.ASSAULT:
			widgetNum = 1;
			SpriteName[0] = iconName01;
			break;
		case Zombie.RANDOMMISSION_TYPE.ASSAULT_TIMER:
			widgetNum = 1;
			SpriteName[0] = iconName01;
			break;
		case Zombie.RANDOMMISSION_TYPE.DEFENSE:
			widgetNum = 1;
			break;
		case Zombie.RANDOMMISSION_TYPE.ESCAPE:
			widgetNum = 1;
			SpriteName[0] = iconName05;
			break;
		case Zombie.RANDOMMISSION_TYPE.SPECIALASSAULT:
			widgetNum = 1;
			isLarge = true;
			SpriteName[0] = iconName02;
			largeMissionMonsterID = string.Empty;
			break;
		case Zombie.RANDOMMISSION_TYPE.SURVIVAL:
			// 생존 미션에서는 표시하지 않는다
			widgetNum = 0;
			SpriteName[0] = iconName04;
			break;
		case Zombie.RANDOMMISSION_TYPE.WITHDRAW:
			widgetNum = 1;
			SpriteName[0] = iconName03;
			break;
		case Zombie.RANDOMMISSION_TYPE.WITHDRAW_ESCAPE:
			widgetNum = 2;
			SpriteName[0] = iconName03;
			SpriteName[1] = iconName05;
			break;
		case Zombie.RANDOMMISSION_TYPE.WITHDRAW_SPECIALASSAULT:
			widgetNum = 2;
			isLarge = true;
			SpriteName[0] = iconName02;
			SpriteName[1] = iconName03;
			largeMissionMonsterID = string.Empty;
			break;
		case Zombie.RANDOMMISSION_TYPE.WITHDRAW_SPECIALASSAULT_TIMER:
			widgetNum = 2;
			isLarge = true;
			SpriteName[0] = iconName02;
			SpriteName[1] = iconName03;
			largeMissionMonsterID = string.Empty;
			break;
		case Zombie.RANDOMMISSION_TYPE.WITHDRAW_SURVIVAL:
			widgetNum = 1;
			SpriteName[0] = iconName03;
			break;
		}

		// Each pass instantiates the prefab under slot i with unit scale at the slot's origin.
		// Instantiation happens before the adventure check, so a missing adventure returns with
		// the first window created but not filled.
		for(int i=0; i<widgetNum; i++)
		{
			var obj = Resources.Load("Prefab/ui/NewUI/Game/ProgressInfoWindow") as GameObject;
			var instance = Instantiate(obj) as GameObject;
			instance.transform.parent = _MissionProgressInfoPos[i].transform;
			instance.transform.localScale = Vector3.one;
			instance.transform.localPosition = Vector3.zero;

			if(MonoSingleton<MainLogic>.instance.adventure == null)
			{
				return;
			}

			string MonsterID = string.Empty;
			string searchDescription = string.Empty;
			string killDescription = string.Empty;

			// Only mission type IDs 1 to 8 are handled. Any other ID leaves both descriptions and
			// MonsterID empty.
			switch(MonoSingleton<MainLogic>.instance.adventure.GetComponent<Mission_Base>().missionTypeID)
			{
			case 1:
			{
				Mission_Type01 missionType01 = MonoSingleton<MainLogic>.instance.adventure.GetComponent<Mission_Type01>();

				// A string ID of 0 means no text. Any other ID is used as a key into
				// GameTextTable.
				if(missionType01.searchTitleStrID != 0)
					searchDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType01.searchTitleStrID].desc;

				if(missionType01.killTitleStrID != 0)
					killDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType01.killTitleStrID].desc;
			}
				break;
			case 2:
			{
				Mission_Type02 missionType02 = MonoSingleton<MainLogic>.instance.adventure.GetComponent<Mission_Type02>();

				if(missionType02.searchTitleStrID != 0)
					searchDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType02.searchTitleStrID].desc;

				if(missionType02.killTitleStrID != 0)
					killDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType02.killTitleStrID].desc;
			}
				break;
			case 3:
			{
				Mission_Type03 missionType03 = MonoSingleton<MainLogic>.instance.adventure.GetComponent<Mission_Type03>();

				if(missionType03.searchTitleStrID != 0)
					searchDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType03.searchTitleStrID].desc;

				if(missionType03.killTitleStrID != 0)
					killDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType03.killTitleStrID].desc;
			}
				break;
			case 4:
			{
				Mission_Type04 missionType04 = MonoSingleton<MainLogic>.instance.adventure.GetComponent<Mission_Type04>();

				if(missionType04.searchTitleStrID != 0)
					searchDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType04.searchTitleStrID].desc;

				if(missionType04.killTitleStrID != 0)
					killDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType04.killTitleStrID].desc;
				
				if(missionType04.clearKillObjName != null)
				{
					// Only the first entry is used as the monster sprite name, so a non-null array
					// must have at least one entry.
					MonsterID = missionType04.clearKillObjName[0];
				}
			}
				break;
			case 5:
			{
				Mission_Type05 missionType05 = MonoSingleton<MainLogic>.instance.adventure.GetComponent<Mission_Type05>();

				if(missionType05.searchTitleStrID != 0)
					searchDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType05.searchTitleStrID].desc;

				if(missionType05.killTitleStrID != 0)
					killDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType05.killTitleStrID].desc;

				if(missionType05.clearKillObjName != null)
				{
					MonsterID = missionType05.clearKillObjName[0];
				}
			}
				break;
			case 6:
			{
				Mission_Type06 missionType06 = MonoSingleton<MainLogic>.instance.adventure.GetComponent<Mission_Type06>();

				if(missionType06.searchTitleStrID != 0)
					searchDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType06.searchTitleStrID].desc;

				if(missionType06.killTitleStrID != 0)
					killDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType06.killTitleStrID].desc;
			}
				break;
			case 7:
			{
				Mission_Type07 missionType07 = MonoSingleton<MainLogic>.instance.adventure.GetComponent<Mission_Type07>();

				if(missionType07.searchTitleStrID != 0)
					searchDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType07.searchTitleStrID].desc;

				if(missionType07.killTitleStrID != 0)
					killDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType07.killTitleStrID].desc;

				if(missionType07.clearKillObjName != null)
				{
					MonsterID = missionType07.clearKillObjName[0];
				}
			}
				break;
			case 8:
			{
				Mission_Type08 missionType08 = MonoSingleton<MainLogic>.instance.adventure.GetComponent<Mission_Type08>();

				if(missionType08.searchTitleStrID != 0)
					searchDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType08.searchTitleStrID].desc;

				if(missionType08.killTitleStrID != 0)
					killDescription = CSVLoader<GameTextTable>.instance.GetData()[missionType08.killTitleStrID].desc;
			}
				break;
			}

			// Only slot 0 can be large. For example, WITHDRAW_SPECIALASSAULT makes slot 0 a large
			// "02_specialassault" window with the kill text and monster sprite, and slot 1 a small
			// "03_recovery" window with the search text.
			if(isLarge && i == 0)
			{
				ProgressInfoWindow winInstance = instance.GetComponent<ProgressInfoWindow>();
				winInstance.ShowWindow(ProgressInfoWindow.MISSION_INFO_TYPE.LARGE);
				winInstance._L_MissionIcon.spriteName = SpriteName[i];
				winInstance._L_TitleName.text = killDescription;
				winInstance._L_ZombieInfoSprite.spriteName = MonsterID;
			}
			else
			{
				ProgressInfoWindow winInstance = instance.GetComponent<ProgressInfoWindow>();
				winInstance.ShowWindow(ProgressInfoWindow.MISSION_INFO_TYPE.SMALL);
				winInstance._S_Missionicon.spriteName = SpriteName[i];
				winInstance._S_TitleName.text = searchDescription;
			}

			// Registers the window in the mission's UIObject list.
			MonoSingleton<MainLogic>.instance.adventure.GetComponent<Mission_Base>().UIObject.Add(instance);
		}
	}

	/// <summary>
	/// FMOD_Manager flips the setting first, and the label is then re-read from GameOption.
	/// </summary>
	public void OnBGM()
	{
		MonoSingleton<FMOD_Manager>.instance.OnBGMSound();
		confirmBGM();
	}

	/// <summary>
	/// The label reflects GameOption.bBGMSound and not any value stored in this class.
	/// </summary>
	private void confirmBGM()
	{
		if(MonoSingleton<GameOption>.instance.bBGMSound)
		{
			Btn_BGM.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "ON";
		}
		else
		{
			Btn_BGM.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "OFF";
		}
	}

	/// <summary>
	/// SoundMGR flips the effect setting first, and the SFX label is then re-read from GameOption.
	/// </summary>
	public void OnEffect()
	{
		MonoSingleton<SoundMGR>.instance.OnEffectSound();
		confirmEffect();
	}

	private void confirmEffect()
	{
		if(MonoSingleton<GameOption>.instance.bEffectSound)
		{
			Btn_SFX.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "ON";
		}
		else
		{
			Btn_SFX.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "OFF";
		}
	}

	/// <summary>
	/// Only single play freezes time with timeScale 0. Multiplay keeps running while the options
	/// panel is open.
	/// </summary>
	public void GamePause()
	{
		if(!MonoSingleton<Zombie>.instance.MODEIsMULTIPLAY())
		{
			Time.timeScale = 0f;
		}

		if(_gameOptionUI)
		{
			_gameOptionUI.SetActive(true);
		}
	}

	public void GameContinue()
	{
		// Resumes at a time scale of 1.3 in every mode, including multiplay, where GamePause did
		// not change it.
		Time.timeScale = 1.3f;

		if(_gameOptionUI)
		{
			_gameOptionUI.SetActive(false);
		}
	}

	/// <summary>
	/// Clears _BackLobby and then has LoadingScene load "_lobby" with the flag false.
	/// </summary>
	public void GameExit_Disconnect()
	{
		MonoSingleton<Zombie>.instance._BackLobby = false;
		LoadingScene.instance.nextScene = "_lobby";
		LoadingScene.instance.run(false);
	}
}
