/*
 * Keeps wave progress alive across scene loads. It holds the wave level, a shuffled order of four
 * map groups and a countdown timer. reset reshuffles the group order and clears the state. Each
 * nextMap call steps cyclically to the next group, picks a random MapPveTable row of that group
 * and passes it to loadMap, which sets the mission and starts the scene load. StartTimeCheck adds
 * time to a countdown that Update drains.
 */
using UnityEngine;

public class ZombieWave : MonoSingleton<ZombieWave> {
	protected int			_waveLevel;
	protected float			_fRemainTime;
	protected	bool		_bTimeCheck;
	/// <summary>
	/// Permutation of 0..3 built by reset; slot n gives the group visited at step n.
	/// </summary>
	protected	int[]	_randMapGroupIDs = new  int[4]{-1,-1,-1,-1};
	protected	int		_curMapGroupNum = -1;
	public	int[]	pcCurHP = new int[4];
	protected int			_nCurMapID = -1;
	protected bool			_bFirstWaveMap =true;
	public bool	IsFirstMap()
	{
		return _bFirstWaveMap;
	}
	public int waveLevel
	{
		set	{
			Zombie.Log ("Set Wave Level - " + value.ToString());
			_waveLevel = value;
		}
		get	{ 	return _waveLevel; } 
	}

	public float remainTime
	{
		get { return _fRemainTime; }
	}

	public override void Init()
	{
		// Keeps this object through the scene loads started by loadMap.
		DontDestroyOnLoad(gameObject);
	}
	void OnApplicationQuit()
	{
	}

	public WaveTable.sData GetCurWaveData()
	{
		// Levels cycle through rows 1..10: level 13 reads row 3, and levels 10 and 20 both read
		// row 10.
		int data_index = _waveLevel % 10; 
		if ( data_index == 0 )
			data_index = 10;

		return CSVLoader<WaveTable>.instance.GetData()[data_index];
	}
	public int GetMaxNPCCount()
	{
		return GetCurWaveData().maxCount;
	}
	public void Destroy()
	{
		StopTimeCheck();
		// Stops the countdown first so Update cannot fire a timeout during the half-second delay.
		DestroyObject(gameObject, 0.5f);
	}

	public void reset()
	{
		for (int i = 0; i < 4; ++i) {
			_randMapGroupIDs [i] = -1;
		}

		int nCurRandID = -1;
		// randomize _randMapGroupIDs
		for (int i = 0; i < 4; ++i) {
			// Range(0,100) gives 0..99, so the start slot is 0..3; a taken slot probes forward
			// with wraparound, e.g. i=1 also drawing slot 2 lands on 3.
			nCurRandID = Random.Range (0, 100) % 4;
			while(true) {
				if (_randMapGroupIDs [nCurRandID] == -1) {
					_randMapGroupIDs [nCurRandID] = i;
					break;
				}
				nCurRandID++;
				if (nCurRandID >= 4) nCurRandID = 0;
			}
		}

		_curMapGroupNum = -1;
		_fRemainTime = 0.0f;
		_bTimeCheck = false;

		pcCurHP [0] = pcCurHP [1] = pcCurHP [2] = pcCurHP [3] = -1;

		_nCurMapID = -1;
		_bFirstWaveMap = true;
	}

	public int GetCurMapID()
	{
		return _nCurMapID;
	}

	public Vector3 GetCurSpwanPos()
	{
		if (_nCurMapID < 0 || _nCurMapID >= CSVLoader<MapPveTable>.instance.GetData().Count)
			return Vector3.zero;

		return CSVLoader<MapPveTable>.instance.GetData()[_nCurMapID].vStartPos;
	}
	public void loadMap(int nMapID)
	{
		if (nMapID < 0 || nMapID >= CSVLoader<MapPveTable>.instance.GetData().Count)
			return;
		_nCurMapID = nMapID;
        Zombie.Log("Wave Map Load - " + nMapID.ToString());
		Zombie.instance.SetMission(CSVLoader<MapPveTable>.instance.GetData()[_nCurMapID].mapID);

		LoadingScene.instance.nextScene = CSVLoader<MapPveTable>.instance.GetData()[_nCurMapID].prefabPath;
		LoadingScene.instance.run(false);

	}
	public void nextMap()
	{
        Zombie.Log("ZombieWave:nextMap() Start ");
		// The first call after reset moves from -1 to 0 and keeps the first-map flag; every later
		// call clears it.
		if ( _curMapGroupNum >= 0 )
			_bFirstWaveMap = false;

		_curMapGroupNum++;
		if ( _curMapGroupNum >= 4 )
			_curMapGroupNum = 0;

		int nMapCount = CSVLoader<MapPveTable>.instance.GetData().Count;
		if ( nMapCount == 0 )
			return;

		int[] nCandidate = new int[nMapCount];
		int nValidCnt = 0;
		for ( int i = 0 ; i < nMapCount ; ++i )
		{
			MapPveTable.sData data = CSVLoader<MapPveTable>.instance.GetData()[i];	
            // Table group IDs are 1-based, hence the +1 on the shuffled 0..3 value.
            if ( data.mapGroupID == (_randMapGroupIDs[_curMapGroupNum]+1) )
			{
				nCandidate[nValidCnt] = i;
				nValidCnt++;
				if ( nValidCnt >= nMapCount )
					break;
			}
		}

		// If no row matches the group, row 0 is loaded.
		int nRandVar = 0;
		if ( nValidCnt > 0 )
		{
			if ( nValidCnt == 1 )
				nRandVar = nCandidate[0];
			else
				nRandVar = nCandidate[Random.Range(0, nValidCnt)];
		}

		loadMap(nRandVar);
        Zombie.Log("ZombieWave:nextMap() End ");
	}

	public void StartTimeCheck()
	{
		_bTimeCheck = true;

		// A negative leftover is clamped first; positive time carries over, so 5 s left becomes 25
		// s.
		if ( _fRemainTime < 0.0f )
			_fRemainTime = 0.0f;
		_fRemainTime += 20.0f;
	}

	public void StopTimeCheck()
	{
		_bTimeCheck = false;
	}
	void Update()
	{
		if ( _bTimeCheck )
		{
			_fRemainTime -= Time.deltaTime;
			if ( _fRemainTime <= 0.0f )
			{
				// On expiry the timeout is skipped when the option disables it, but the countdown
				// still stops.
				if (!GameOption.instance.bWaveNoTimeOut)
					MainLogic.instance.GameTimeOut();
				_fRemainTime = 0.0f;
				_bTimeCheck = false;
			}
		}
	}
}
