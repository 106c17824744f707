/*
 * Plain data holder pairing a map ID with a mission type ID.
 */
using UnityEngine;

public class MissionInfo
{
	public int _MapID;
	public int _MissionTypeID;

    public MissionInfo()
    {
    }
}
