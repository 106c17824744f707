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

			Click(new GameObject("BuyItem1"), store.gameObject, "BuyItem1");	// product 1: 1000 gold for 10 bucks

			Until(() => User.gold == 2000 && top.cash.text == "2000");
			Assert.Equal(4990, User.bucks);
			Assert.Equal("4990", top.bucks.text);
		}

		[Fact]
		public void CashPurchaseStaysUnpaid()
		{
			var shop = Build<UI_SHOP>();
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
			foreach (var kv in new[] { ("ID", 208), ("CHARID", 0), ("A", 100), ("AM", 100), ("C", 100), ("R", 100), ("D", 100), ("GRADE", 1), ("RANK", 1) }) w.setDataToInt(kv.Item1, kv.Item2);
			spare.addObjectNew(w);
			Send(spare);
			Net.SendUserItemInfo();
			int uid = -1;
			Until(() => (uid = FreeWeapon()) > 0);
			var page = Build<WeaponListPage>("WeaponList", false);
			page._scrollView.AddComponent<BoxCollider>();
			page._optionLabel = new[] { new GameObject("o0").AddComponent<UILabel>(), new GameObject("o1").AddComponent<UILabel>(), new GameObject("o2").AddComponent<UILabel>() };
			page.gameObject.SetActive(true);
			PlayerLoop.Frame();

			page.selectItemUID = uid;												// the item's tile was tapped
			Click(page._saleBtn.gameObject, page.gameObject, "OnClickSaleItem");

			Until(() => !User.GetItems().ContainsKey(uid));
			Assert.Equal(5100, User.bucks);
			Assert.Equal(-1, page.selectItemUID);
		}

		static int FreeWeapon()
		{
			foreach (var item in User.GetItems())
				if (item.Value is WeaponItem weapon && weapon._weaponID == 208) return item.Key;
			return -1;
		}
	}
}
