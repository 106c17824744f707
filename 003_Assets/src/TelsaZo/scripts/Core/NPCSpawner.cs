/*
 * Produces spawn positions for NPCManager through a flag handshake. A coroutine chosen in Start
 * writes _spawnPos or _spawnPosShort and sets _initPos or _initPosShort; a consumer reads the
 * position and clears the flag to request another. Positions are either random NavMesh points
 * around the player or a target (AROUND_), NPCPOS markers within a distance ring of the player
 * (AROUNDFIXED_), or any marker (FIXEND_). TRAP_ starts no coroutine, so neither flag is ever
 * raised. Update refreshes the cached player position each frame, and the coroutines read it.
 */
using UnityEngine;
using System.Collections;
using System.Threading;
using System.Collections.Generic;

public class NPCSpawner : MonoBehaviour
{
	/// <summary>
	/// Cast from the mission table's integer npcSpawnType, so member order maps to the values 0 to
	/// 3.
	/// </summary>
	enum NPCSPAWN_TYPE
	{
		AROUND_,		// 유저 주변
		AROUNDFIXED_,	// 유저 주변에서 고정된 위치만 체크
		FIXEND_,		// 고정
		TRAP_,			// 고정 트랩
	}
	
	Thread _thread;
	Transform _player;
	
	/// <summary>
	/// While true, _spawnPos holds a position not yet taken; the coroutines write a new one only
	/// after a consumer sets this back to false.
	/// </summary>
	public bool	_initPos;
	public bool _initPosShort;
	public bool _initReadyPos;
	public bool _stop;

	public Vector3	_spawnPos;
	public Vector3	_spawnPosShort;
	public Vector3 _readyPos;
	
	/// <summary>
	/// Marker data gathered once in Awake; _posData and _posDataShort are candidate buffers the
	/// same length as the marker list, so the candidate count can never exceed their size.
	/// </summary>
	GameObject[] _orgPosObject;
	GameObject[] _readyPosObject;
	Vector3[] _orgPos;
	Vector3[] _posData;
	Vector3[] _posDataShort;

	Vector3 _playerPos;

	System.Random _seed;
	
	NPCSPAWN_TYPE _spawnType = NPCSPAWN_TYPE.FIXEND_;
	Transform _target = null;
	float _minDist = 5f;
	float _maxDist = 5f;

	public float minDist
	{
		get { return _minDist; }
		set { _minDist = value; }
	}

	public float maxDist
	{
		get { return _maxDist; }
		set { _maxDist = value; }
	}

	public Transform target
	{
		get { return _target; }
		set { _target = value; }
	}
	
	public Vector3[] GetSpawPos()
	{
		return _orgPos;
	}

	public GameObject[] GetSpawPosObject()
	{
		return _orgPosObject;
	}

	public GameObject[] GetReadyPosObject()
	{
		return _readyPosObject;
	}

	void Awake()
	{
		// FindGameObjectsWithTag only returns active objects, so positions are copied here before
		// the markers are deactivated.
		_orgPosObject = GameObject.FindGameObjectsWithTag("NPCPOS");
		_orgPos = new Vector3[_orgPosObject.Length];
		_posData = new Vector3[_orgPosObject.Length];
		_posDataShort = new Vector3[_orgPosObject.Length];

		// 스폰 위치 데이터를 불러들인다.
		for(int i=0; i<_orgPosObject.Length; i++)
		{
			_orgPos[i] = _orgPosObject[i].transform.position;
			_orgPosObject[i].SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		_initPos = false;
		_stop = false;
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
		{
			_player = player.transform;
			_playerPos = _player.position;
		}
		_seed = new System.Random((int)Time.time);

		_stop = false;
		_initPos = false;
		_initReadyPos = false;
		
		// 랜덤 미션 모드일 경우 미션 데이터에 있는 값으로 변경
		if(Zombie.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_RANDOMMISSION)
		{
			// Random-mission mode uses the table's spawn type; every other mode spawns around the
			// player.
			_spawnType = (NPCSPAWN_TYPE)CSVLoader<MissionTypeTable>.instance.GetData()[Zombie.instance._CurMissionTypeID].npcSpawnType;			
		}
		else
		{
			_spawnType = NPCSPAWN_TYPE.AROUND_;
		}
		
		switch(_spawnType)
		{
		case NPCSPAWN_TYPE.AROUND_:
			StartCoroutine(CalculateAroundPos());
			break;
		case NPCSPAWN_TYPE.AROUNDFIXED_:
			StartCoroutine(CalculateAroundFixedPos());			
			break;
		case NPCSPAWN_TYPE.FIXEND_:
			StartCoroutine(CalculateFixedPos());
			break;
		}
	}
	
	void Update ()
	{
		// Replaces the Player-tag lookup from Start with MainLogic's controller whenever one
		// exists.
		if (MonoSingleton<MainLogic>.instance.GetPlayerController() != null)
		{
			_player = MonoSingleton<MainLogic>.instance.GetPlayerController().transform;
			_playerPos = MonoSingleton<MainLogic>.instance.GetPlayerController().transform.position;
		}
	}

	void OnEnable()
	{
	}

	/// <summary>
	/// One attempt: it picks an angle and a distance from min to min+max around center, samples the
	/// NavMesh within 5 units, and requires a complete path back to center and no NOT_SPAWN
	/// collider below the point. Example: min 5 and max 5 give 5 to 10 units. On any failure it
	/// returns false with pos zero, and the caller must try again.
	/// </summary>
	public bool CalculateRandomPos(Vector3 center, float min, float max, out Vector3 pos)
	{
		NavMeshPath path = new NavMeshPath ();
		pos = Vector3.zero;

		// NOT_SPAWN 레이어 데이터
		int	mask = 1 << LayerMask.NameToLayer("NOT_SPAWN");

		// 계산 위치 지점
		Vector3 _kValidPos = Vector3.zero;
		float fAngle = (_seed.Next(0, 360)) * Mathf.Deg2Rad;
		float fDist = Random.Range(0, max) + min;
		_kValidPos.x = Mathf.Cos(fAngle) * fDist;
		_kValidPos.y = Mathf.Sin(fAngle) * fDist;
		_kValidPos.x += center.x;
		// The sine term sat in y only as a scratch value; it becomes the z offset, and y takes the
		// center height.
		_kValidPos.z = _kValidPos.y + center.z;
		_kValidPos.y = center.y;
		// 네비게이션 지점 확인
		NavMeshHit hit;
		if(NavMesh.SamplePosition(_kValidPos, out hit, 5f, -1) && NavMesh.CalculatePath(hit.position, center, -1, path) && path.status == NavMeshPathStatus.PathComplete)
		{
			Ray ray = new Ray (hit.position, -Vector3.up);

			if(Physics.Raycast(ray, float.MaxValue, mask))
			{
				return false;
			}

			pos = hit.position;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Retries one candidate per frame until one succeeds. The normal position is offset from
	/// _target when one is set, otherwise from the player, but the path check always runs to the
	/// player. The short position lies 1 to 3 units from the player, is sampled within 3 units, and
	/// skips the NOT_SPAWN test.
	/// </summary>
	IEnumerator CalculateAroundPos()
	{
		NavMeshPath path = new NavMeshPath ();
		
		while (true)
		{
			if (_initPos == false && _player != null)
			{
				Vector3 randomPos = Vector3.zero;
				int mask = (1 << LayerMask.NameToLayer("NOT_SPAWN"));

				while (true)
				{
					float fAngle = (_seed.Next(0, 360)) * Mathf.Deg2Rad;
					Vector2 kRandomPos = Vector2.zero;
					float fDist = Random.Range(0, _maxDist) + _minDist;
					kRandomPos.x = Mathf.Cos(fAngle) * fDist;
					kRandomPos.y = Mathf.Sin(fAngle) * fDist;

					if(_target == null)
					{
						randomPos.x = kRandomPos.x + _playerPos.x;
						randomPos.y = _playerPos.y;
						randomPos.z = kRandomPos.y + _playerPos.z;
					}
					else
					{
						randomPos.x = kRandomPos.x + _target.position.x;
						randomPos.y = _target.position.y;
						randomPos.z = kRandomPos.y + _target.position.z;
					}

					NavMeshHit hit;
					// 경로찾기 성공 여부
					if(NavMesh.SamplePosition(randomPos, out hit, 5f, -1) && NavMesh.CalculatePath (hit.position, _playerPos, -1, path) && path.status == NavMeshPathStatus.PathComplete)
					{
						Ray ray = new Ray (hit.position, -Vector3.up);
						
						// A downward ray from the sampled point; any NOT_SPAWN collider below
						// rejects the point, and the search retries next frame.
						if(Physics.Raycast(ray, float.MaxValue, mask))
						{
							yield return null;
							continue;
						}
						
						_spawnPos = hit.position;
						_initPos = true;
						
						break;
					}
					else
					{
						yield return null;
					}
				}
			}

			if(_initPosShort == false && _player != null)
			{
				Vector3 kRandomPos = Vector3.zero;
				
				while(true)
				{
					System.Threading.Thread.Sleep(1);
					
					float fAngle = (_seed.Next(0, 360)) * Mathf.Deg2Rad;
					
					Vector2 kRandomPos2 = Vector2.zero;
					float fDist = Random.Range(0f, 2f) + 1f;
					
					kRandomPos2.x = Mathf.Cos(fAngle) * fDist;
					kRandomPos2.y = Mathf.Sin(fAngle) * fDist;
					
					
					kRandomPos.x = kRandomPos2.x + _playerPos.x;
					kRandomPos.y = _playerPos.y;
					kRandomPos.z = kRandomPos2.y + _playerPos.z;
					
					NavMeshHit hit;
					
					// 경로찾기 성공 여부
					if(NavMesh.SamplePosition(kRandomPos, out hit, 3f, -1) && NavMesh.CalculatePath (hit.position, _playerPos, -1, path) && path.status == NavMeshPathStatus.PathComplete)
					{
						_spawnPosShort = hit.position;
						_initPosShort = true;
						break;
					}
					else
					{
						yield return null;
					}
				}
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Runs every 0.1 s plus one frame. Normal candidates are markers strictly between 5 and 10
	/// units from the player, and short candidates strictly between 1 and 3 units. Example: markers
	/// at 4, 7 and 9 units give candidates 7 and 9, one picked by Next(0,2). With no candidates the
	/// flag stays false until a later cycle.
	/// </summary>
	IEnumerator CalculateAroundFixedPos()
	{
		int _count=0, _shortCount=0;
		int i = 0;
		float fDist = 0.0f;
		NavMeshPath path = new NavMeshPath();

		while(true)
		{
			yield return new WaitForSeconds(0.1f);

			if(_initPos == false && _player != null)
			{
				_count = 0; 
				fDist = 0.0f; i = 0;

				for(i=0; i<_orgPos.Length; i++)
				{
					fDist = Vector3.Distance(_playerPos, _orgPos[i]);
					if(fDist < 10f && fDist > 5f)
					{
						_posData[_count] = _orgPos[i];
						_count++;
					}
				}

				if(_count > 0)
				{
					_spawnPos = _posData[_seed.Next(0, _count)];
					_initPos = true;
				}
			}

			if(_initPosShort == false && _player != null)
			{
				_shortCount = 0;
				fDist = 0.0f; i = 0;
				
				for(i=0; i<_orgPos.Length; i++)
				{
					fDist = Vector3.Distance(_playerPos, _orgPos[i]);
					if(fDist < 3f && fDist > 1f)
					{
						_posDataShort[_shortCount] = _orgPos[i];
						_shortCount++;
					}
				}
				
				if(_shortCount > 0)
				{
					_spawnPosShort = _posDataShort[_seed.Next(0, _shortCount)];
					_initPosShort = true;
				}
			}

			yield return null;
		}
	}
	
	// 고정으로 스폰하는 것
	IEnumerator CalculateFixedPos()
	{
		int _count=0, _shortCount=0;
		int i = 0;
		float fDist = 0.0f;
		NavMeshPath path = new NavMeshPath();
		
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			
			if(_initPos == false && _player != null)
			{
				_count = 0; 
				fDist = 0.0f; i = 0;
				
				for(i=0; i<_orgPos.Length; i++)
				{
					_posData[_count] = _orgPos[i];
					_count++;
				}
				
				if(_count > 0)
				{
					_spawnPos = _posData[_seed.Next(0, _count)];
					_initPos = true;
				}
			}
			
			if(_initPosShort == false && _player != null)
			{
				_shortCount = 0;
				fDist = 0.0f; i = 0;
				
				for(i=0; i<_orgPos.Length; i++)
				{
					_posDataShort[_shortCount] = _orgPos[i];
					_shortCount++;
				}
				
				if(_shortCount > 0)
				{
					_spawnPosShort = _posDataShort[_seed.Next(0, _shortCount)];
					_initPosShort = true;
				}
			}
			
			yield return null;
		}
	}
	
	void OnDisable()
	{
		// Acts only when a worker thread exists and is still alive.
		if (_thread != null && _thread.IsAlive)
		{
			_thread.Abort();
			_stop = true;
			_initPos = false;
		}
	}
	
	void OnApplicationQuit()
	{
		if (_thread != null && _thread.IsAlive)
		{
			_thread.Abort();
			_stop = true;
			_initPos = false;
		}
	}
	
	/// <summary>
	/// Logs any exception from the worker loop instead of letting it escape the thread.
	/// </summary>
	void ThreadWorker()
	{
		try 
		{
			_ThreadWorker();
		}
		catch (System.Exception e)
		{
			Debug.LogError ("Unexpected Death: " + e.ToString ());
		}
	}

	/// <summary>
	/// Same ring selection as CalculateAroundFixedPos, polled about every millisecond until _stop
	/// is set, without the player null check.
	/// </summary>
	void _ThreadWorker ()
	{
		int _count = 0;
		int _shortCount = 0;
		float fDist = 0.0f;

		while (!_stop)
		{
			System.Threading.Thread.Sleep(1);

			if (_initPos == false)
			{
				_count = 0; 
				fDist = 0.0f; 

				for (int i = 0; i < _orgPos.Length; i++)
				{
					fDist = Vector3.Distance(_playerPos, _orgPos[i]);
					if (fDist < 10f && fDist > 5f)
					{
						_posData[_count] = _orgPos[i];
						_count++;
					}
				}

				if (_count > 0)
				{
					_spawnPos = _posData[_seed.Next(0, _count)];
					_initPos = true;
				}
			}
			
			if (_initPosShort == false)
			{
				_shortCount = 0;
				fDist = 0.0f; 

				for (int i = 0; i < _orgPos.Length; i++)
				{
					fDist = Vector3.Distance(_playerPos, _orgPos[i]);
					if (fDist < 3f && fDist > 1f)
					{
						_posDataShort[_shortCount] = _orgPos[i];
						_shortCount++;
					}
				}

				if (_shortCount > 0)
				{
					_spawnPosShort = _posDataShort[_seed.Next(0, _shortCount)];
					_initPosShort = true;
				}
			}
		}
	}
}
