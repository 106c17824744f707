/*
 * Holds one user's in-memory game state: currencies, twelve character records, three loadouts of
 * four slots that point into the character array by index, an item dictionary keyed by item ID,
 * box and consumable counts, and PvE/PvP ranking figures. Loadout cells store character indices,
 * so DelPlayer has to renumber them whenever it compacts the character array. SelectSlot picks the
 * loadout row that GetSlot, GetSlotIndex, SetSlot and GetCharSlotNum all read and write.
 * ResetItemInfo rebuilds the equip links on characters and weapons from each item's _useUID, using
 * whatever the item dictionary holds at the time of the call. Most other members are plain get/set
 * pass-throughs.
 */
using System.Collections.Generic;
using Jalvalio.Packet;
using UnityEngine;

public class UserGameInfo
{
	/// <summary>
	/// Sizes _playerInfo and bounds every character loop; maxSlotCount returns its own literal 12,
	/// so changing this constant does not change that property.
	/// </summary>
	public const int _maxSlotCount = 12;

	private int _gold;

	private int _bucks;

	private int _cannedFood;

	private int _energy;

	private long _HeratTimeUID;

	private long _missionTimeUID;

	/// <summary>
	/// The constructor fills every entry with a fresh instance, so loops read _charID without null
	/// checks; an entry whose _charID is 0 counts as empty.
	/// </summary>
	private sPlayerInfo[] _playerInfo = new sPlayerInfo[_maxSlotCount];

	/// <summary>
	/// Three loadout rows of four positions; each cell holds an index into _playerInfo, or -1 for
	/// an empty position.
	/// </summary>
	private int[,] _playerSlot;

	/// <summary>
	/// Row of _playerSlot that the slot methods use; it starts at 0 and changes only through
	/// SelectSlot.
	/// </summary>
	private int _currentSlot;

	/// <summary>
	/// Number of unlocked loadout rows; SelectSlot refuses indices at or above it, and AddSlot
	/// stops raising it at 3, the row count of _playerSlot.
	/// </summary>
	private int _slotCount = 1;

	private Dictionary<int, ItemObject> _itemInfo = new Dictionary<int, ItemObject>();

	private Dictionary<int, sLederSkillData> _leaderSkill = new Dictionary<int, sLederSkillData>();

	/// <summary>
	/// Inventory capacities per category all start at 8; talismanInvCnt reads and writes
	/// _medalInvenCnt.
	/// </summary>
	private int _weaponInvenCnt = 8;

	private int _partsInvenCnt = 8;

	private int _medalInvenCnt = 8;

	private int _bulletInvenCnt = 8;

	private int _boxInvenCnt = 8;

	private int _wbox1_Cnt;

	private int _wbox2_Cnt;

	private int _wbox3_Cnt;

	private int _pbox1_Cnt;

	private int _pbox2_Cnt;

	private int _pbox3_Cnt;

	private int _tbox1_Cnt;

	private int _tbox2_Cnt;

	private int _tbox3_Cnt;

	private int _tbox4_Cnt;

	private int _tbox5_Cnt;

	private int _aboxFire_Cnt;

	private int _aboxIce_Cnt;

	private int _aboxThunder_Cnt;

	private int _aboxPoison_Cnt;

	private int _itemAED_Cnt;

	private int _itemBOMB_Cnt;

	private int _itemMONEY_Cnt;

	private int _itemEXP_Cnt;

	private int _pveTotalRank;

	private int _pveRank;

	private int _pveScore;

	/// <summary>
	/// The Back values sit beside the current rank and score; in this class they change only
	/// through their plain setters.
	/// </summary>
	private int _pveTotalRankBack;

	private int _pveRankBack;

	private int _pveScoreBack;

	private int _pveWave;

	private int _pvpTotalRank;

	private int _pvpRank;

	private int _pvpScore;

	private int _pvpTotalRankBack;

	private int _pvpRankBack;

	private int _pvpScoreBack;

	private int _pvpPlayCount;

	private int _pvpWinCount;

	private int _pveReward;

	private int _pvpReward;

	public List<RankInfoPacket.Rank> pveWorldRank = new List<RankInfoPacket.Rank>();

	public List<RankInfoPacket.Rank> pveFriendRank = new List<RankInfoPacket.Rank>();

	public List<RankInfoPacket.Rank> pvpWorldRank = new List<RankInfoPacket.Rank>();

	public List<RankInfoPacket.Rank> pvpFriendRank = new List<RankInfoPacket.Rank>();

	private Dictionary<int, AchievementInfo> _achievementInfo = new Dictionary<int, AchievementInfo>();

	/// <summary>
	/// Both arrays have a fixed length of 63 and are handed out by reference through playData and
	/// playGameData.
	/// </summary>
	private int[] _playData = new int[63];

	private int[] _playGameData = new int[63];

	private Dictionary<int, int> _missionList = new Dictionary<int, int>();

	public long HeratTimeUID
	{
		get
		{
			return _HeratTimeUID;
		}
		set
		{
			_HeratTimeUID = value;
		}
	}

	public long missionTimeUID
	{
		get
		{
			return _missionTimeUID;
		}
		set
		{
			_missionTimeUID = value;
		}
	}

	public int gold
	{
		get
		{
			return _gold;
		}
		set
		{
			_gold = value;
		}
	}

	public int bucks
	{
		get
		{
			return _bucks;
		}
		set
		{
			_bucks = value;
		}
	}

	public int cannedFood
	{
		get
		{
			return _cannedFood;
		}
		set
		{
			_cannedFood = value;
		}
	}

	public int energy
	{
		get
		{
			return _energy;
		}
		set
		{
			_energy = value;
		}
	}

	public int maxSlotCount => 12;

	public sPlayerInfo[] playerInfo => _playerInfo;

	public Dictionary<int, ItemObject> itemInfo => _itemInfo;

	public Dictionary<int, sLederSkillData> leaderSkill => _leaderSkill;

	public UserGameInfo()
	{
		// Every cell starts at -1, so a new user has three empty loadouts.
		_playerSlot = new int[3, 4];
		for (int i = 0; i < 3; i++)
		{
			_playerSlot[i, 0] = -1;
			_playerSlot[i, 1] = -1;
			_playerSlot[i, 2] = -1;
			_playerSlot[i, 3] = -1;
		}
		// Placeholders keep the array free of nulls, which GetPlayerCount and AddPlayer rely on
		// when they read _charID directly.
		for (int j = 0; j < _maxSlotCount; j++)
		{
			_playerInfo[j] = ScriptableObject.CreateInstance<sPlayerInfo>();
		}
	}

	/// <summary>
	/// Matches by object identity through Unity's equality operator, not by _charID; returns the
	/// first matching index or -1.
	/// </summary>
	public int GetPlayerIndex(sPlayerInfo player)
	{
		for (int i = 0; i < _maxSlotCount; i++)
		{
			if (!(_playerInfo[i] == null) && !(_playerInfo[i] != player))
			{
				return i;
			}
		}
		return -1;
	}

	public int GetPlayerCount()
	{
		int num = 0;
		for (int i = 0; i < _maxSlotCount; i++)
		{
			// Counts every entry with a nonzero _charID, wherever it sits in the array.
			if (_playerInfo[i]._charID != 0)
			{
				num++;
			}
		}
		return num;
	}

	public int GetPlayerIndex(int charID)
	{
		for (int i = 0; i < _maxSlotCount; i++)
		{
			// The nonzero check means charID 0 never matches a placeholder; the result is -1 when
			// no entry has the ID.
			if (!(_playerInfo[i] == null) && _playerInfo[i]._charID != 0 && _playerInfo[i]._charID == charID)
			{
				return i;
			}
		}
		return -1;
	}

	public void AddPlayer(sPlayerInfo player)
	{
		for (int i = 0; i < _maxSlotCount; i++)
		{
			// Replaces the first placeholder; when all twelve entries are occupied the player is
			// not stored and nothing reports it.
			if (_playerInfo[i]._charID == 0)
			{
				_playerInfo[i] = player;
				break;
			}
		}
	}

	public void DelPlayer(int nIndex)
	{
		// Shifts later entries down one place and puts a fresh placeholder at the end, keeping
		// occupied entries packed at the front.
		for (int i = nIndex; i < _maxSlotCount - 1; i++)
		{
			_playerInfo[i] = _playerInfo[i + 1];
		}
		_playerInfo[_maxSlotCount - 1] = ScriptableObject.CreateInstance<sPlayerInfo>();
		// Renumbers loadouts to match the shift. Example: deleting index 2 from a loadout
		// [1,2,5,-1] gives [1,-1,4,-1]. Empty cells stay -1 because -1 is never greater than a
		// valid index.
		for (int j = 0; j < 3; j++)
		{
			for (int k = 0; k < 4; k++)
			{
				if (_playerSlot[j, k] == nIndex)
				{
					_playerSlot[j, k] = -1;
				}
				else if (_playerSlot[j, k] > nIndex)
				{
					_playerSlot[j, k]--;
				}
			}
		}
	}

	public void DelPlayer()
	{
		for (int i = 0; i < _maxSlotCount; i++)
		{
		}
	}

	public sPlayerInfo GetSlot(int nIndex)
	{
		// An empty position holds -1 and would index outside the array, so callers check
		// GetSlotIndex first, as GetCharSlotNum does.
		return _playerInfo[_playerSlot[_currentSlot, nIndex]];
	}

	public int GetCharSlotNum(int charID)
	{
		// Checks positions 0 to 3 of the current loadout in order and returns the first one whose
		// character has charID, or -1 when none does.
		if (GetSlotIndex(0) != -1 && GetSlot(0)._charID == charID)
		{
			return 0;
		}
		if (GetSlotIndex(1) != -1 && GetSlot(1)._charID == charID)
		{
			return 1;
		}
		if (GetSlotIndex(2) != -1 && GetSlot(2)._charID == charID)
		{
			return 2;
		}
		if (GetSlotIndex(3) != -1 && GetSlot(3)._charID == charID)
		{
			return 3;
		}
		return -1;
	}

	public int GetSlotIndex(int nIndex)
	{
		return _playerSlot[_currentSlot, nIndex];
	}

	public bool SetSlot(int nIndex1, int nIndex2)
	{
		// Clearing a position (nIndex2 -1) is refused only when that position is occupied and
		// every other position is empty, so a loadout cannot lose its last character. Example:
		// with [3,-1,-1,-1], SetSlot(0,-1) skips position 0 and the three empty cells, num reaches
		// 4, cell 0 holds 3, and the call returns false.
		if (nIndex2 == -1)
		{
			int num = 0;
			num = 0;
			while (num < 4)
			{
				if (num == nIndex1 || _playerSlot[_currentSlot, num] == -1)
				{
					num++;
					continue;
				}
				break;
			}
			if (num == 4 && _playerSlot[_currentSlot, nIndex1] != -1)
			{
				return false;
			}
		}
		// Assigning a character index is always accepted; the index is not checked against the
		// array and is not checked for duplicates in the row.
		_playerSlot[_currentSlot, nIndex1] = nIndex2;
		return true;
	}

	public sPlayerInfo GetPlayer(int nIndex)
	{
		// Unlike GetSlot, this returns null instead of throwing for an index outside 0 to 11.
		if (nIndex < 0 || nIndex >= _playerInfo.Length)
		{
			return null;
		}
		return _playerInfo[nIndex];
	}

	public int GetCurrentSlot()
	{
		return _currentSlot;
	}

	public bool SelectSlot(int nIndex)
	{
		// Loadout rows not yet unlocked by AddSlot are refused.
		if (nIndex >= _slotCount)
		{
			return false;
		}
		_currentSlot = nIndex;
		return true;
	}

	public bool AddSlot()
	{
		if (_slotCount < 3)
		{
			_slotCount++;
			return true;
		}
		return false;
	}

	public Dictionary<int, ItemObject> GetItems()
	{
		return _itemInfo;
	}

	public void ResetItemInfo()
	{
		// First pass clears every character's weapon and talisman link before any link is rebuilt.
		for (int i = 0; i < _maxSlotCount; i++)
		{
			if (!(_playerInfo[i] == null))
			{
				_playerInfo[i]._weapon1ID = -1;
				_playerInfo[i]._talismanUID = -1;
			}
		}
		// Clears all four part links on every weapon in a separate loop. If this were merged with
		// the relinking loop, a weapon visited after its parts would wipe links that had just been
		// set.
		foreach (KeyValuePair<int, ItemObject> item in _itemInfo)
		{
			if (item.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON)
			{
				(item.Value as WeaponItem)._parts0UID = -1;
				(item.Value as WeaponItem)._parts1UID = -1;
				(item.Value as WeaponItem)._parts2UID = -1;
				(item.Value as WeaponItem)._parts3UID = -1;
			}
		}
		foreach (KeyValuePair<int, ItemObject> item2 in _itemInfo)
		{
			if (item2.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON)
			{
				// Weapons with _useUID 0 or below are unequipped. Any other weapon is linked to
				// the first character whose _charID equals _useUID.
				if ((item2.Value as WeaponItem)._useUID <= 0)
				{
					continue;
				}
				for (int j = 0; j < _maxSlotCount; j++)
				{
					if (!(_playerInfo[j] == null) && _playerInfo[j]._charID == (item2.Value as WeaponItem)._useUID)
					{
						_playerInfo[j]._weapon1ID = item2.Key;
						break;
					}
				}
				continue;
			}
			if (item2.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS)
			{
				// A part's _useUID is an item key, not a character ID. Parts whose owner is
				// missing from the dictionary are skipped, and the owner is cast to WeaponItem.
				if (!_itemInfo.ContainsKey((item2.Value as PartsItem)._useUID))
				{
					continue;
				}
				// _partsType picks which of the four part links to set; values outside 0 to 3
				// leave the part unlinked.
				switch ((item2.Value as PartsItem)._partsType)
				{
				case 0:
					(_itemInfo[(item2.Value as PartsItem)._useUID] as WeaponItem)._parts0UID = item2.Key;
					break;
				case 1:
					(_itemInfo[(item2.Value as PartsItem)._useUID] as WeaponItem)._parts1UID = item2.Key;
					break;
				case 2:
					(_itemInfo[(item2.Value as PartsItem)._useUID] as WeaponItem)._parts2UID = item2.Key;
					break;
				case 3:
					(_itemInfo[(item2.Value as PartsItem)._useUID] as WeaponItem)._parts3UID = item2.Key;
					break;
				}
			}
			else
			{
				// Talismans follow the weapon rule: a _useUID above 0 names the character to link
				// to.
				if (item2.Value.GetItemType() != ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN || (item2.Value as TalismanItem)._useUID <= 0)
				{
					continue;
				}
				for (int k = 0; k < _maxSlotCount; k++)
				{
					if (!(_playerInfo[k] == null) && _playerInfo[k]._charID == (item2.Value as TalismanItem)._useUID)
					{
						_playerInfo[k]._talismanUID = item2.Key;
						break;
					}
				}
			}
		}
	}

	public Dictionary<int, AchievementInfo> achievementInfo => _achievementInfo;

	public int pveReward
	{
		get
		{
			return _pveReward;
		}
		set
		{
			_pveReward = value;
		}
	}

	public int pvpReward
	{
		get
		{
			return _pvpReward;
		}
		set
		{
			_pvpReward = value;
		}
	}

	public int itemAED_Cnt
	{
		get
		{
			return _itemAED_Cnt;
		}
		set
		{
			_itemAED_Cnt = value;
		}
	}

	public int itemBOMB_Cnt
	{
		get
		{
			return _itemBOMB_Cnt;
		}
		set
		{
			_itemBOMB_Cnt = value;
		}
	}

	public int itemMONEY_Cnt
	{
		get
		{
			return _itemMONEY_Cnt;
		}
		set
		{
			_itemMONEY_Cnt = value;
		}
	}

	public int itemEXP_Cnt
	{
		get
		{
			return _itemEXP_Cnt;
		}
		set
		{
			_itemEXP_Cnt = value;
		}
	}

	public int weaponInvCnt
	{
		get
		{
			return _weaponInvenCnt;
		}
		set
		{
			_weaponInvenCnt = value;
		}
	}

	public int partsInvCnt
	{
		get
		{
			return _partsInvenCnt;
		}
		set
		{
			_partsInvenCnt = value;
		}
	}

	public int talismanInvCnt
	{
		get
		{
			return _medalInvenCnt;
		}
		set
		{
			_medalInvenCnt = value;
		}
	}

	public int bulletInvCnt
	{
		get
		{
			return _bulletInvenCnt;
		}
		set
		{
			_bulletInvenCnt = value;
		}
	}

	public int boxInvCnt
	{
		get
		{
			return _boxInvenCnt;
		}
		set
		{
			_boxInvenCnt = value;
		}
	}

	public int wbox1_Cnt
	{
		get
		{
			return _wbox1_Cnt;
		}
		set
		{
			_wbox1_Cnt = value;
		}
	}

	public int wbox2_Cnt
	{
		get
		{
			return _wbox2_Cnt;
		}
		set
		{
			_wbox2_Cnt = value;
		}
	}

	public int wbox3_Cnt
	{
		get
		{
			return _wbox3_Cnt;
		}
		set
		{
			_wbox3_Cnt = value;
		}
	}

	public int pbox1_Cnt
	{
		get
		{
			return _pbox1_Cnt;
		}
		set
		{
			_pbox1_Cnt = value;
		}
	}

	public int pbox2_Cnt
	{
		get
		{
			return _pbox2_Cnt;
		}
		set
		{
			_pbox2_Cnt = value;
		}
	}

	public int pbox3_Cnt
	{
		get
		{
			return _pbox3_Cnt;
		}
		set
		{
			_pbox3_Cnt = value;
		}
	}

	public int tbox1_Cnt
	{
		get
		{
			return _tbox1_Cnt;
		}
		set
		{
			_tbox1_Cnt = value;
		}
	}

	public int tbox2_Cnt
	{
		get
		{
			return _tbox2_Cnt;
		}
		set
		{
			_tbox2_Cnt = value;
		}
	}

	public int tbox3_Cnt
	{
		get
		{
			return _tbox3_Cnt;
		}
		set
		{
			_tbox3_Cnt = value;
		}
	}

	public int tbox4_Cnt
	{
		get
		{
			return _tbox4_Cnt;
		}
		set
		{
			_tbox4_Cnt = value;
		}
	}

	public int tbox5_Cnt
	{
		get
		{
			return _tbox5_Cnt;
		}
		set
		{
			_tbox5_Cnt = value;
		}
	}

	/// <summary>
	/// Adds up the eleven weapon, parts and tbox counts; the four abox counts are not part of this
	/// total.
	/// </summary>
	public int supplyBox_Cnt => wbox1_Cnt + wbox2_Cnt + wbox3_Cnt + pbox1_Cnt + pbox2_Cnt + pbox3_Cnt + _tbox1_Cnt + _tbox2_Cnt + _tbox3_Cnt + _tbox4_Cnt + _tbox5_Cnt;

	public int aboxFire_Cnt
	{
		get
		{
			return _aboxFire_Cnt;
		}
		set
		{
			_aboxFire_Cnt = value;
		}
	}

	public int aboxIce_Cnt
	{
		get
		{
			return _aboxIce_Cnt;
		}
		set
		{
			_aboxIce_Cnt = value;
		}
	}

	public int aboxThunder_Cnt
	{
		get
		{
			return _aboxThunder_Cnt;
		}
		set
		{
			_aboxThunder_Cnt = value;
		}
	}

	public int aboxPoison_Cnt
	{
		get
		{
			return _aboxPoison_Cnt;
		}
		set
		{
			_aboxPoison_Cnt = value;
		}
	}

	public int pveTotalRank
	{
		get
		{
			return _pveTotalRank;
		}
		set
		{
			_pveTotalRank = value;
		}
	}

	public int pveRank
	{
		get
		{
			return _pveRank;
		}
		set
		{
			_pveRank = value;
		}
	}

	public int pveTotalRankBack
	{
		get
		{
			return _pveTotalRankBack;
		}
		set
		{
			_pveTotalRankBack = value;
		}
	}

	public int pveRankBack
	{
		get
		{
			return _pveRankBack;
		}
		set
		{
			_pveRankBack = value;
		}
	}

	public int pveScore
	{
		get
		{
			return _pveScore;
		}
		set
		{
			_pveScore = value;
		}
	}

	public int pveScoreBack
	{
		get
		{
			return _pveScoreBack;
		}
		set
		{
			_pveScoreBack = value;
		}
	}

	public int pveWave
	{
		get
		{
			return _pveWave;
		}
		set
		{
			_pveWave = value;
		}
	}

	public int pvpTotalRank
	{
		get
		{
			return _pvpTotalRank;
		}
		set
		{
			_pvpTotalRank = value;
		}
	}

	public int pvpRank
	{
		get
		{
			return _pvpRank;
		}
		set
		{
			_pvpRank = value;
		}
	}

	public int pvpTotalRankBack
	{
		get
		{
			return _pvpTotalRankBack;
		}
		set
		{
			_pvpTotalRankBack = value;
		}
	}

	public int pvpRankBack
	{
		get
		{
			return _pvpRankBack;
		}
		set
		{
			_pvpRankBack = value;
		}
	}

	public int pvpScore
	{
		get
		{
			return _pvpScore;
		}
		set
		{
			_pvpScore = value;
		}
	}

	public int pvpScoreBack
	{
		get
		{
			return _pvpScoreBack;
		}
		set
		{
			_pvpScoreBack = value;
		}
	}

	public int pvpPlayCount
	{
		get
		{
			return _pvpPlayCount;
		}
		set
		{
			_pvpPlayCount = value;
		}
	}

	public int pvpWinCount
	{
		get
		{
			return _pvpWinCount;
		}
		set
		{
			_pvpWinCount = value;
		}
	}

	/// <summary>
	/// These arrays are returned by reference, so callers that write to them change the stored data
	/// directly.
	/// </summary>
	public int[] playData => _playData;

	public int[] playGameData => _playGameData;

	public Dictionary<int, int> missionList => _missionList;
}
