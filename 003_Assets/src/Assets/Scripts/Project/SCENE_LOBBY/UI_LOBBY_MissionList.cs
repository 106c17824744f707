/*
 * Holds the mission button objects; the array starts with three null slots.
 */
using UnityEngine;

public class UI_LOBBY_MissionList : MonoBehaviour {
    
    public GameObject[] _MissionBtn = new GameObject[3];

}
