/*
 * Handles the shared lifecycle of a mission. Subclasses set their type ID in _AwakeSetting, and an
 * outside StartMission call starts the mission. From then on, Update adds up elapsed time and runs
 * the fail and success checks each frame until the mission ends. Clear and fail share one end
 * flag, so MainLogic gets at most one result.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission_Base : MonoBehaviour {

	protected int				_nMissionTypeID = -1;
	protected bool				_bEndThisMission = false;
	protected bool				_bMissionStart = false;
	protected bool				_bShowTimer = false;
	protected float				_fDeltaTime = 0.0f;
	protected float				_fFailTimer = -1.0f;
	protected int				_missionTime = 0;
	protected MissionResultUI	_ui;
	public		int				missionDescStrID;
	public		int				killTitleStrID;
	public		int				searchTitleStrID;
	public List<GameObject> UIObject;
	public int missionTypeID
	{
		get { return _nMissionTypeID; }
	}

	public void ClearMission()
	{
		// Whichever outcome arrives first wins, and any later clear or fail call is ignored.
		if (_bEndThisMission) return;

		_bEndThisMission = true;
		MainLogic.instance.GameClear();
	}
	public void FailMission()
	{
		if (_bEndThisMission) return;

		_bEndThisMission = true;
		MainLogic.instance.GameFail();
	}
	protected virtual void _startMission() {}
	public void StartMission()
	{
		Zombie.Log("Mission Start ------ ");
		_startMission();
		_bMissionStart = true;
	}

	protected void _defaultFailCheck()
	{
		if (Zombie.instance.AlivingPlayerNum == 0)
		{
				FailMission();
		}
	}

	protected virtual void _AwakeSetting() {}
	
	protected void Awake()
	{
		// Runs before the log line so that the log shows the subclass type ID rather than -1.
		_AwakeSetting();
		Zombie.Log("Mission Type " + _nMissionTypeID.ToString() + " --------- ");

		GameObject gObject = GameObject.Find("GameMain");
		if (gObject)
		{
			_ui = gObject.GetComponent<MissionResultUI>();
		}
		
		MainLogic.instance.maxKillCount = 0;
	}

	protected void Start()
	{
		if (_ui)
		{
			if (missionDescStrID >= 0)
				_ui.SetMisstionInfoText( CSVLoader<GameTextTable>.instance.GetData()[missionDescStrID].desc );
			_ui.SetMissionProgressInfoWindows();
		}
	}

	private GameObject LinkObject(GameObject obj)
	{
		return obj;
	}

	protected virtual void _checkMissionSuccess() {}

	private void UpdateTime()
	{
		if (_ui)
		{
			_ui.SetTimeSprite(_missionTime / 60, _missionTime % 60);
		}
	}

	protected virtual void _checkTimeCheck()
	{
		if ( !_bShowTimer ) return;

		// With a 90 second fail timer and 30.4 seconds elapsed, the value truncates to 59, shown
		// as 0:59. Truncation goes toward zero, so failure comes only after a full extra second.
		_missionTime = (int)(_fFailTimer - _fDeltaTime);
		if (_missionTime < 0)
		{
			_missionTime = 0;
			FailMission();
		}
	}

	public void SetSearchUICount(int nCount, int nMax)
	{
		if (_ui)
		{
			_ui.SetSearchUICount(nCount, nMax);
		}
	}

	void Update()
	{
		// Elapsed time grows only between start and end, so the timer freezes once a result is
		// reached.
		if (_bMissionStart && !_bEndThisMission)
		{
			_fDeltaTime += Time.deltaTime;
			_defaultFailCheck();
			_checkMissionSuccess();
		}

		if (_bShowTimer)
		{
			_checkTimeCheck();
			UpdateTime();
		}

		UpdateMissionInfoUI();
	}

	public virtual void KillZombie(GameObject killedObj) {}

	public virtual void UpdateMissionInfoUI() {}
}
