/*
 * Keeps one user-data store alive across scene loads. It holds the profile, game info, shop lists,
 * keyed mission and dispatch tables, talisman set effect and the items in use. Getters hand out
 * the live collections rather than copies, so changes made by callers are seen by everyone.
 */
using System;
using System.Collections.Generic;
using Jalvalio;
using Jalvalio.Packet;
using UnityEngine;

public class UserDataMgr : MonoSingleton<UserDataMgr>
{
	private UIStory_missionList.E_MODE _currentMissionMode;

	private TalismanSetEffect _TalismanSetEffect = new TalismanSetEffect();

	private AdminInfo _userInfo = new AdminInfo();

	private UserGameInfo _userGameInfo = new UserGameInfo();

	private List<ShopItem> _shopItems = new List<ShopItem>();

	private Dictionary<int, ShopItem> _pointShopItems = new Dictionary<int, ShopItem>();

	private Dictionary<int, MIssionTileInfo> _missionInfo = new Dictionary<int, MIssionTileInfo>();

	private Dictionary<int, DispatchInfo> _dispatchInfo = new Dictionary<int, DispatchInfo>();

	private List<ItemController.E_ITEM_TYPE> _currentUseItem = new List<ItemController.E_ITEM_TYPE>();

	public Dictionary<int, MIssionTileInfo> missionInfo => _missionInfo;

	public Dictionary<int, DispatchInfo> dispatchInfo => _dispatchInfo;

	public TalismanSetEffect TalismanSetEffect => _TalismanSetEffect;

	public UIStory_missionList.E_MODE currentMissionMode
	{
		get
		{
			return _currentMissionMode;
		}
		set
		{
			_currentMissionMode = value;
		}
	}

	public List<ItemController.E_ITEM_TYPE> currentUseItem => _currentUseItem;

	public AdminInfo userInfo => _userInfo;

	public UserGameInfo userGameInfo => _userGameInfo;

	public List<ShopItem> shopItems => _shopItems;

	public Dictionary<int, ShopItem> pointShopItems => _pointShopItems;

	/// <summary>
	/// Marks the singleton's GameObject to survive scene changes.
	/// </summary>
	public override void Init()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	/// <summary>
	/// Marks an achievement complete when the stored play count for its table row's gameDataID
	/// reaches targetCount. For example, a targetCount of 10 with a play count of 12 sets complete.
	/// This only ever sets complete to true and never clears it.
	/// </summary>
	private void OnRecvAhievementInfo()
	{
		foreach (KeyValuePair<int, AchievementInfo> item in _userGameInfo.achievementInfo)
		{
			int achievementID = item.Value.achievementID;
			int gameDataID = CSVLoader<AchievementTable>.instance.GetData()[achievementID].gameDataID;
			if (CSVLoader<AchievementTable>.instance.GetData()[achievementID].targetCount <= _userGameInfo.playData[gameDataID])
			{
				item.Value.complete = true;
			}
		}
	}
}
