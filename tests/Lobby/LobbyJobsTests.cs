using System;
using System.Linq;
using Jalvalio.Data;
using Jalvalio.Packet;
using UnityEngine;
using Xunit;

namespace Tests.Lobby
{
	/// <summary>The lobby's jobs, each through the _lobby scene's screens as a user clicks them (by path), against the
	/// server stand-in; the answer comes back into UserDataMgr and the screen's labels, and the server kept it.</summary>
	public class LobbyJobsTests : LobbyWorld
	{
		static string Desc(int textID) => CSVLoader<GameTextTable>.instance.GetData()[textID].desc;
		static string CharName(int charID) => Desc(CSVLoader<CharTable>.instance.GetData()[charID].name_Id);

		/// <summary>One more item in the user's store on the server, loaded as the game loads items; gives its uid.</summary>
		static int Give(int type, string name, params (string Key, int Value)[] data)
		{
			// The keys are taken beforehand so the new uid is the one key not seen before. It
			// stays -1 until that key appears.
			var before = User.GetItems().Keys.ToHashSet();
			Send(Objects(Object(type, name, data)));
			Net.SendUserItemInfo();
			int uid = -1;
			Until(() => (uid = User.GetItems().Keys.FirstOrDefault(k => !before.Contains(k), -1)) > 0);
			return uid;
		}

		const string Team = "UIPageManager/UI_Lobby_Squad/_Team";

		[Fact]
		public void SquadSlotChange()
		{
			Click("UIPageManager/PageSelectSQUAD");
			Click("UIPageManager/SquadList/Char4");							// character 105 in the list
			Click(Team + "/btnAdd");											// "add to squad"
			Click(Team + "/_Pic3");												// the third slot

			Until(() => User.GetSlot(2)._charID == 105 && Text(Team + "/_Name3") == CharName(105));
			// The slot is changed locally and then reloaded. Seeing 105 again shows the server
			// kept the change.
			User.SetSlot(2, User.GetPlayerIndex(103));							// what the server kept
			Net.SendUserSlotInfo();
			Until(() => User.GetSlot(2)._charID == 105);
		}

		[Fact]
		public void PointShopBuy()
		{
			Click("UI_COMMON/Shop");
			Click("UI_SHOP/_Btn_Bucks");
			Click("UI_SHOP/Bucks/BuyItem1");									// product 1: 5000 bucks for 10 gold

			// The user starts with 5000 bucks and 1000 gold. 5000 + 5000 = 10000 bucks, and 1000 -
			// 10 = 990 gold.
			Until(() => User.bucks == 10000 && Text("UI_COMMON/TopBar/bucks") == "10000");
			Assert.Equal(990, User.gold);
			Assert.Equal("990", Text("UI_COMMON/TopBar/cash"));
		}

		[Fact]
		public void CashPurchaseStaysUnpaid()
		{
			Click("UI_COMMON/Shop");
			Click("UI_SHOP/_Btn_Gold");
			Click("UI_SHOP/Billing/gold_10");
			Net.SendUserDataInfo();
			// An unpaid purchase changes nothing that could be waited on, so a fixed 30 frames
			// pass before the check.
			PlayerLoop.Frames(30);

			Assert.Equal("gold_10", UI_SHOP.instance.PurchasItemID);
			Assert.Equal(1000, User.gold);					// the store answered unpaid: nothing granted

			Click("UI_SHOP/Gold/BuyItem1");					// bill code 4 (gold_10) reported bought: refused as unpaid
			Net.SendUserDataInfo();
			PlayerLoop.Frames(30);
			Assert.Equal(1000, User.gold);
			// Once the server records bill code 4 as paid, the same click grants the 10 gold: 1000
			// becomes 1010.
			server.Pay(100001, "4");						// the store's word that this one is paid
			Click("UI_SHOP/Gold/BuyItem1");
			Until(() => User.gold == 1010);
		}

		[Fact]
		public void OptionChange()
		{
			const string bgm = "UIPageManager/UI_Popup_Option/_btnBGMSound";
			Click("UIPageManager/PopupOption");
			bool before = GameOption.instance.bBGMSound;

			Click(bgm);

			Assert.Equal(!before, GameOption.instance.bBGMSound);
			Assert.Equal(before ? "off_btn_nor" : "on_btn_nor", At<UIImageButton>(bgm).normalSprite);
			// With the music off, no BGM engine is playing.
			Assert.Equal(before, FMOD_Manager.instance.FindPlayingBGMEngine() == null);
			Click(bgm);														// and back
			Assert.Equal(before, GameOption.instance.bBGMSound);
			Click("UIPageManager/PageSelectMAIN");							// home with the popup open, then the back key:
			Player.Scene.Find("UIPageManager").SendMessage("BackPage");		// on the main page it asks to exit
			Until(() => Player.Scene.Find("UIPageManager/UI_BG_Popup_bg_02") != null);
		}

		[Fact]
		public void MissionStartSpendsHearts()
		{
			Click("UIPageManager/PageSelectDungeon");
			Click("UIPageManager/UI_Battle_Dungeon/_MissionList/Easy");		// the easy toggle: a mission of that level
			Click("UIPageManager/UI_Battle_Dungeon/SelectMission");			// start

			Until(() => User.cannedFood == 15);
			Assert.Equal(Zombie.MISSION_LEVEL.EASY_, Zombie.instance._CurMissionLevel);
			Assert.Equal(CSVLoader<MissionMapTable>.instance.GetData()[Zombie.instance._CurMissionMapID].MapSceneName, Application.loadedLevelName);
			// Zeroing the hearts locally and reloading them shows the server kept the 15.
			User.cannedFood = 0;
			Net.SendUserDataInfo();										// the server kept it
			Until(() => User.cannedFood == 15);
		}

		[Fact]
		public void MapZoneSearchAndMissionBrief()
		{
			Click("UI_COMMON/SingleZone");									// no mission tiles yet: the search page
			Click("UI_MAPZONE_SERCH/_Btn_Serch");
			Until(() => UserDataMgr.instance.missionInfo.Count == 3);
			// One more frame passes before the area's tile is clicked.
			PlayerLoop.Frame();
			MIssionTileInfo mission = UserDataMgr.instance.missionInfo.Values.First();

			Click("UI_MAPZONE/FullMap/Tile" + mission._AreaNum + "/_MainSprite");
			Until(() => Player.Scene.Find("UI_MAPZONE/MissionBrief") != null);

			// _Level indexes 0 for easy, 1 for normal and 2 for hard.
			Assert.Equal(new[] { "EASY", "NORMAL", "HARD" }[mission._Level], Text("UI_MAPZONE/MissionBrief/_Diffficulty_txt"));
			Assert.Equal(Desc(CSVLoader<MissionTypeTable>.instance.GetData()[mission._TypeID].TypeText), Text("UI_MAPZONE/MissionBrief/_Mission_txt"));
			Assert.Equal(mission._UID, Zombie.instance.CurMissionObjectUID);

			Click("UI_MAPZONE/MissionBrief/OnOK");							// the ready shop before the mission: an AED
			Assert.Equal("1000", Text("UI_MAPZONE/ReadyShopZone/AED/_Price"));
			Click("UI_MAPZONE/ReadyShopZone/AED");
			// The AED costs 1000, so bucks go from 5000 to 4000.
			Until(() => User.itemAED_Cnt == 1 && User.bucks == 4000 && Text("UI_MAPZONE/ReadyShopZone/AED/_Own") == "1");
			Click("UI_MAPZONE/ReadyShopZone/Return");							// and back to the map
			Assert.Null(Player.Scene.Find("UI_MAPZONE/ReadyShopZone"));
		}

		[Fact]
		public void PveMissionsAndBack()
		{
			Click("UI_LOBBY/Squad/Modes/OnClickPVE");

			MissionTable.sData mission = CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()];
			Assert.Equal(6, mission.type);										// the first survival (type 6) mission
			Assert.Equal(Desc(CSVLoader<MapTable>.instance.GetData()[mission.mapID].nameID), Text("UI_LOBBY/PVE/_missionName"));
			Click("UI_LOBBY/Back");
			Assert.NotNull(Player.Scene.Find("UI_LOBBY/Squad/Modes"));
			Assert.Null(Player.Scene.Find("UI_LOBBY/PVE"));
		}

		[Fact]
		public void InventorySellAndABiggerBag()
		{
			const string page = "UI_SHOP/Inventory/WeaponList", grid = page + "/_gridItem";
			int uid = Give(2, "WEAPON", ("ID", 208), ("CHARID", 0), ("A", 100), ("AM", 0), ("C", 100), ("R", 0), ("D", 0), ("GRADE", 1), ("RANK", 1));
			Click("UI_COMMON/Shop");											// the item tab's inventory page, listed as it opens
			// A weapon whose _useUID is above 0 is equipped. The sale of it is refused, which is
			// why it is still there below.
			int used = Tiles<InvenItem>(grid).First(t => ((WeaponItem)User.GetItems()[t.itemUID])._useUID > 0).itemUID;
			Tiles<InvenItem>(grid).First(t => t.itemUID == used).SendMessage("OnClick");	// a weapon in use: no sale
			Click(page + "/_saleBtn");

			Tiles<InvenItem>(grid).First(t => t.itemUID == uid).SendMessage("OnClick");	// the item's tile
			Click(page + "/_saleBtn");
			Until(() => !User.GetItems().ContainsKey(uid));
			Assert.True(User.GetItems().ContainsKey(used));
			// The sold weapon gives 100 bucks: 5000 becomes 5100.
			Assert.Equal(5100, User.bucks);
			Tiles<UIButtonMessage>(grid).Single(b => b.functionName == "OnAddInventory").SendMessage("OnClick");	// the "+" tile

			Until(() => User.weaponInvCnt == 11);								// 8, three more
			// The three extra slots cost 20: 5100 becomes 5080.
			Assert.Equal(5080, User.bucks);
		}

		[Fact]
		public void StatsAndSkills()
		{
			const string info = "UI_LOBBY/Squad/Char";
			sPlayerInfo c105 = User.GetPlayer(User.GetPlayerIndex(105));
			Click("UI_LOBBY/Squad/Modes/OnClickMoveRight");					// the second page of cards: 105
			Click("UI_LOBBY/Squad/_playerPick0");
			Click("UI_LOBBY/Squad/_playerMenu0/CharInfo");
			Assert.Equal(CharName(105), Text(info + "/_playerName"));
			// Spending one point on health takes the SP from 3 to 2.
			Assert.Equal("3", Text(info + "/_playerSP"));

			Click(info + "/_optionBtn0");										// +1 health
			Click(info + "/OnClickActiveSkillUp");								// for its bucks: the notice asks, yes
			Click("NoticeUI(Clone)/_selectGroup/YES");

			Until(() => c105._skillLevel == 2 && User.bucks < 5000);
			Assert.Equal("2", Text(info + "/_playerSP"));
			// Zeroing the values locally means the health 1, stat 2 and skill 2 read back below
			// can only come from the server.
			c105._hpPoint = c105._skillLevel = 0;								// what the server kept
			Net.SendUserCharInfo();
			Until(() => c105._hpPoint == 1 && c105._statPoint == 2 && c105._skillLevel == 2);
		}

		[Fact]
		public void EquipWeaponPartAndTalisman()
		{
			const string info = "UI_LOBBY/Squad/Char", list = "UI_LOBBY/Squad/EquipList", talismans = "UI_LOBBY/Squad/Talisman";
			int weapon = Give(2, "WEAPON", ("ID", 209), ("CHARID", 0), ("A", 300), ("AM", 100), ("C", 100), ("R", 100), ("D", 100), ("GRADE", 2), ("RANK", 1));
			// A WEAPONUID of -1 means the part is on no weapon.
			int part = Give(4, "PARTS", ("ID", 521), ("WEAPONUID", -1), ("VALUE", 150), ("GRADE", 1), ("RANK", 1));	// a scope
			int worn = Give(5, "TALISMAN", ("ID", 2), ("USEUID", 101), ("GRADE", 1), ("RANK", 1));	// the leader's talisman until now
			int talisman = Give(5, "TALISMAN", ("ID", 1), ("USEUID", 0), ("GRADE", 1), ("RANK", 1));
			LobbyEquipItem Tile(int uid) => Tiles<LobbyEquipItem>(list + "/_gridItem").First(t => t.itemUID == uid);
			sPlayerInfo leader = User.GetPlayer(User.GetPlayerIndex(101));

			Click("UI_LOBBY/Squad/_playerPick0");								// the leader's card, its "info", then "equip"
			Click("UI_LOBBY/Squad/_playerMenu0/CharInfo");
			Click(info + "/OnClickEQUIP_MODE");
			Click(info + "/ResetListWeapon");
			Tile(weapon).SendMessage("OnClick");
			Click(list + "/_equipBtn");
			// The used marker shows only once the list is redrawn on the answer, which is why this
			// is waited for.
			Until(() => Tile(weapon)._itemImageUsed.gameObject.activeSelf);	// the list, redrawn on the server's answer
			Assert.Equal(weapon, leader._weapon1ID);
			Click(info + "/ResetListParts1");									// scopes
			Tile(part).SendMessage("OnClick");
			Click(list + "/_equipBtn");
			Until(() => Tile(part)._itemImageUsed.gameObject.activeSelf);
			Click(info + "/OnClickTALISMAN_MODE");
			Tiles<LobbyTalismanItem>(talismans + "/_gridItem").First(t => t.itemID == talisman).SendMessage("OnClick");
			Click(talismans + "/_equipBtn");

			Until(() => leader._talismanUID == talisman);
			Assert.Equal(Desc(60026), Text(talismans + "/_equipBtn"));			// now "unequip"
			// Clearing the items and the leader's equipment before reloading means every value
			// checked below comes from the server.
			User.GetItems().Clear();											// what the server kept
			leader._talismanUID = leader._weapon1ID = -1;
			Net.SendUserItemInfo();
			Until(() => leader._talismanUID == talisman);
			Assert.Equal(weapon, leader._weapon1ID);
			Assert.Equal(part, ((WeaponItem)User.GetItems()[weapon])._parts0UID);
			Assert.Equal(0, ((TalismanItem)User.GetItems()[worn])._useUID);			// it came off
		}

		[Fact]
		public void OpenRandomBox()
		{
			Click("UI_COMMON/Shop");
			Click("UI_SHOP/RandomBox/BuyItemWeapon1");							// product 13: a weapon box, opened at once

			UI_Popup_Item shown = null;
			Until(() => (shown = Player.Scene.Find("UIPageManager/UI_Popup_Item")?.GetComponent<UI_Popup_Item>()) != null
				&& User.GetItems().ContainsKey(shown.uid));
			var weapon = (WeaponItem)User.GetItems()[shown.uid];
			// The box costs 1000 bucks. Its count stays 0 because it is opened as soon as it is
			// bought.
			Assert.Equal(4000, User.bucks);
			Assert.Equal(0, User.wbox1_Cnt);
			Assert.Equal(Desc(CSVLoader<WeaponTable>.instance.GetData()[weapon._weaponID].nameID), Text("UI_SHOP/ItemPopup/_ItemInfoPopup/ItemName"));
		}

		[Fact]
		public void BuyABoxAfterCancellingAnother()
		{
			var before = User.GetItems().Keys.ToHashSet();
			Click("UI_COMMON/Shop");
			Click("UI_SHOP/Boxes/BuyItemWeapon1");							// product 13: the notice asks, cancel
			Click("NoticePopup(Clone)/Cancel");
			Click("UI_SHOP/Boxes/BuyItemParts1");							// product 16: the notice asks, OK
			Click("NoticePopup(Clone)/OK_Right");

			// The cancelled box charges nothing, so only one box's 1000 comes off the 5000.
			Until(() => User.GetItems().Keys.Any(k => !before.Contains(k)) && User.bucks == 4000);
			// Single requires that exactly one item is new.
			Assert.IsType<PartsItem>(User.GetItems().Single(p => !before.Contains(p.Key)).Value);	// the parts box, opened: one part
			Assert.Equal(0, User.wbox1_Cnt);
			Assert.Equal(0, User.pbox1_Cnt);
		}

		[Fact]
		public void OpenASupplyBoxOfParts()
		{
			const string page = "UI_SHOP/Inventory/SupplyBoxList";
			var box = new ItemsDataPacket();
			box.addItem(ItemsDataPacket.OPERATOR_SET, 1, (int)E_NORDEREN_ITEM_USERDATA.E_ITEM_PARTSBOX1_CNT, 0, 1);			// a parts box, as a mission's reward leaves one
			Send(box);
			Net.SendUserDataInfo();
			Until(() => User.pbox1_Cnt == 1);
			Click("UI_COMMON/Shop");											// the inventory's supply boxes, listed as it opens
			Tiles<InvenItem>(page + "/_gridItem").Single(t => t.itemType == 4).SendMessage("OnClick");
			Click(page + "/_useBtn");

			PartsItem part = null;
			Until(() => (part = TakeItemUI.instance?.item as PartsItem) != null);
			int[] picture = new int[4];											// its picture: the weapon it fits, that part (type 0-3,
			picture[CSVLoader<PartsTable>.instance.GetData()[part._partsID].type] = 2;	// 0 a scope) upgraded, the others hidden
			// A scope, which is type 0, gives {2, 0, 0, 0}.
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<WeaponObject>(), w => w._partsLevel.SequenceEqual(picture));
		}

		[Fact]
		public void ClaimADispatchReward()
		{
			var job = Object(9, "DISPATCH", ("DTIME", 60), ("SQUADID", 102), ("RESULTID", 1), ("LEVEL", 0));	// character 102 left an hour
			// The job is given a start an hour back in ticks, so its 60 s are long over.
			job.setDataToLong("CTIME", DateTime.Now.AddHours(-1).Ticks);									// ago on a 60 s job (reward row 1)
			Send(Objects(job));
			Net.SendUserMissionTileInfo(1, 1, 1, 1);							// and a mission on the map, which is not shown
			Net.SendUserMissionTileInfo();
			Net.SendUserDispatchInfo();
			Until(() => UserDataMgr.instance.dispatchInfo.Count == 1 && UserDataMgr.instance.missionInfo.Count == 1);
			const string chip = "UI_COMMON/DispatchMenu/Chip1", result = "UI_COMMON/MissionResult";
			Until(() => At<UISprite>(chip).spriteName == "collect_chip");		// back, waiting to be collected

			Click(chip);

			Assert.Equal("300", Text(result + "/_ResultInfo/Bucks_txt"));
			Assert.Equal("100", Text(result + "/_ResultInfo/XP_txt"));
			// The dispatch reward pays 300 bucks: 5000 becomes 5300.
			Until(() => User.bucks == 5300);
			Click(result + "/OK");
			Until(() => UserDataMgr.instance.dispatchInfo.Count == 0 && Player.Scene.Find(chip) == null);
			sPlayerInfo member = User.GetPlayer(User.GetPlayerIndex(102));
			member._exp = 0;													// what the server kept
			Net.SendUserDispatchInfo();
			Net.SendUserCharInfo();
			Until(() => member._exp == 100);
			Assert.Empty(UserDataMgr.instance.dispatchInfo);
		}

		[Fact]
		public void ClaimAnAchievement()
		{
			var kills = new ItemsDataPacket();
			kills.addItem(ItemsDataPacket.OPERATOR_SET, 3, 11, 0, 10);					// play data 11 at 10: achievement 1 done
			Send(kills);
			Net.SendUserAchievementInfo();
			Net.SendUserAchievementRewardInfo();
			Until(() => User.achievementInfo[1].complete);
			const string popup = "UIPageManager/UI_Popup_Achievements", first = popup + "/grid/AchieveItem(Clone)#1";

			Click("UIPageManager/PopupAchievements");
			// One of the three achievements is done.
			Assert.Equal("1/3", Text(popup + "/count"));
			Assert.Equal("100", Text(first + "/RewardCount"));
			Assert.Equal("Kill zombies", Text(first + "/conditionDesc"));				// what it asks (play data 11: kills)
			Click(first + "/Reward/rewardButton");

			// The achievement pays 100 bucks: 5000 becomes 5100.
			Until(() => User.achievementInfo[1].reward && User.bucks == 5100);			// product 33 paid it
			Assert.NotNull(Player.Scene.Find(first + "/Received"));						// the list, redrawn
			Assert.Null(Player.Scene.Find(first + "/Reward"));
			User.achievementInfo[1].reward = false;										// what the server kept
			Net.SendUserAchievementRewardInfo();
			Until(() => User.achievementInfo[1].reward);
		}

		[Fact]
		public void ShowTheRankList()
		{
			// The rival has its own sign-in, and passing its auth sends its packets as that
			// player.
			string rival = Session.SignIn("rival");										// another player, who scored more
			var rivalName = new UserDataPacket();
			rivalName.setNickName("Rival");
			Send(rivalName, rival);
			Net.SendUserInfoChange("Me", "", 0);
			foreach (var (auth, points) in new[] { (rival, 1200), (UserDataMgr.instance.userInfo.userAuthID, 900) })
			{
				var score = new RankDataPacket();										// as a survival game's result sends it (rank 1)
				score.addRank(1, points);
				Send(score, auth);
			}
			const string pve = "UIPageManager/UI_Battle_PVE";

			Click("UIPageManager/PageSelectPVE");

			// With 900 against 1200 the user ranks 2nd, and the rows are ordered by score, highest
			// first.
			Until(() => Tiles<UIRankItem>(pve + "/worldGrid").Count() == 2 && Text(pve + "/rank") == "2");
			UIRankItem[] rows = Tiles<UIRankItem>(pve + "/worldGrid").ToArray();
			Assert.Equal(new[] { "Rival", "Me" }, rows.Select(r => r.nickName.text));
			Assert.Equal(new[] { "1200", "900" }, rows.Select(r => r.score.text));
			Assert.Equal(new[] { "1st", "2nd" }, rows.Select(r => r.rank.text));
			Assert.Equal(2, User.pveWorldRank.Count);
		}
	}
}
