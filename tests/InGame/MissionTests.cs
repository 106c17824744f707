using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.InGame
{
	public class MissionTests : IDisposable
	{
		readonly GameServer.Server server = GameServer.Server.Start(0);

		public void Dispose()
		{
			PlayerLoop.Reset();
			server.Stop();
		}

		static UserGameInfo User => UserDataMgr.instance.userGameInfo;

		// A new user through the start chain (title, naming, lobby) against the server stand-in.
		void LogIn(string id)
		{
			PlayerLoop.Reset();
			Battle.Prefab("Prefab/GAv3", p => p.AddComponent<GoogleAnalyticsV3>());
			PlayerLoop.SceneLoader = Player.Scene.Load;
			KakaoNativeExtension.Instance.userId = id;
			Application.LoadLevel("title");
			PlayerLoop.Frame();
			var config = (VGConfig)typeof(NordeRenProtocol).GetField("_VGConfig", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(NordeRenProtocol.instance);
			config.port = server.Port.ToString();
			Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "admin"));
			GameObject.Find("Input").SendMessage("OnInput", id);
			GameObject.Find("NickNameNext").SendMessage("OnClick");
			Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "_lobby" && User.missionTimeUID != 0));
		}

		[Fact]
		public void ClearingAKillMissionSendsTheResultToTheServerAndItsMoneyLandsInTheUsersData()
		{
			LogIn("mission-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			int bucks = User.bucks;
			int reward = CSVLoader<RandomMissionRewardTable>.instance.GetData()[CSVLoader<MissionTypeTable>.instance.GetData()[1].Reward].Money;

			// The single zone's start (UI_SINGLEZONE): a kill mission (type 1) on map 1, its reward, the battle scene.
			Zombie game = Zombie.instance;
			game.SetPlayMode(E_PLAY_MODE.E_PLAY_RANDOMMISSION);
			game.SetCurrentMissionInfo((Zombie.RANDOMMISSION_TYPE)CSVLoader<MissionTypeTable>.instance.GetData()[1].TypeText, Zombie.MISSION_LEVEL.EASY_, 1, 1);
			game.MissionRewardID = CSVLoader<MissionTypeTable>.instance.GetData()[1].Reward;
			PlayerLoop.SceneLoader = name => { };		// the battle scene's objects are placed here
			LoadingScene.instance.nextScene = "game_Test";
			LoadingScene.instance.run(false);
			PlayerLoop.Frame();
			Assert.Equal("game_Test", Application.loadedLevelName);

			// The mission prefab (MissionTypeTable.TypePath): the kill mission, 2 kills, and the progress window the HUD gives it.
			Battle.Prefab("Prefab/mission/Mission_Type01", p =>
			{
				p.tag = "ADVENTURE";
				Mission_Type01 mission = p.AddComponent<Mission_Type01>();
				mission.clearKillCount = 2;
				GameObject window = new GameObject("ProgressInfoWindow", typeof(ProgressInfoWindow));
				window.GetComponent<ProgressInfoWindow>()._S_Progress = window.AddComponent<UILabel>();
				mission.UIObject = new List<GameObject> { window };
			});
			Battle.Pools();
			MainLogic logic = Battle.Hud();
			PlayerLoop.Frame();
			logic.GameStart();
			Assert.True(Battle.Until(() => logic.adventure.GetComponent<Mission_Type01>() != null && logic.maxKillCount == 2));

			for (int i = 0; i < 2; i++)
			{
				NPCController zombie = Battle.Zombie(new Vector3(5f * i, 0f, 10f));
				Assert.True(Battle.Until(() => zombie.controller.enabled));
				zombie.Hit(1000f, 0f, false);
				Assert.True(Battle.Until(() => logic.GetKillCount() == i + 1));
			}
			Assert.True(Battle.Until(() => game._IsMissionResult == Zombie.MISSION_RESULT.CLEAR));

			NordeRenProtocol.instance.SendUserDataInfo();	// after the result's packets (one request at a time)
			Assert.True(PlayerLoop.RunUntil(() => User.bucks == bucks + reward));
		}
	}
}
