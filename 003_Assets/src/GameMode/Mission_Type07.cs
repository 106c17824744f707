using UnityEngine;

// PVP (MissionTable.type 7): MissionResultUI 는 제목 글과 잡을 좀비 이름 (clearKillObjName) 을 읽는다
public class Mission_Type07 : Mission_Base {

	public string[] clearKillObjName = new string[1];
}
