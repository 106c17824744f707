/*
 * Rebuilds an achievement reward grid from the user's achievement info and shows the completed and
 * total counts. It rebuilds when OnRecvAhievementRewardInfo is called, or when the object is
 * re-enabled after a disable; the first enable does nothing because _Reset starts false.
 */
using UnityEngine;

public class UI_REWARD : MonoBehaviour {
	
	public UIGrid _Grid;
	public GameObject _GridItem;
	
	public UILabel _ClearCount;
	public UILabel _MaxCount;
	
	private bool _Reset;
	
	
	void OnEnable()
	{
		if(_Reset)
		{
			_Reset = false;
			RefreshList();
		}
	}
	
	void OnDisable()
	{
		_Reset = true;
	}
	
	void OnRecvAhievementRewardInfo()
	{
		RefreshList();
	}
	
	void RefreshList()
	{
		while(_Grid.transform.childCount > 0)
		{
			// DestroyImmediate makes childCount drop within this loop; a deferred Destroy would
			// leave the count unchanged, and the loop would never exit.
			DestroyImmediate(_Grid.transform.GetChild(0).gameObject);
		}
		int maxCount = 0;
		int clearCount = 0;
		foreach(var data in MonoSingleton<UserDataMgr>.instance.userGameInfo.achievementInfo)
		{
			// This count is taken before the prerequisite filter, so the total includes hidden
			// achievements, while clearCount covers only the rows shown.
			maxCount++;

			if(CSVLoader<AchievementTable>.instance.GetData()[data.Key].preAchievement>0)
			{
				if(!MonoSingleton<UserDataMgr>.instance.userGameInfo.achievementInfo[CSVLoader<AchievementTable>.instance.GetData()[data.Key].preAchievement].complete)
				{
					continue;
				}
			}
			GameObject go = NGUITools.AddChild(_Grid.gameObject,_GridItem);
			go.GetComponent<UI_REWARD_ITEM>().info = data.Value;

			go.SetActive(false);
			if(data.Value.complete)
			{
				clearCount++;
			}
		}
		
		_Grid.Reposition();
		
		
		for(int i = 0; i<_Grid.transform.GetChildCount();i++)
		{
			_Grid.transform.GetChild(i).gameObject.SetActive(true);
		}
		_ClearCount.text = clearCount.ToString();
		_MaxCount.text = maxCount.ToString();
	}
}
