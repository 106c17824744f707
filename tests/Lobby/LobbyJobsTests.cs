using System;
using System.Collections.Generic;
using System.Linq;
using Jalvalio.Data;
using Jalvalio.Packet;
using UnityEngine;
using Xunit;

namespace Tests.Lobby
{
	/// <summary>The lobby's jobs, each through its real screen as the scene drives it (NGUI clicks), against the server
	/// stand-in; the answer comes back into UserDataMgr and the screen's labels.</summary>
	public class LobbyJobsTests : LobbyWorld
	{
		static string CharName(int charID) => CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<CharTable>.instance.GetData()[charID].name_Id].desc;

		[Fact]
		public void SquadSlotChange()
		{
			var list = Build<UISquad_List>();
			list._items = new[] { Build<UISquad_Item>("c0"), Build<UISquad_Item>("c1"), Build<UISquad_Item>("c2"), Build<UISquad_Item>("c3"), Build<UISquad_Item>("c4") };
			list.SendMessage("OnRecvCharacterALL");
			var slots = Build<UILobby_squadSlot>("_Team", false);
			foreach (UISprite pic in new[] { slots._Pic1, slots._Pic2, slots._Pic3, slots._Pic4 }) pic.gameObject.AddComponent<BoxCollider>();
			foreach (UISprite sel in new[] { slots.imgSel01, slots.imgSel02, slots.imgSel03, slots.imgSel04 }) sel.gameObject.AddComponent<TweenAlpha>();
			slots.btnAdd.AddComponent<BoxCollider>();
			slots.gameObject.SetActive(true);
			PlayerLoop.Frame();

			list._items[4].SendMessage("OnClick");									// pick character 105 in the list
			var add = slots.btnAdd.AddComponent<UIButtonMessage>();
			add.target = slots.gameObject; add.functionName = "SquadSelect";
			add.SendMessage("OnClick");												// "add to squad"
			var pic3 = slots._Pic3.gameObject.AddComponent<UIButtonMessage>();
			pic3.target = slots.gameObject; pic3.functionName = "ChangeSquad";
			pic3.SendMessage("OnClick");											// the third slot

			Until(() => User.GetSlot(2)._charID == 105 && slots._Name3.text == CharName(105));
		}
	
		static void Click(GameObject button, GameObject target, string function)
		{
			var message = button.GetComponent<UIButtonMessage>() ?? button.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = function;
			button.SendMessage("OnClick");
		}

		[Fact]
		public void PointShopBuy()
		{
			var top = Build<UILobby_top>();
			var store = Build<UI_Store_Bucks>();
			PlayerLoop.Frame();

			Click(new GameObject("BuyItem1"), store.gameObject, "BuyItem1");	// product 1: 5000 bucks for 10 gold

			Until(() => User.bucks == 10000 && top.bucks.text == "10000");
			Assert.Equal(990, User.gold);
			Assert.Equal("990", top.cash.text);
		}

		[Fact]
		public void CashPurchaseStaysUnpaid()
		{
			var shop = Shop();
			var gold10 = Build<BillingButtonCommend>("gold_10");
			gold10._ItemType = UI_SHOP.BILLINGITEM_TYPE.GOLD_10;
			PlayerLoop.Frame();

			Click(gold10.gameObject, shop.gameObject, "PurchaseItem");
			Net.SendUserDataInfo();
			PlayerLoop.Frames(30);

			Assert.Equal("gold_10", shop.PurchasItemID);
			Assert.Equal(1000, User.gold);					// the store answered unpaid: nothing granted
		}

		[Fact]
		public void OptionChange()
		{
			var option = Build<LobbyOptionUI>("Option", false);
			foreach (GameObject b in new[] { option._btnBGMSound, option._btnEffectSound, option._btnSetQuality }) b.AddComponent<UIImageButton>();
			option.gameObject.SetActive(true);
			FMOD_Manager.instance.playBGM_Path_Find("event:/BGM/BGM");
			bool before = GameOption.instance.bBGMSound;

			Click(option._btnBGMSound, option.gameObject, "OnBGM");

			Assert.Equal(!before, GameOption.instance.bBGMSound);
			Assert.Equal(before ? "off_btn_nor" : "on_btn_nor", option._btnBGMSound.GetComponent<UIImageButton>().normalSprite);
			Assert.Equal(before, FMOD_Manager.instance.FindPlayingBGMEngine() == null);
			Click(option._btnBGMSound, option.gameObject, "OnBGM");			// and back
			Assert.Equal(before, GameOption.instance.bBGMSound);
		}

		[Fact]
		public void MissionStartSpendsHearts()
		{
			var zone = Build<UI_LOBBY_SingleZone>("UI_SINGLEZONE", false);
			var easy = Build<UI_LOBBY_Missionbutton>("Easy", false);
			easy._MissionLevel = Zombie.MISSION_LEVEL.EASY_;
			easy.gameObject.AddComponent<UIToggle>().value = true;
			easy.gameObject.SetActive(true);

			easy.ClickMission(easy.gameObject);							// the easy toggle: a mission of that level
			zone.SelectMission();										// start

			Until(() => User.cannedFood == 15);
			Assert.Equal(Zombie.MISSION_LEVEL.EASY_, Zombie.instance._CurMissionLevel);
			Assert.Equal(CSVLoader<MissionMapTable>.instance.GetData()[Zombie.instance._CurMissionMapID].MapSceneName, Application.loadedLevelName);
			User.cannedFood = 0;
			Net.SendUserDataInfo();										// the server kept it
			Until(() => User.cannedFood == 15);
		}
	
		[Fact]
		public void SellAnItem()
		{
			var spare = new global::Jalvalio.Packet.ObjectDataPacket();
			var w = new global::Jalvalio.Data.ObjectInfo(2, "WEAPON");
			foreach (var kv in new[] { ("ID", 208), ("CHARID", 0), ("A", 100), ("AM", 0), ("C", 100), ("R", 0), ("D", 0), ("GRADE", 1), ("RANK", 1) }) w.setDataToInt(kv.Item1, kv.Item2);
			spare.addObjectNew(w);
			Send(spare);
			Net.SendUserItemInfo();
			int uid = -1;
			Until(() => (uid = FreeWeapon()) > 0);
			WeaponPrefabs();
			var page = Build<WeaponListPage>("WeaponList", false);
			page._gridItem.itemPrefab = Build<InvenItem>("InvenTile").gameObject;
			page._gridItem.gameObject.AddComponent<UIGrid>();
			page._scrollView.AddComponent<BoxCollider>();
			page._optionLabel = new[] { new GameObject("o0").AddComponent<UILabel>(), new GameObject("o1").AddComponent<UILabel>(), new GameObject("o2").AddComponent<UILabel>() };
			page.gameObject.SetActive(true);
			page.gameObject.SetActive(false);										// its page left and shown again: the list is redrawn
			page.gameObject.SetActive(true);
			PlayerLoop.Frame();

			Tiles<InvenItem>(page._gridItem).First(t => t.itemUID == uid).SendMessage("OnClick");	// the item's tile
			Assert.Equal(uid, page.selectItemUID);
			Click(page._saleBtn.gameObject, page.gameObject, "OnClickSaleItem");

			Until(() => !User.GetItems().ContainsKey(uid));
			Assert.Equal(5100, User.bucks);
			Assert.Equal(-1, page.selectItemUID);
		}

		/// <summary>One more item in the user's store on the server, loaded as the game loads items; gives its uid.</summary>
		static int Give(int type, string name, params (string Key, int Value)[] data)
		{
			var packet = new ObjectDataPacket();
			var item = new ObjectInfo(type, name);
			foreach (var (key, value) in data) item.setDataToInt(key, value);
			packet.addObjectNew(item);
			var before = new HashSet<int>(User.GetItems().Keys);
			Send(packet);
			Net.SendUserItemInfo();
			int uid = -1;
			Until(() => (uid = User.GetItems().Keys.FirstOrDefault(k => !before.Contains(k), -1)) > 0);
			return uid;
		}

		static IEnumerable<T> Tiles<T>(Component grid) where T : Component
			=> Enumerable.Range(0, grid.transform.childCount).Select(i => grid.transform.GetChild(i).GetComponent<T>()).Where(t => t != null);

		static T Child<T>(GameObject parent, string name) where T : Component
		{
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		/// <summary>The weapon prefabs (WeaponTable.prefabPath) as they hold their WeaponObject.</summary>
		static void WeaponPrefabs()
		{
			foreach (WeaponTable.sData w in CSVLoader<WeaponTable>.instance.GetData().Values) Tests.InGame.Battle.Prefab(w.prefabPath, p => p.AddComponent<WeaponObject>());
		}

		/// <summary>The shop page, its item tab (three panels) open.</summary>
		static UI_SHOP Shop(params GameObject[] itemTab)
		{
			var shop = Build<UI_SHOP>(active: false);
			shop.ItemShopBtns = itemTab.Concat(Enumerable.Range(itemTab.Length, 3 - itemTab.Length).Select(i => new GameObject("ItemShop" + i))).ToArray();
			shop.GoldShopBtns = shop.BucksShopBtns = shop.HeartShopBtns = new GameObject[0];
			shop.gameObject.SetActive(true);
			return shop;
		}

		static UIPageManager Pages(GameObject[] pages, GameObject[] popups)
		{
			var manager = Build<UIPageManager>(active: false);
			manager.UIPages = pages.ToList();
			manager.UIPops = popups.ToList();
			manager.gameObject.SetActive(true);
			PlayerLoop.Frame();
			return manager;
		}

		[Fact]
		public void EquipWeaponPartAndTalisman()
		{
			int weapon = Give(2, "WEAPON", ("ID", 204), ("CHARID", 0), ("A", 300), ("AM", 100), ("C", 100), ("R", 100), ("D", 100), ("GRADE", 2), ("RANK", 1));
			int part = Give(4, "PARTS", ("ID", 502), ("WEAPONUID", -1), ("VALUE", 150), ("GRADE", 1), ("RANK", 1));
			int worn = Give(5, "TALISMAN", ("ID", 2), ("USEUID", 101), ("GRADE", 1), ("RANK", 1));	// the leader's talisman until now
			int talisman = Give(5, "TALISMAN", ("ID", 1), ("USEUID", 0), ("GRADE", 1), ("RANK", 1));
			WeaponPrefabs();
			var squad = Build<LobbySquad>("Squad", false);
			var list = Build<LobbyEquipList>("EquipList", false);
			var lobbyChar = Build<LobbyChar>("Char", false);
			var talismans = Build<LobbyTalisman>("Talisman", false);
			squad._backBtn.AddComponent<UIButtonMessage>();
			squad._mode[1] = list.gameObject; squad._mode[2] = lobbyChar.gameObject; squad._mode[3] = talismans.gameObject;
			var equipTile = Build<LobbyEquipItem>("EquipTile");
			equipTile._optionName = Enumerable.Range(0, 5).Select(i => Child<UILabel>(equipTile.gameObject, "name" + i)).ToArray();
			equipTile._optionValue = Enumerable.Range(0, 5).Select(i => Child<UILabel>(equipTile.gameObject, "value" + i)).ToArray();
			var talismanTile = Build<LobbyTalismanItem>("TalismanTile");
			talismanTile._talismanImage.atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
			list._gridItem.itemPrefab = equipTile.gameObject;
			talismans._gridItem.itemPrefab = talismanTile.gameObject;
			foreach (var go in new[] { equipTile.gameObject, talismanTile.gameObject, list._equipBtn, talismans._equipBtn }) go.AddComponent<UIButtonMessage>();
			foreach (var go in new[] { list._equipBtn, talismans._equipBtn }) go.AddComponent<UILabel>();
			foreach (var go in new[] { list._scrollView, talismans._scrollView }) go.AddComponent<BoxCollider>();
			squad.gameObject.SetActive(true);
			PlayerLoop.Frame();
			LobbyEquipItem Tile(int uid) => Tiles<LobbyEquipItem>(list._gridItem).First(t => t.itemUID == uid);
			sPlayerInfo leader = User.GetPlayer(User.GetPlayerIndex(101));

			Click(new GameObject("Char1"), squad.gameObject, "OnClickChar1");			// the leader's card, its "info", then "equip"
			Click(new GameObject("CharInfo"), squad.gameObject, "OnClickCharInfo");
			Click(new GameObject("Equip"), squad.gameObject, "OnClickEQUIP_MODE");
			Click(new GameObject("WeaponTab"), lobbyChar.gameObject, "ResetListWeapon");
			Tile(weapon).SendMessage("OnClick");
			list._equipBtn.SendMessage("OnClick");
			Until(() => Tile(weapon)._itemImageUsed.gameObject.activeSelf);			// the list, redrawn on the server's answer
			Assert.Equal(weapon, leader._weapon1ID);
			Click(new GameObject("PartsTab2"), lobbyChar.gameObject, "ResetListParts2");
			Tile(part).SendMessage("OnClick");
			list._equipBtn.SendMessage("OnClick");
			Until(() => Tile(part)._itemImageUsed.gameObject.activeSelf);
			Click(new GameObject("TalismanTab"), squad.gameObject, "OnClickTALISMAN_MODE");
			Tiles<LobbyTalismanItem>(talismans._gridItem).First(t => t.itemID == talisman).SendMessage("OnClick");
			talismans._equipBtn.SendMessage("OnClick");

			Until(() => leader._talismanUID == talisman);
			Assert.Equal(CSVLoader<GameTextTable>.instance.GetData()[60026].desc, talismans._equipBtn.GetComponent<UILabel>().text);	// now "unequip"
			User.GetItems().Clear();													// what the server kept
			leader._talismanUID = leader._weapon1ID = -1;
			Net.SendUserItemInfo();
			Until(() => leader._talismanUID == talisman);
			Assert.Equal(weapon, leader._weapon1ID);
			Assert.Equal(part, ((WeaponItem)User.GetItems()[weapon])._parts1UID);
			Assert.Equal(0, ((TalismanItem)User.GetItems()[worn])._useUID);				// it came off
		}

		[Fact]
		public void OpenRandomBox()
		{
			WeaponPrefabs();
			var boxPopup = Build<UI_ITEM_POPUP>("ItemPopup", false);
			foreach (string label in new[] { "ItemName", "ItemType", "ATK_Txt", "AMM_Txt", "RNG_Txt", "CRT_Txt" }) Child<UILabel>(boxPopup._ItemInfoPopup, label);
			Child<UISprite>(boxPopup._ItemInfoPopup, "ItemSprite");
			Child<UISprite>(boxPopup._OpenPopup, "BoxSprite");
			var itemPopup = Build<UI_Popup_Item>("UI_Popup_Item", false);
			var store = Build<UI_Store_RandomBox>("ItemShop0", false);
			Shop(store.gameObject)._UIITEMPOPUP = boxPopup.gameObject;				// the shop's item tab holds the box store
			Pages(new GameObject[0], new[] { itemPopup.gameObject });

			Click(new GameObject("WeaponBox"), store.gameObject, "BuyItemWeapon1");		// product 13: a weapon box, opened at once

			Until(() => itemPopup.gameObject.activeSelf && User.GetItems().ContainsKey(itemPopup.uid));
			var weapon = (WeaponItem)User.GetItems()[itemPopup.uid];
			Assert.Equal(4960, User.bucks);
			Assert.Equal(0, User.wbox1_Cnt);
			Assert.True(boxPopup.gameObject.activeSelf);
			Assert.Equal(CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<WeaponTable>.instance.GetData()[weapon._weaponID].nameID].desc,
				boxPopup._ItemInfoPopup.transform.FindChild("ItemName").GetComponent<UILabel>().text);
		}

		[Fact]
		public void ClaimADispatchReward()
		{
			var dispatch = new ObjectDataPacket();									// character 102 left an hour ago on a 60 s job (reward row 1)
			var job = new ObjectInfo(9, "DISPATCH");
			job.setDataToLong("CTIME", DateTime.Now.AddHours(-1).Ticks);
			foreach (var (key, value) in new[] { ("DTIME", 60), ("SQUADID", 102), ("RESULTID", 1), ("LEVEL", 0) }) job.setDataToInt(key, value);
			dispatch.addObjectNew(job);
			Send(dispatch);
			Net.SendUserDispatchInfo();
			Until(() => UserDataMgr.instance.dispatchInfo.Count == 1);
			var result = Build<AutomateMissionResultInfo>("MissionResult", false);
			foreach (string label in new[] { "Name_txt", "Level_txt", "NextLevel" }) Child<UILabel>(result._SquadInfo, label);
			foreach (string sprite in new[] { "CharSprite", "Class_tex", "LevelUp_tex" }) Child<UISprite>(result._SquadInfo, sprite);
			foreach (string label in new[] { "XP_txt", "Bucks_txt" }) Child<UILabel>(result._ResultInfo, label);
			foreach (GameObject item in new[] { result._ResultItemInfo_1, result._ResultItemInfo_2 }) { item.AddComponent<UISprite>(); Child<UILabel>(item, "Name"); }
			var chip = Build<DispatchInfoObject>("Chip", false);
			chip.gameObject.AddComponent<UISprite>();
			chip.gameObject.AddComponent<UIButton>();
			chip._AutomateMissionResultInfo = result.gameObject;
			var menu = Build<UI_MAPZONE_DispatchMenu>("DispatchMenu", false);
			menu.gameObject.AddComponent<SpringPosition>();
			menu._DispatchInfoObj = new[] { chip.gameObject };
			new GameObject("UI_COMMON").AddComponent<UI_COMMON>()._DispatchMenu = menu;
			menu.gameObject.SetActive(true);
			PlayerLoop.Frame();
			Assert.Equal("collect_chip", chip.GetComponent<UISprite>().spriteName);		// back, waiting to be collected

			Click(chip.gameObject, chip.gameObject, "OnComplete");

			Assert.True(result.gameObject.activeSelf);
			Assert.Equal("300", result._ResultInfo.transform.FindChild("Bucks_txt").GetComponent<UILabel>().text);
			Assert.Equal("100", result._ResultInfo.transform.FindChild("XP_txt").GetComponent<UILabel>().text);
			Until(() => User.bucks == 5300);
			Click(new GameObject("OK"), result.gameObject, "BtnOK");
			Until(() => UserDataMgr.instance.dispatchInfo.Count == 0 && !chip.gameObject.activeSelf);
			sPlayerInfo member = User.GetPlayer(User.GetPlayerIndex(102));
			member._exp = 0;															// what the server kept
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
			var tile = Build<UIAchieveItem>("AchieveItem");
			tile.group = new[] { "Progress", "Reward", "Received" }.Select(n => Child<UISprite>(tile.gameObject, n).gameObject).ToArray();
			tile.rewardName = new UILabel[0];
			tile.rewaedIcon = new UISprite[0];
			tile.rewaedCount = new[] { Child<UILabel>(tile.gameObject, "Count") };
			var popup = Build<UIPopupAchieve>("UI_Popup_Achievements", false);
			popup.gridItem = tile.gameObject;
			var pages = Pages(new GameObject[0], new[] { popup.gameObject });

			Click(new GameObject("Achievements"), pages.gameObject, "PopupAchievements");
			Assert.Equal("1/3", popup.count.text);
			UIAchieveItem first = Tiles<UIAchieveItem>(popup.grid).First();
			Assert.Equal("100", first.rewaedCount[0].text);
			Click(first.rewardButton.gameObject, first.gameObject, "OnClickReward");

			Until(() => User.achievementInfo[1].reward && User.bucks == 5100);			// product 33 paid it
			first = Tiles<UIAchieveItem>(popup.grid).First();
			Assert.True(first.group[2].activeSelf);
			Assert.False(first.group[1].activeSelf);
			User.achievementInfo[1].reward = false;										// what the server kept
			Net.SendUserAchievementRewardInfo();
			Until(() => User.achievementInfo[1].reward);
		}

		[Fact]
		public void ShowTheRankList()
		{
			var rival = new LoginPacket();												// another player, who scored more
			rival.setAuthtype(1);
			rival.setLoginid("rival");
			rival.setLoginps("rival");
			Send(rival);
			var rivalName = new UserDataPacket();
			rivalName.setNickName("Rival");
			Send(rivalName, rival.getAuthID());
			Net.SendUserInfoChange("Me", "", 0);
			foreach (var (auth, points) in new[] { (rival.getAuthID(), 1200), (UserDataMgr.instance.userInfo.userAuthID, 900) })
			{
				var score = new RankDataPacket();										// as a survival game's result sends it (rank 1)
				score.addRank(1, points);
				Send(score, auth);
			}
			var pve = Build<UIBattlePVE>("UI_Battle_PVE", false);
			pve.gridItem = Build<UIRankItem>("RankItem").gameObject;
			var pages = Pages(new[] { pve.gameObject }, new GameObject[0]);

			Click(new GameObject("Survival"), pages.gameObject, "PageSelectPVE");

			Until(() => pve.worldGrid.transform.childCount == 2 && pve.rank.text == "2");
			UIRankItem[] rows = Tiles<UIRankItem>(pve.worldGrid).ToArray();
			Assert.Equal(new[] { "Rival", "Me" }, rows.Select(r => r.nickName.text));
			Assert.Equal(new[] { "1200", "900" }, rows.Select(r => r.score.text));
			Assert.Equal(new[] { "1st", "2nd" }, rows.Select(r => r.rank.text));
			Assert.Equal(2, User.pveWorldRank.Count);
		}

		static int FreeWeapon()
		{
			foreach (var item in User.GetItems())
				if (item.Value is WeaponItem weapon && weapon._weaponID == 208) return item.Key;
			return -1;
		}
	}
}
