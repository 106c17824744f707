/*
 * Holds one achievement's ID, completion flag and reward flag.
 */
using UnityEngine;

public class AchievementInfo : ScriptableObject
{
	public int achievementID;

	public bool complete;

	public bool reward;

	private AchievementInfo()
	{
		achievementID = 0;
		complete = false;
		reward = false;
	}
}
