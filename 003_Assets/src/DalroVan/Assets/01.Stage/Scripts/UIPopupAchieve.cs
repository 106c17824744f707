/*
 * Builds the achievement popup list from the user's achievement data whenever the popup is first
 * shown after being hidden, or when reward info arrives, and hides achievements whose prerequisite
 * is not yet complete.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupAchieve : MonoBehaviour {

	public UIGrid grid;
	public GameObject gridItem;
	public UILabel count;
	/// <summary>
	/// True while hidden, so only the first OnEnable after an OnDisable rebuilds the list.
	/// </summary>
	private bool reset = true;

	void OnEnable()
	{
		if( reset )
		{
			reset = false;
			refreshList();
		}
	}
	
	void OnDisable()
	{
		reset = true;
	}

	void OnRecvAhievementRewardInfo()
	{
		refreshList();
	}

	void refreshList()
	{
		// DestroyImmediate drops childCount at once so the loop ends, whereas Unity's deferred
		// Destroy would leave it unchanged this frame.
		while (grid.transform.childCount > 0)
			DestroyImmediate(grid.transform.GetChild(0).gameObject);
		
		int totalCount = 0;
		int currentCount = 0;

		foreach( KeyValuePair<int, AchievementInfo> item in MonoSingleton<UserDataMgr>.instance.userGameInfo.achievementInfo )
		{
			// The total counts every achievement, even ones hidden behind an incomplete
			// prerequisite, but only shown completed ones add to currentCount, e.g. "3/10".
			totalCount++;
			if( CSVLoader<AchievementTable>.instance.GetData()[ item.Key ].preAchievement > 0 )
			{
				if( MonoSingleton<UserDataMgr>.instance.userGameInfo.achievementInfo[ CSVLoader<AchievementTable>.instance.GetData()[ item.Key ].preAchievement].complete == false )
					continue;
			}
			

			GameObject clone = NGUITools.AddChild(grid .gameObject, gridItem);
			clone.GetComponent<UIAchieveItem>().info = item.Value;
			if( item.Value.complete )
				currentCount++;
		}
		
		grid.Reposition();
		count.text = string.Format("{0}/{1}",currentCount.ToString(),totalCount.ToString());
	}

}
