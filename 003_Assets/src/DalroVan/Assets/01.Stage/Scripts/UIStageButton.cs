/*
 * Sets the look and clickability of one stage button from the mission id in its ButtonCommand.
 * Reset, which runs on every enable, unlocks the stage once the previous mission in MissionTable
 * is cleared. It then picks open, cleared or locked sprites and shows the stage number as digit
 * sprites. Clicking sets the mission info text and tells Zombie to select this mission.
 */
using UnityEngine;

public class UIStageButton : MonoBehaviour 
{
	ButtonCommand _command;
	UISprite _sprite;
	string _spriteName;
	public GameObject _lockObject;
	public UISprite number01;
	public UISprite number02;
	public UISprite number03;

	void Awake()
	{
		_sprite = GetComponent<UISprite>();
		_command = GetComponent<ButtonCommand>();
		// The sprite name from the editor is kept and later checked for "boss", because Reset
		// overwrites _sprite.spriteName.
		_spriteName = _sprite.spriteName;
	}

	void OnEnable()
	{
		Reset();
	}

	public void Reset()
	{
		if( _command == null )
			_command = GetComponent<ButtonCommand>();

		if( _sprite == null )
		{
			_sprite = GetComponent<UISprite>();
			_spriteName = _sprite.spriteName;
		}

		if( _command != null )
		{
			int missionId = _command.command;
			// Mission ids are offset by 100000, so mission 100023 is stage 23.
			int stageNum = missionId - 100000;
			bool isOpen = true;
			bool bOpen = false;

			// A stage whose previous id is absent from MissionTable is always open. Otherwise it
			// needs a nonzero missionList entry for the previous mission.
			if(CSVLoader<MissionTable>.instance.GetData().ContainsKey(missionId - 1) )
			{
				if( MonoSingleton<UserDataMgr>.instance.userGameInfo.missionList.ContainsKey(missionId - 1) == false || MonoSingleton<UserDataMgr>.instance.userGameInfo.missionList[missionId - 1] == 0 )
					isOpen = false;
			}
			
			// The all-open option overrides the lock check.
			if( MonoSingleton<GameOption>.instance.bAdventureAllOpen )
				isOpen = true;

			string temp = _spriteName;
			if( isOpen )
			{
				collider.enabled = true;

				// A missing or zero entry for this mission means open but not cleared, so it gets
				// the open sprites; any nonzero entry gets the clear sprites.
				if( MonoSingleton<UserDataMgr>.instance.userGameInfo.missionList.ContainsKey(missionId) == false || MonoSingleton<UserDataMgr>.instance.userGameInfo.missionList[missionId] == 0 )
					bOpen = true;

				if(bOpen == true)
				{
					CheckBossOpen(stageNum);
				}
				else
				{
					CheckBossClear(stageNum);
				}
			}
			else
			{
				collider.enabled = false;
				if( _spriteName.Contains("boss") )
				{	
					CheckBossLock(stageNum);
				}
				else
				{
					// Locked non-boss buttons share one lock sprite, drawn at depth 6 and half
					// alpha.
					_sprite.spriteName = "stage_1to9_lock";
					_sprite.depth = 6;
					_sprite.alpha = 0.5f;
				}
			}

			// Runs on every path, so the digit sprites are updated even when the button is locked.
			setStageCount();
		}
	}

	void OnClick()
	{
		// The text table key is the command minus 60001.
		int stage = _command.command - 60001;

		MonoSingleton<UIStageMGR>.instance.txt_missionInfo.text = CSVLoader<GameTextTable>.instance.GetData()[stage].desc;

		//여기서 선택만 처리
		if( enabled && _command != null && _command.command != MonoSingleton<Zombie>.instance.GetMission() )
			MonoSingleton<Zombie>.instance.SetMission( _command.command );
	}

	void setStageCount()
	{
		int stageNum = _command.command - 100000;
		string command_t = stageNum.ToString();
		char[] temp = command_t.ToCharArray();
		// Digits come from the decimal string of stageNum. For example, stage 47 shows "s_4" at x
		// = -12 and "s_7" at x = 12.
		if( stageNum >=0 & stageNum < 10)
		{
			number01.gameObject.SetActive(true);
			number02.gameObject.SetActive(false);
			number03.gameObject.SetActive(false);

			number01.spriteName = "s_" + temp[0];
		}
		else if( stageNum >= 10 & stageNum < 100) 
		{
			number01.gameObject.SetActive(true);
			number02.gameObject.SetActive(true);
			number03.gameObject.SetActive(false);

			number01.spriteName = "s_" + temp[0];
			number02.spriteName = "s_" + temp[1];
			number01.gameObject.transform.localPosition = new Vector3 (-12.0f, 0, 0);
			number02.gameObject.transform.localPosition = new Vector3 (12.0f, 0, 0);
		}
		else if( stageNum >= 100 )
		{
			number01.gameObject.SetActive(true);
			number02.gameObject.SetActive(true);
			number03.gameObject.SetActive(true);

			number01.spriteName = "s_" + temp[0];
			number02.spriteName = "s_" + temp[1];
			number03.spriteName = "s_" + temp[2];
			number01.gameObject.transform.localPosition = new Vector3 (-18.0f, 0, 0);
			number02.gameObject.transform.localPosition = new Vector3 (0, 0, 0);
			number03.gameObject.transform.localPosition = new Vector3 (18.0f, 0, 0);
		}

		// Buttons whose editor sprite contains "boss" hide all digits after they are placed.
		if (_spriteName.Contains("boss")) 
		{
			number01.gameObject.SetActive(false);
			number02.gameObject.SetActive(false);
			number03.gameObject.SetActive(false);
		}
	}

	void CheckBossLock(int stageNum)
	{
		if( _spriteName.Contains("boss") )
		{
			// Boss art repeats every 40 stages. Stages 10, 50, 90 and 130 use boss1, and 20, 60,
			// 100 and 140 use boss2, and so on. Any other stage keeps its sprite but still gets
			// depth 6.
			if( stageNum == 10 | stageNum == 50 | stageNum == 90 | stageNum == 130)
			{
				_sprite.spriteName = "stage10_boss1_lock";
			}
			if( stageNum == 20 | stageNum == 60 | stageNum == 100 | stageNum == 140 )
			{
				_sprite.spriteName = "stage10_boss2_lock";
			}
			if( stageNum == 30 | stageNum == 70 | stageNum == 110 | stageNum == 150 )
			{
				_sprite.spriteName = "stage10_boss3_lock";
			}
			if( stageNum == 40 | stageNum == 80 | stageNum == 120 | stageNum == 160 )
			{
				_sprite.spriteName = "stage10_boss4_lock";
			}

			_sprite.depth = 6;
		}
	}

	void CheckBossOpen(int stageNum)
	{
		// Every open stage starts from the normal sprite, and only the listed boss stage numbers
		// replace it, whatever the editor sprite was.
		_sprite.spriteName = "stage1_9";

		if( stageNum == 10 | stageNum == 50 | stageNum == 90 | stageNum == 130)
		{
			_sprite.spriteName = "stage10_boss1";
			_sprite.depth = 6;
		}
		if( stageNum == 20 | stageNum == 60 | stageNum == 100 | stageNum == 140 )
		{
			_sprite.spriteName = "stage10_boss2";
			_sprite.depth = 6;
		}
		if( stageNum == 30 | stageNum == 70 | stageNum == 110 | stageNum == 150 )
		{
			_sprite.spriteName = "stage10_boss3";
			_sprite.depth = 6;
		}
		if( stageNum == 40 | stageNum == 80 | stageNum == 120 | stageNum == 160 )
		{
			_sprite.spriteName = "stage10_boss4";
			_sprite.depth = 6;
		}
	}

	void CheckBossClear(int stageNum)
	{
		// Same boss cycle as CheckBossOpen, using the clear variants.
		_sprite.spriteName = "stage1_9_clear";

		if( stageNum == 10 | stageNum == 50 | stageNum == 90 | stageNum == 130)
		{
			_sprite.spriteName = "stage10_boss1_clear";
			_sprite.depth = 6;
		}
		if( stageNum == 20 | stageNum == 60 | stageNum == 100 | stageNum == 140 )
		{
			_sprite.spriteName = "stage10_boss2_clear";
			_sprite.depth = 6;
		}
		if( stageNum == 30 | stageNum == 70 | stageNum == 110 | stageNum == 150 )
		{
			_sprite.spriteName = "stage10_boss3_clear";
			_sprite.depth = 6;
		}
		if( stageNum == 40 | stageNum == 80 | stageNum == 120 | stageNum == 160 )
		{
			_sprite.spriteName = "stage10_boss4_clear";
			_sprite.depth = 6;
		}
	}
}
