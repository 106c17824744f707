/*
 * Checks UserGameInfo's record rules through its public calls: added characters are found by ID or
 * place, a squad keeps at least its leader and each squad set has its own slots, and ResetItemInfo
 * rebuilds who carries which item from the items' owner UIDs.
 */
using UnityEngine;
using Xunit;

namespace Tests.Data
{
	// The rules of the user's record (UserGameInfo) that the screens and the server answers rely on.
	public class UserGameInfoTests
	{
		/// <summary>
		/// A bare character record holding only its ID; these tests read nothing else from it.
		/// </summary>
		static sPlayerInfo Char(int charID)
		{
			sPlayerInfo p = ScriptableObject.CreateInstance<sPlayerInfo>();
			p._charID = charID;
			return p;
		}

		[Fact]
		public void PlayersTakeTheFirstFreePlaceAndAreFoundByCharacter()
		{
			var info = new UserGameInfo();
			info.AddPlayer(Char(101));
			info.AddPlayer(Char(105));

			// The two characters sit at places 0 and 1, so 105 is at 1; an ID never added gives
			// -1, and the index _maxSlotCount gives null.
			Assert.Equal(2, info.GetPlayerCount());
			Assert.Equal(1, info.GetPlayerIndex(105));
			Assert.Equal(-1, info.GetPlayerIndex(112));
			Assert.Null(info.GetPlayer(UserGameInfo._maxSlotCount));

			info.GetPlayer(1)._exp += 30;		// callers write through what GetPlayer returns
			Assert.Equal(30, info.playerInfo[1]._exp);
		}

		[Fact]
		public void SquadSlotsKeepAtLeastOneMember()
		{
			var info = new UserGameInfo();
			for (int c = 101; c <= 104; c++)
				info.AddPlayer(Char(c));
			// Slots 0 to 3 get places 3 to 0, so slot 0 holds 104 and character 102, at place 1,
			// lands in slot 2.
			for (int i = 0; i < 4; i++)
				Assert.True(info.SetSlot(i, 3 - i));

			Assert.Equal(104, info.GetSlot(0)._charID);
			Assert.Equal(2, info.GetCharSlotNum(102));
			Assert.Equal(-1, info.GetCharSlotNum(110));

			Assert.True(info.SetSlot(1, -1));
			Assert.Equal(2, info.GetCharSlotNum(102));	// found past the empty slot
			Assert.True(info.SetSlot(2, -1));
			Assert.True(info.SetSlot(3, -1));
			Assert.False(info.SetSlot(0, -1));	// the leader is the last one left
			// The refused clear left slot 0 holding place 3, character 104.
			Assert.Equal(3, info.GetSlotIndex(0));
			Assert.Equal(-1, info.GetCharSlotNum(102));	// out of the squad now

			// Set 1 only exists once AddSlot makes it; two AddSlot calls succeed and the third
			// fails.
			Assert.False(info.SelectSlot(1));
			Assert.True(info.AddSlot());
			Assert.True(info.AddSlot());
			Assert.False(info.AddSlot());
			Assert.True(info.SelectSlot(2));
			Assert.Equal(-1, info.GetSlotIndex(0));	// every squad set has its own slots
		}

		[Fact]
		public void ResetItemInfoEquipsItemsOnTheirOwnersAndPartsInTheirWeaponSlot()
		{
			var info = new UserGameInfo();
			info.AddPlayer(Char(101));
			info.AddPlayer(Char(102));
			info.GetPlayer(1)._weapon1ID = 11;		// stale, to be recomputed

			WeaponItem rifle = ScriptableObject.CreateInstance<WeaponItem>();
			rifle._weaponID = 204;
			rifle._useUID = 101;
			rifle._parts0UID = 21;					// stale
			WeaponItem spare = ScriptableObject.CreateInstance<WeaponItem>();
			PartsItem muzzle = ScriptableObject.CreateInstance<PartsItem>();
			muzzle._partsType = 2;
			muzzle._useUID = 10;
			PartsItem scope = ScriptableObject.CreateInstance<PartsItem>();
			TalismanItem talisman = ScriptableObject.CreateInstance<TalismanItem>();
			talisman._useUID = 102;
			info.itemInfo.Add(10, rifle);
			info.itemInfo.Add(11, spare);
			info.itemInfo.Add(20, muzzle);
			info.itemInfo.Add(21, scope);
			info.itemInfo.Add(30, talisman);

			info.ResetItemInfo();

			// Character 101 gets the rifle (UID 10) and 102 the talisman (30); the muzzle, type 2
			// and used by UID 10, goes in the rifle's _parts2UID while the stale _parts0UID and
			// 102's stale weapon become -1.
			Assert.Equal(10, info.GetPlayer(0)._weapon1ID);
			Assert.Equal(-1, info.GetPlayer(1)._weapon1ID);
			Assert.Equal(30, info.GetPlayer(1)._talismanUID);
			Assert.Equal(-1, info.GetPlayer(0)._talismanUID);
			Assert.Equal(20, rifle._parts2UID);
			Assert.Equal(-1, rifle._parts0UID);
			Assert.Equal(-1, spare._parts2UID);
			// The scope, used by no one, stays in the item list as a parts item.
			Assert.Equal(ItemObject.E_ITEM_TYPE.E_ITEM_PATRS, info.GetItems()[21].GetItemType());
		}
	}
}
