/*
 * Combines the point-visiting goal of Mission_Type03 with a kill quota. Each goal sets its own
 * flag: _nextTarget sets one after the last point is found, and KillZombie sets the other once
 * every counted name is used up. The mission clears on the first _checkMissionSuccess call that
 * finds both flags set. UpdateMissionInfoUI reports kills on the first UI slot and found points on
 * the second.
 */
using UnityEngine;

public class Mission_Type05 : Mission_Base
{
	private bool _bClearTarget = false;
	protected int _curRandomPosID = -1;
	protected float _stayTime;
	protected int _nCurTarget;
	protected GameObject[]		_targetPosObj;
	protected int[] _RadomPosIDs;

	public	int					clearFailTimer;
	public	float				clearTargetRange = 3.0f;
	public	int					clearStayTime = 3;
	public	GameObject[]		clearTargetObject = new GameObject[1];
	public	Vector3[]			clearTargetPos = new Vector3[5];
	public	int					clearRandomPosCount;
	public	int					MaxFindObjectCnt;
	public	int					CurFindObjectCnt;

	private bool _bClearKillZombie = false;
	public	string[] clearKillObjName = new string[1];
	/// <summary>
	/// Counts pair with clearKillObjName by index and are used up as matching kills arrive.
	/// </summary>
	public	int[] clearKillCnt = new int[1];	
	private	int _nClearObjTypeCnt;
	public	int MaxZombieCnt;
	/// <summary>
	/// Counts kills upward from 0 despite its name.
	/// </summary>
	public	int CurRemainZombieCnt;
	public int CurItemNum;					// 습득 아이템의 개수

	protected override void _AwakeSetting()
	{
		_nMissionTypeID = 5;
	}

	void Start()
	{
		base.Start ();
		
		_fFailTimer = clearFailTimer;
		if( clearFailTimer <= 0)
			_bShowTimer = false;
		else
			_bShowTimer = true;
		
		_SetRandomPosition();
	}
	
	private void _SetRandomPosition()
	{
		if( clearRandomPosCount >= clearTargetPos.Length  )
			clearRandomPosCount = clearTargetPos.Length;
		
		if( clearRandomPosCount == 0 )
		{
			_RadomPosIDs = new int[clearTargetPos.Length];
			for ( int i = 0 ; i < clearTargetPos.Length ; ++i )
			{
				_RadomPosIDs[i] = i;
			}
			return;
		}
		int[] srcPosID = new int[clearTargetPos.Length];
		for ( int i = 0 ; i < clearTargetPos.Length ; ++i )
		{
			srcPosID[i] =  i ;
		}
		
		
		_RadomPosIDs = new int[clearRandomPosCount];
		int nCurRandID = -1;
		for ( int i = 0 ; i < clearRandomPosCount ; ++i )
		{
			nCurRandID = UnityEngine.Random.Range(0, clearTargetPos.Length);
			while ( true )
			{
				if ( srcPosID[nCurRandID] != -1 )
				{
					_RadomPosIDs[i] = srcPosID[nCurRandID];
					srcPosID[nCurRandID] = -1;
					break;
				}
				nCurRandID++;
				if ( nCurRandID >= clearTargetPos.Length ) nCurRandID = 0;
			}
		}
	}
	
	protected override void _startMission()
	{
		this.MaxFindObjectCnt =  this.clearRandomPosCount;
		this.CurFindObjectCnt = 0;
		// item find

		// kill zombie
		MaxZombieCnt = clearKillCnt.Length > 0 ? clearKillCnt[0] : 0;
		CurRemainZombieCnt = 0;
		
		// Only the pairs present in both arrays are used; with none, the kill goal counts as met
		// at once.
		_nClearObjTypeCnt = clearKillObjName.Length;
		if( _nClearObjTypeCnt > clearKillCnt.Length )
			_nClearObjTypeCnt = clearKillCnt.Length;
		
		if ( _nClearObjTypeCnt == 0 )
		{
			_bClearKillZombie = true;
			Zombie.Log("Mission ( Kill Zombie ) Clear");
		}
		else
		{
			for ( int i = 0 ; i < _nClearObjTypeCnt ; ++i )
			{
				// Spawned copies carry the Instantiate "(Clone)" suffix, so the configured names
				// get it too in order to match.
				clearKillObjName[i] +="(Clone)" ;
			}
		}
		
		_targetPosObj = new GameObject[ clearTargetObject.Length  ];
		
		_nCurTarget = -1;
		_nextTarget();
	}

	public override void KillZombie(GameObject killedObj)
	{
		if ( _nClearObjTypeCnt == 0 ) return;
		
		string objname = killedObj.name.ToString();
		bool bDetect = false;
		for ( int i = 0 ; i < _nClearObjTypeCnt ; ++i )
		{
			// An entry whose quota is used up is skipped, so another entry with the same name can
			// take the kill.
			if ( clearKillCnt[i] <= 0 ) continue;
			if ( clearKillObjName[i] == objname )
			{
				CurRemainZombieCnt++;
				clearKillCnt[i]--;
				bDetect = true;
				break;
			}
		}
		
		if ( bDetect )
		{
			for ( int i = 0 ; i < _nClearObjTypeCnt ; ++i )
			{
				// The kill goal is met only when every used entry has reached zero.
				if ( clearKillCnt[i] > 0 ) return;
			}
			
			_bClearKillZombie = true;
			Zombie.Log("Mission ( Kill Zombie ) Clear");
		}
	}

	private void _nextTarget()
	{
		_stayTime = 0.0f;

		for ( int i = 0 ; i < _targetPosObj.Length ; ++i )
		{
			if ( _targetPosObj[i] )
			{
				_targetPosObj[i].SetActive(false);
				DestroyObject(_targetPosObj[i]);
				_targetPosObj[i] = null;
			}
		}

		_nCurTarget++;
		// Completion is judged by the found count, not by the index. With clearRandomPosCount 0,
		// the first call already finds 0 == 0, so no target is spawned and the point goal counts
		// as met.
		if (CurFindObjectCnt == clearRandomPosCount)
		{
			_nCurTarget = -1;
			// Setting -1 makes _checkMissionSuccess skip the distance check once every point is
			// found.
			_curRandomPosID = -1;
			// Game Clear
			_bClearTarget = true;
			Zombie.Log("Mission ( Target Position ) Clear");
		}
		else
		{
			
			_curRandomPosID = _RadomPosIDs[_nCurTarget];
			for ( int i = 0 ; i < clearTargetObject.Length ; ++i )
			{
				if ( clearTargetObject[i] )
				{
					_targetPosObj[i] = Instantiate( clearTargetObject[i] ) as GameObject;
					_targetPosObj[i].transform.position = clearTargetPos[_curRandomPosID];
					_targetPosObj[i].SetActive(true);
				}
			}
		}
	}

	protected override void _checkMissionSuccess()
	{
		if ( MainLogic.instance.Player == null || clearTargetRange == 0.0f )
			return;

		// Checked before the point tests, so the clear can happen after the position goal is done
		// while kills finish later.
		if (_bClearTarget && _bClearKillZombie)
		{
			ClearMission();
			return;
		}

		if ( _curRandomPosID < 0 || _curRandomPosID >= clearTargetPos.Length )
			return;
		
		float distance = Vector2.Distance( 
			new Vector2( clearTargetPos[_curRandomPosID].x, clearTargetPos[_curRandomPosID].z ), 
			new Vector2( MainLogic.instance.Player.transform.position.x, MainLogic.instance.Player.transform.position.z ) 
		);
		if ( distance < clearTargetRange )
		{
			_stayTime += Time.deltaTime;
			if ( clearStayTime <= 0 || _stayTime >= (float)clearStayTime )
			{
				CurFindObjectCnt++;
				_nextTarget();
			}
		}
		else
		{
			_stayTime = 0.0f;
		}
		
		// Once the point goal is met the gauge is removed even if stay time remains.
		if ( clearStayTime > 0 && _stayTime > 0.0f && !_bClearTarget )
		{
			MainLogic.instance.UsingGageBar(MainLogic.GAGE_TYPE.GAGE_EVENT, _stayTime, (float)clearStayTime);
		}
		else
		{
			MainLogic.instance.DeleteGageBar();
		}
	}

	public override void UpdateMissionInfoUI()
	{
		UIObject[0].GetComponent<ProgressInfoWindow>().UpdateProgress(CurRemainZombieCnt, MaxZombieCnt);
		UIObject[1].GetComponent<ProgressInfoWindow>().UpdateProgress(CurFindObjectCnt, MaxFindObjectCnt);
	}
}
