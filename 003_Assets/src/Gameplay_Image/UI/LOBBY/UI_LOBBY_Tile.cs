/*
 * Map tile in the lobby that stores mission settings and can rise upward. SetMissionTile records
 * the area, map id, mission type and difficulty. SetMoveUP starts a coroutine that raises the tile
 * until its world y reaches 1.
 */
using UnityEngine;
using System.Collections;

public class UI_LOBBY_Tile : MonoBehaviour {

	public enum MAPAREA
	{
		NONE = 0,
		LA,
		SANFRANSICO,
		NEVADA,
		SANDIEGO
	}
	public enum MAPLEVEL
	{
		NONE = 0,
		EASY,
		NORMAL,
		HARD
	}

	public GameObject _Basket;
	public GameObject _Cap;

	public int _TileNum = -1;
	private Transform _Transform;

	private bool _IsSetMission = false;
	private MAPAREA _MapArea;
	private int _MapID;
	private int _MissionType;
	private MAPLEVEL _MapLevel;

	void Start () {
		_Transform = gameObject.transform;
	}

	void Update () {
	}

	public void SetMissionTile(MAPAREA maparea, int mapid, int missiontype, MAPLEVEL maplevel) {
		_MapArea = maparea;
		_MapID = mapid;
		_MissionType = missiontype;
		_MapLevel = maplevel;
		_IsSetMission = true;
	}

	public void SetMoveUP() {
		StartCoroutine (MoveUp ());
	}

	/// <summary>
	/// Each step waits 0.1 seconds and then adds only that frame's deltaTime, not the elapsed 0.1.
	/// _Transform is assigned in Start, so this coroutine relies on Start having run.
	/// </summary>
	IEnumerator MoveUp(){

		while (true) {

			yield return new WaitForSeconds(0.1f);

			Vector3 temp_pos = _Transform.position;
			temp_pos.y += Time.deltaTime;
			_Transform.position = temp_pos;

			if(_Transform.position.y >= 1.0f){
				break;
			}
		}
		yield return null;
	}
}
