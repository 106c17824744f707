/*
 * Pools NPC instances for a scene and activates them at positions supplied by the NPCSpawner on
 * the same GameObject. Awake reads the play mode and preloads a fixed range of character prefabs.
 * CreateNPC builds a two-dimensional pool of inactive instances, one row per NPC type, from either
 * the current wave data or the random-mission type data. The Spawn coroutine later activates
 * pooled instances one at a time. Each spawn takes the position the spawner published and clears
 * its _initPos or _initPosShort flag, which lets the spawner compute the next point. CreateNPC
 * must run before StartSpawn, because Spawn indexes _objects directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPCManager : MonoSingleton<NPCManager>
{
	/// <summary>
	/// Pairs a pooled instance with its NPCController, fetched once at creation so spawn code can
	/// use it without another GetComponent.
	/// </summary>
	struct sNPC
	{
		public GameObject _object;
		public NPCController _controller;
	}

	NPCSpawner _spawner;

	/// <summary>
	/// Pool indexed [type row, instance]. CreateNPC sizes it to the number of positive NPC IDs by
	/// the largest per-type count, so a row whose count is smaller keeps empty default entries past
	/// that count.
	/// </summary>
	sNPC[,] _objects;
	int		_npcTypeCount;	// 저장된 NPC 의 종류
	int		_npcObjectCount;// 저장된 NPC 의 전체 개체 수

	public NPCSpawner spawner
	{
		get { return _spawner; }
	}

	// 이벤트
	sNPC[]	_eventObjects = new sNPC[10];
	int		_npcLevel = 1;

	/// <summary>
	/// Prefab cache keyed by CharTable ID; GetNPC checks it before loading from Resources.
	/// </summary>
	Dictionary<int, GameObject> _npcRes = new Dictionary<int, GameObject>();	// 리소스 유지용

	int _missionID;
	int _missionType;
	MissionTable.sData _missionData;
	MissionInfo _missioninfo;

	MissionTypeTable.sData _MissionTypeData;

	E_PLAY_MODE _playMode;

	/// <summary>
	/// The play mode is read first because CreateNPC and Spawn branch on it. Random-mission mode
	/// also caches the mission type row selected by Zombie.instance._CurMissionTypeID.
	/// </summary>
	void Awake()
	{
		_playMode = Zombie.instance.GetPlayMode();

		if(_playMode == E_PLAY_MODE.E_PLAY_RANDOMMISSION)
		{
			_MissionTypeData = CSVLoader<MissionTypeTable>.instance.GetData()[Zombie.instance._CurMissionTypeID];

			_npcObjectCount = 0;
			_npcTypeCount = 0;
		}
		else if(_playMode == E_PLAY_MODE.E_PLAY_MULTIPLAY || _playMode == E_PLAY_MODE.E_PLAY_SURVIVAL)
		{
			_npcObjectCount = 0;
			_npcTypeCount = 0;
		}

		// NPC 스포너
		_spawner = GetComponent<NPCSpawner>();

		// NPC 리소스를 불러들임(이펙트 깜빡거림 방지)
		for(int i=151; i<=161; i++)
		{
			// Loads eleven prefabs, IDs 151 through 161 inclusive, once; GetNPC later returns
			// these cached references instead of loading them again.
			GameObject resource = Resources.Load(CSVLoader<CharTable>.instance.GetData()[i].prefabPath) as GameObject;
			_npcRes.Add(i, resource);
		}
	}

	/// <summary>
	/// Returns -1 when no pool has been built. Otherwise it counts pooled instances that exist and
	/// are active, skipping empty slots and inactive ones. Event NPCs and instances from
	/// ImmediatlySpawn are not in _objects, so they are never counted.
	/// </summary>
	public int GetNPCCount()
	{
		if(_objects == null)
			return -1;

		int npcCount = 0;

		if(_objects != null)
		{
			foreach(sNPC npc in _objects)
			{
				// npc가 살아있으면 카운트(활성화)
				if(npc._object && npc._object.activeSelf)
					npcCount++;
			}
		}

		return npcCount;
	}

	/// <summary>
	/// Returns a prefab, not an instance. Preloaded IDs come from the cache; any other ID triggers
	/// a fresh Resources.Load on every call, and the result is not added to the cache.
	/// </summary>
	public GameObject GetNPC(int nID)
	{
		GameObject resource = null;

		// NPC 리소스를 불러들임(이펙트 깜빡거림 방지)
		if(_npcRes.ContainsKey(nID))
		{
			resource = _npcRes[nID];
		}
		else
		{
			resource = Resources.Load(CSVLoader<CharTable>.instance.GetData()[nID].prefabPath) as GameObject;
		}

		return resource;
	}

	public int GetNPCTYPE(int nID)
	{
		return CSVLoader<CharTable>.instance.GetData()[nID].type;
	}

	/// <summary>
	/// Zeroes the size counters, which CreateNPC counts upward from, and destroys every pooled
	/// instance. The _objects array itself stays until CreateNPC allocates a new one.
	/// </summary>
	public void ClearAllNPC()
	{
		_npcObjectCount = 0;
		_npcTypeCount = 0;

		if (_objects != null)
		{
			foreach (sNPC npc in _objects)
			{
				if (npc._object)
					Destroy(npc._object);
			}
		}
	}

	// 기존 생존해 있던 NPC를 정지시킨다.
	public void PauseAliveNPC()
	{	
		// Stopping by name only halts a coroutine that was started by name, as StartSpawn does.
		// Coroutines started from an IEnumerator, such as ImmediatlySpawnNPC and SpawnEventNPC,
		// keep running.
		StopCoroutine("Spawn");

		if(_objects != null)
		{
			foreach(sNPC npc in _objects)
			{
				if(npc._controller == null || npc._controller.IsDead())
					continue;

				// ai 정지
				if(npc._controller.ai)
				{
					// Holds the AI with a very long pause time plus the PAUSE state. Dead entries
					// and entries without a controller were skipped above.
					npc._controller.ai.pauseTime = 999999.0f;
					npc._controller.ai.ChangeState(AI_BASE.AISTATE.PAUSE);
				}
			}
		}
	}

	// 기존에 생존한 NPC 제거
	public void ClearAliveNPC()
	{
		StopCoroutine("Spawn");

		if(_objects != null)
		{
			foreach(sNPC npc in _objects)
			{
				// Only active, living instances are removed; each leaves a disappear effect at its
				// world position.
				if(npc._object != null && npc._object.activeSelf && !npc._object.GetComponent<CharController>().IsDead())
				{
					GameObject effObj = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_zombie_disappear");
					effObj.transform.localPosition = npc._object.transform.position;
					effObj.transform.localScale = Vector3.one;
					Destroy(npc._object);
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the pool for the current mode. Example: npcID {101, 102, 0} with npcCount {3, 5, 0}
	/// gives _npcTypeCount 2 and _npcObjectCount 5, so the array is 2x5; row 0 fills slots 0-2, row
	/// 1 fills slots 0-4, and every instance starts inactive.
	/// </summary>
	public void CreateNPC()
	{
		// 기존 저장된 NPC 데이터가 있는지 확인
		ClearAllNPC();

		// 서바이벌 모드는 새로 시작
		if(_playMode == E_PLAY_MODE.E_PLAY_SURVIVAL || _playMode == E_PLAY_MODE.E_PLAY_MULTIPLAY)
		{
			// Multiplayer also fills the ten event slots with inactive instances of character 156,
			// each flagged as an event NPC.
			if(_playMode == E_PLAY_MODE.E_PLAY_MULTIPLAY)
			{
				GameObject resource = null;
				for(int i=0; i<10; ++i)
				{
					resource = GetNPC(156);
					_eventObjects[i]._object = Instantiate(resource) as GameObject;
					_eventObjects[i]._object.SetActive(false);
					_eventObjects[i]._controller = _eventObjects[i]._object.GetComponent<NPCController>();
					_eventObjects[i]._controller.UID = 156;
					_eventObjects[i]._controller._IsEventNPC = true;
				}
			}
			// Integer division: wave levels 1-9 give 1, 10-19 give 2, and 25 gives 3.
			_npcLevel = ZombieWave.instance.waveLevel / 10 + 1;
			WaveTable.sData waveData = ZombieWave.instance.GetCurWaveData();

			if(_playMode == E_PLAY_MODE.E_PLAY_SURVIVAL)
			{
				// The statistic is incremented only in survival mode, and only after wave 1.
				if(ZombieWave.instance.waveLevel > 1)
					UserDataMgr.instance.userGameInfo.playGameData[18]++;
			}

			// 스킬찬스 용
			if(GameOption.instance.nWaveZombieID > 0)
			{
				// When nWaveZombieID is positive, every count is zeroed and slot 0 becomes one
				// instance of that ID. Example: npcID {101, 102} then yields 2 types but a row
				// length of 1, and only row 0 gets an instance.
				for(int i=0; i<waveData.npcCount.Length; i++)
					waveData.npcCount[i] = 0;

				waveData.npcCount[0] = 1;
				waveData.npcID[0] = GameOption.instance.nWaveZombieID;
			}

			for(int i=0; i<waveData.npcID.Length; i++)
			{
				if(waveData.npcID[i] > 0)
				{
					// _npcTypeCount counts positive IDs, while _npcObjectCount keeps the largest
					// count, which becomes the second array dimension.
					_npcTypeCount++;
					if(_npcObjectCount < waveData.npcCount[i])
						_npcObjectCount = waveData.npcCount[i];
				}
			}

			// If there are zero types or zero counts, _objects keeps whatever it held before: null
			// or the previous array.
			if(_npcTypeCount > 0 && _npcObjectCount > 0)
			{
				_objects = new sNPC[_npcTypeCount, _npcObjectCount];

				GameObject resource = null;
				
				for(int npcTypeCount=0; npcTypeCount <_npcTypeCount; npcTypeCount++)
				{
					resource = GetNPC(waveData.npcID[npcTypeCount]);

					for(int i=0; i<_npcObjectCount; ++i)
					{
						if(i < waveData.npcCount[npcTypeCount])
						{
							_objects[npcTypeCount, i]._object = Instantiate(resource) as GameObject;
							_objects[npcTypeCount, i]._object.SetActive(false);
							_objects[npcTypeCount, i]._controller = _objects[npcTypeCount, i]._object.GetComponent<NPCController>();
							// In this branch a prefab without an NPCController simply leaves UID
							// unset. The random-mission branch below also copies a per-type level
							// from the mission data.
							if(_objects[npcTypeCount, i]._controller)
								_objects[npcTypeCount, i]._controller.UID = waveData.npcID[npcTypeCount];
						}
					}
				}
			}
		}
		// 랜덤미션 모드의 NPC 리스폰
		else
		{
			// Counts types and the row length the same way as the wave branch, but uses the
			// mission type data cached in Awake.
			for(int i=0; i<_MissionTypeData.npcID.Length; i++)
			{
				if(_MissionTypeData.npcID[i] > 0)
				{
					_npcTypeCount++;
					if(_npcObjectCount < _MissionTypeData.npcCount[i])
						_npcObjectCount = _MissionTypeData.npcCount[i];
				}
			}

			if(_npcTypeCount > 0 && _npcObjectCount > 0)
			{
				// 캐릭터 보관용
				_objects = new sNPC[_npcTypeCount, _npcObjectCount];

				GameObject resource = null;
				for(int npcTypeCount=0; npcTypeCount <_npcTypeCount; npcTypeCount++)
				{
					resource = GetNPC(_MissionTypeData.npcID[npcTypeCount]);

					for(int i=0; i<_npcObjectCount; ++i)
					{
						// 풀에 개체가 남아 있으면,
						if(i < _MissionTypeData.npcCount[npcTypeCount])
						{
							_objects[npcTypeCount, i]._object = Instantiate(resource) as GameObject;
							_objects[npcTypeCount, i]._object.SetActive(false);
							_objects[npcTypeCount, i]._controller = _objects[npcTypeCount, i]._object.GetComponent<NPCController>();
							_objects[npcTypeCount, i]._controller.UID = _MissionTypeData.npcID[npcTypeCount];
							_objects[npcTypeCount, i]._controller.level = _MissionTypeData.npcLevel[npcTypeCount];
						}
					}
				}
			}
		}
		// CreateNPC leaves no Spawn coroutine running, so StartSpawn must be called afterwards.
		StopCoroutine("Spawn");
	}

	public void StartSpawn()
	{
		StartSpawn(0);
	}

	public void StartSpawn(int nCount)
	{
		// Starting Spawn by its string name is what allows the StopCoroutine("Spawn") calls in
		// this class to stop it.
		StartCoroutine("Spawn");
	}

	/// <summary>
	/// Creates new instances, not pooled ones, near spawnTarget. It clears _initPos so the spawner
	/// computes a fresh point and narrows the spawner radius; with the AROUND_ spawner, points then
	/// fall 1 to 4 units from the target (Random.Range(0,3)+1). The loop yields every frame, so it
	/// creates at most one NPC per frame.
	/// </summary>
	IEnumerator ImmediatlySpawnNPC(GameObject spawnTarget, int count, int npcID, bool isEvent, int npcLevel)
	{
		GameObject _object = null;
		_spawner._initPos = false;

		if(spawnTarget != null)
		{
			_spawner.target = spawnTarget.transform;
		}

		_spawner.minDist = 1f;
		_spawner.maxDist = 3f;
		// The counter advances only when the spawner has a position ready, so one NPC may take
		// many frames.
		for(int nSpawnCount = 0; nSpawnCount < count; )
		{
			if(_spawner._initPos)
			{
				_spawner._initPos = false;

				// Create Npc...
				_object = GetNPC(npcID);
				_object = Instantiate(_object, _spawner._spawnPos, Quaternion.identity) as GameObject;
				_object.GetComponent<NPCController>()._IsEventNPC = isEvent;
				_object.GetComponent<NPCController>().UID = npcID;
				_object.GetComponent<NPCController>().isCheckDist = false;
				_object.tag = "NPC";
				_object.SetActive(true);
				_object.GetComponent<NPCController>().level = npcLevel;
				++nSpawnCount;
			}
			yield return null;
		}
		// Restores the spawner defaults: around the player, 5 to 10 units out. It then creates
		// five more instances of character 156 carrying the caller's UID, level and event flag.
		_spawner.target = null;
		_spawner.minDist = 5f;
		_spawner.maxDist = 5f;
		for (int nSpawnCount = 0; nSpawnCount < 5; )
		{
			if(_spawner._initPos)
			{
				_spawner._initPos = false;
				_object = GetNPC(156);
				_object = Instantiate(_object, _spawner._spawnPos, Quaternion.identity) as GameObject;
				_object.GetComponent<NPCController>()._IsEventNPC = isEvent;
				_object.GetComponent<NPCController>().UID = npcID;
				_object.GetComponent<NPCController>().isCheckDist = false;
				_object.tag = "NPC";
				_object.SetActive(true);
				_object.GetComponent<NPCController>().level = npcLevel;
				++nSpawnCount;
			}
			yield return null;
		}
	}


	public void ImmediatlySpawn(GameObject spawnTarget, float minDist, int count, int npcID, bool isEvent, int npcLevel)
	{
		// Started from an IEnumerator, so StopCoroutine("Spawn") does not halt it.
		StartCoroutine(ImmediatlySpawnNPC(spawnTarget, count, npcID, isEvent, npcLevel));
	}

	public void StartEventSpawn()
	{
		StartCoroutine(SpawnEventNPC());
	}

	public void StopSpawn()
	{
		// For mission types 6 and 7 the Spawn coroutine keeps running; any other type stops it.
		if(_missionData.type != 6 && _missionData.type != 7 )
		{
			StopCoroutine("Spawn");
		}
	}
	
	/// <summary>
	/// Activates the first inactive instance in row nID at Pos, with speed 0.5 and energy scaled by
	/// kills, and returns true. Returns false when every checked instance is active. Example: 250
	/// kills gives 100 + 100*250/100 = 350 energy.
	/// </summary>
	public bool SpawnNPC(int nID, Vector3 Pos)
	{
		for(int i=0; i<_missionData.npcCount[nID]; ++i)
		{
			if(!_objects[nID, i]._object.activeSelf)
			{
				_objects[nID, i]._object.transform.position = Pos;
				_objects[nID, i]._object.SetActive(true);
				_objects[nID, i]._object.tag = "NPC";
				_objects[nID, i]._controller.speed = 0.5f;
				_objects[nID, i]._controller.SetEnergy(100.0f + 100.0f * MonoSingleton<MainLogic>.instance.GetKillCount() / 100f);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Walks the ten event slots once, skipping active ones. For each inactive slot it waits frame
	/// by frame until the spawner has a position, places the instance there, and clears the flag.
	/// It depends on CreateNPC having filled _eventObjects, which happens only in multiplayer.
	/// </summary>
	IEnumerator SpawnEventNPC()
	{
		for(int i=0; i<10; ++i)
		{
			if(!_eventObjects[i]._object.activeSelf)
			{
				while (!_spawner._initPos)
				{
					yield return null;
				}

				if (_spawner._initPos)
				{
					_eventObjects[i]._object.transform.position = _spawner._spawnPos;
					_eventObjects[i]._object.SetActive(true);
					_eventObjects[i]._object.tag = "NPC";

					_spawner._initPos = false;
				}
			}
		}
	}


	/// <summary>
	/// Every 0.5 s it scans each type row in order. It activates the first inactive instance whose
	/// kind of position is ready: UID 155 uses the short-range position, every other UID the normal
	/// one. After activating, it waits another 0.5 s and breaks to the next row, so each pass
	/// activates at most one NPC per type.
	/// </summary>
	IEnumerator Spawn()
	{
		yield return null;

		while (true)
		{
			yield return new WaitForSeconds(0.5f);

			if(_playMode != E_PLAY_MODE.E_PLAY_MULTIPLAY && _playMode != E_PLAY_MODE.E_PLAY_SURVIVAL)
			{
				for(int npcCount=0; npcCount < _npcTypeCount; ++npcCount)
				{
					for(int i=0; i<_MissionTypeData.npcCount[npcCount]; ++i)
					{
						if(!_objects[npcCount, i]._object.activeSelf)
						{
							// короткие
							if(_objects[npcCount, i]._controller.UID == 155)
							{
								if(_spawner._initPosShort)
								{
									_objects[npcCount, i]._object.transform.position = _spawner._spawnPosShort;
									_spawner._initPosShort = false;
									_objects[npcCount, i]._object.SetActive(true);
									_objects[npcCount, i]._object.tag = "NPC";
									CharController controller = _objects[npcCount, i]._object.GetComponent<CharController>();
									if(controller.ai)
									{
										controller.ai.Reset();
									}

									yield return new WaitForSeconds(0.5f);

									break;
								}
							}
							else if(_spawner._initPos)
							{
								_objects[npcCount, i]._object.transform.position = _spawner._spawnPos;
								_spawner._initPos = false;

								_objects[npcCount, i]._object.SetActive(true);
								_objects[npcCount, i]._object.tag = "NPC";
								CharController controller = _objects[npcCount, i]._object.GetComponent<CharController>();
								if(controller.ai)
								{
									controller.ai.Reset();
								}

								yield return new WaitForSeconds(0.5f);

								break;
							}
						}
					}
				}
			}
			else
			{
                for (int npcCount = 0; npcCount < _npcTypeCount; npcCount++)
				{
					// The row length is read from the current wave data on each check. Counts
					// above the _npcObjectCount that CreateNPC used would index past the array.
					for(int i=0; i<ZombieWave.instance.GetCurWaveData().npcCount[npcCount]; ++i)
					{
						if(!_objects[npcCount, i]._object.activeSelf)
						{
							// 코르트
							if(_objects[npcCount, i]._controller.UID == 155)
							{
								if(_spawner._initPosShort)
								{
									_objects[npcCount, i]._object.transform.position = _spawner._spawnPosShort;
									_spawner._initPosShort = false;
									_objects[npcCount, i]._object.SetActive(true);
									_objects[npcCount, i]._object.tag = "NPC";
									CharController controller = _objects[npcCount, i]._object.GetComponent<CharController>();
									if(controller.ai)
									{
										controller.ai.Reset();
									}

									yield return new WaitForSeconds(0.5f);

									break;
								}
							}
							else if(_spawner._initPos)
							{
								_objects[npcCount, i]._object.transform.position = _spawner._spawnPos;
								_spawner._initPos = false;

								_objects[npcCount, i]._object.SetActive(true);
								_objects[npcCount, i]._object.tag = "NPC";
								CharController controller = _objects[npcCount, i]._object.GetComponent<CharController>();
								if(controller.ai)
								{
									controller.ai.Reset();
								}

								yield return new WaitForSeconds(0.5f);

								break;
							}
						}
					}
				}
			}
		}
	}
}
