/*
 * Spawns the objects that fill a zombie level, choosing prefab paths from CSV tables keyed by
 * mission state read from the Zombie singleton. StartSpawn picks the NPC prefab according to the
 * play mode. IndicateSpawn and ObstacleSpawn read the current mission map row, and ObstacleSpawn
 * can also hide individual obstacles. No state is kept here, so the tables and Zombie.instance
 * must be ready before any spawn call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// zombie map.
/// </summary>


public class ZombieMap : MonoBehaviour
{
	void Start()
	{
		// Turns off shadow casting on every mesh renderer under this object, nested children
		// included.
		MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();
		foreach( MeshRenderer mr in mrs )
		{
			mr.castShadows = false;
		}
	}


	public void StartSpawn()
	{
		E_PLAY_MODE mode = Zombie.instance.GetPlayMode();
		// Play modes other than these three spawn nothing.
		if (mode == E_PLAY_MODE.E_PLAY_RANDOMMISSION)
		{
			Zombie.MISSION_LEVEL level = Zombie.instance._CurMissionLevel;
			string path = CSVLoader<MissionTypeTable>.instance.GetData()[Zombie.instance._CurMissionTypeID].npcPrefabPath;

			GameObject spawnPrefab = Resources.Load(path) as GameObject;
			Instantiate (spawnPrefab);
		}
		else if (mode == E_PLAY_MODE.E_PLAY_SURVIVAL)
		{
			int stageID = Zombie.instance.GetMission (); //_nWaveMapNo+1이 별도의 mapTable로된 stage ID
			MapPveTable.sData stagedata;
			stagedata = new MapPveTable.sData ();

			//keyword foreach, pair
			foreach( KeyValuePair<int, MapPveTable.sData> pair in CSVLoader<MapPveTable>.instance.GetData() )
			{
				if(pair.Value.mapID == stageID)
				{
					stagedata = pair.Value;
					break;
				}
			}
			GameObject spawnPrefab = Resources.Load(stagedata.npcPrefab) as  GameObject;
			Instantiate (spawnPrefab);

		}
        else if (mode == E_PLAY_MODE.E_PLAY_MULTIPLAY)
        {
            int stageID = Zombie.instance.GetMission(); //_nWaveMapNo+1이 별도의 mapTable로된 stage ID
            MapPvpTable.sData stagedata;
            stagedata = new MapPvpTable.sData();

            //keyword foreach, pair
            foreach (KeyValuePair<int, MapPvpTable.sData> pair in CSVLoader<MapPvpTable>.instance.GetData())
            {
                if (pair.Value.mapID == stageID)
                {
                    stagedata = pair.Value;
                    break;
                }
            }
            GameObject spawnPrefab = Resources.Load(stagedata.npcPrefab) as GameObject;
            Instantiate(spawnPrefab);
        }
	}

	public void IndicateSpawn()
	{
		Zombie.MISSION_LEVEL level = Zombie.instance._CurMissionLevel;
		string path = CSVLoader<MissionMapTable>.instance.GetData()[Zombie.instance._CurMissionMapID].IndicatePrefabPath;
		// Table cells hold the literal text "null" to mean this map has no such prefab.
		if (path != "null")
		{
			GameObject spawnPrefab = Resources.Load(path) as GameObject;
			Instantiate (spawnPrefab);
		}
	}

	public void ObstacleSpawn()
	{
		Zombie.MISSION_LEVEL level = Zombie.instance._CurMissionLevel;
		string path = CSVLoader<MissionMapTable>.instance.GetData()[Zombie.instance._CurMissionMapID].ObstaclePrefabPath;
		if (path != "null")
		{
			GameObject spawnPrefab = Resources.Load(path) as GameObject;
			Instantiate (spawnPrefab);
		}
		List<int> obstacleActivelist = CSVLoader<MissionTypeTable>.instance.GetData()[Zombie.instance._CurMissionTypeID].ObstacleActiveIDs;
		if (obstacleActivelist != null )
		{
			// Only active objects carrying the OBSTACLE tag are found. Each listed ID hides the
			// obstacle named "block" plus that ID, so ID 3 hides an object named block3.
			GameObject[] obstacles = GameObject.FindGameObjectsWithTag("OBSTACLE");
			foreach (int blockname in obstacleActivelist)
			{
				for (int i = 0; i < obstacles.Length; ++i){
					string blockactivename = string.Format("{0}{1}","block",blockname.ToString());
					if (obstacles[i].name == blockactivename){
						obstacles [i].gameObject.SetActive (false);
					}
				}
			}
		}
	}
}
