using UnityEngine;

// 방어: MissionResultUI 는 Mission_Base 의 제목 글 (searchTitleStrID, killTitleStrID) 만 읽는다
public class Mission_Type08 : Mission_Base {
}
