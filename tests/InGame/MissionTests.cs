/*
 * Plays whole missions through the game's own flow: one test logs a new user in against a server
 * started for this test, starts a kill mission from the lobby, holds the attack button until it
 * clears, and checks the result screen and the server's money and rank. It then chains a special
 * assault and a rescue into the same session. The other tests build the record without logging in:
 * a three-member squad fights with its fourth slot empty, and a talisman reward on the result
 * screen shows its stats when pressed.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.InGame
{
	public class MissionTests : BattleTest
	{
		/// <summary>
		/// xUnit makes a new instance for each test and disposes it afterwards, so each test gets
		/// its own server, with no users from earlier tests.
		/// </summary>
		readonly GameServer.Server server = GameServer.Server.Start(0);

		public override void Dispose()
		{
			// The loop and scene loader are cleared first; the server is stopped after them.
			base.Dispose();
			server.Stop();
		}

		static UserGameInfo User => UserDataMgr.instance.userGameInfo;

		// The single zone's start (UI_SINGLEZONE.StartMission) of a mission of the given type on map 1, where the easy
		// button (UI_SINGLEZONE.ResetMissionInfo) would draw one at random.
		static void Start(int type)
		{
			PlayerLoop.Frames(2);											// the lobby's pages have started (UIPageMGR clears the mission)
			MissionTypeTable.sData row = CSVLoader<MissionTypeTable>.instance.GetData()[type];
			Zombie.instance.SetPlayMode(E_PLAY_MODE.E_PLAY_RANDOMMISSION);
			// The mission type's table row supplies the random mission kind, and the same number
			// is the mission ID; the map is always 1, e.g. Start(4) plays row 4 on map 1.
			Zombie.instance.SetCurrentMissionInfo((Zombie.RANDOMMISSION_TYPE)row.TypeText, Zombie.MISSION_LEVEL.EASY_, 1, type);
			UI_SINGLEZONE.instance.StartMission(null);
		}

		/// <summary>
		/// While no mission object exists this returns an empty array, so the Length checks inside
		/// Until keep waiting instead of throwing. Otherwise there is one window for each UIObject
		/// the mission made, in that order.
		/// </summary>
		static ProgressInfoWindow[] Windows() => MainLogic.instance.adventure == null ? new ProgressInfoWindow[0]
			: MainLogic.instance.adventure.GetComponent<Mission_Base>().UIObject.Select(w => w.GetComponent<ProgressInfoWindow>()).ToArray();

		[Fact]
		public void AKillMissionPlayedByTheSquadEndsInItsResultOnTheServerAndOnScreenAndTheNextMissionStarts()
		{
			// An eight-hex-digit suffix from a new Guid gives each run a name not yet on the
			// server.
			Battle.LogIn(server, "mission-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			int bucks = User.bucks;
			// Mission type 1's Reward column selects the reward row, and its Money is the exact
			// amount bucks must grow by later.
			int reward = CSVLoader<RandomMissionRewardTable>.instance.GetData()[CSVLoader<MissionTypeTable>.instance.GetData()[1].Reward].Money;

			Start(1);
			// 3 is the clearKillCount that Battle's Mission_Type01 asset sets.
			Assert.True(Battle.Until(() => Battle.Leader != null && MainLogic.instance.maxKillCount == 3));
			PCController leader = Battle.Leader;
			Assert.Equal(User.GetSlot(0)._charID, leader.UID);
			Assert.True(leader.ai._IsLeader);
			// Members after the first have five seconds to take the leader as the one they follow.
			Assert.True(Battle.Until(() => MainLogic.instance.GetPlayers().Skip(1).All(h => h.GetComponent<AI_SQUAD_NORMAL>().LeaderGameObject == leader.gameObject), 5));
			ProgressInfoWindow window = Windows().Single();

			// The attack button held down: the leader shoots the zombies as they come for the squad.
			GameObject.Find("GameMain/_BtnAttackUI").SendMessage("OnPress", true);
			// If the mission never clears, the message gives the kill count and every exception
			// the loop caught.
			Assert.True(Battle.Until(() => Zombie.instance._IsMissionResult == Zombie.MISSION_RESULT.CLEAR, 60), "kills " + MainLogic.instance.GetKillCount() + "; " + string.Join(" | ", PlayerLoop.Exceptions));
			Assert.Equal("3/3", window._S_Progress.text);
			int score = Zombie.instance.lastScore;

			Assert.True(Battle.Until(() => Application.loadedLevelName == "result_Test" && Object.FindObjectOfType<ResultSceneUI>() != null));
			ResultSceneUI result = Object.FindObjectOfType<ResultSceneUI>();
			Assert.True(Battle.Until(() => result._ResultLogo.spriteName != null));
			Assert.Equal("clear_result_popup", result._ResultLogo.spriteName);
			// "n0" formats with the current culture's group separators and no decimals.
			Assert.Equal(reward.ToString("n0"), result._Bucks_txt.text);
			Assert.Equal(score.ToString("n0"), result._Score_txt.text);
			NordeRenProtocol.instance.SendUserDataInfo();				// the money and the rank (the PVE panel's world list) on the server
			NordeRenProtocol.instance.SendRankInfo(1, global::Jalvalio.Packet.RankInfoPacket.CATEGORY_ALL, 0, 20);
			// The new server holds only this user, so the rank list has exactly one entry once its
			// answer arrives.
			Assert.True(Battle.Until(() => User.bucks == bucks + reward && User.pveWorldRank.Count == 1));
			Assert.Equal(UserDataMgr.instance.userInfo.userNickname, User.pveWorldRank[0].getNickname());
			Assert.Equal(score, User.pveWorldRank[0].getPoint());

			// The next mission in the session: the special assault (type 4), two of the marked zombies to kill.
			result.OnClickConfirm();
			Assert.True(Battle.Until(() => Application.loadedLevelName == "_lobby"));
			Start(4);
			Assert.True(Battle.Until(() => Application.loadedLevelName == "game_Test" && Battle.Leader != null && Windows().Length == 1));
			Mission_Type04 assault = MainLogic.instance.adventure.GetComponent<Mission_Type04>();
			Assert.Equal("zombie_155", Windows()[0]._L_ZombieInfoSprite.spriteName);
			GameObject.Find("GameMain/_BtnAttackUI").SendMessage("OnPress", true);
			Assert.True(Battle.Until(() => Zombie.instance._IsMissionResult == Zombie.MISSION_RESULT.CLEAR, 60));
			// 2 is the clearKillCnt set for zombie_155 in the Mission_Type04 asset.
			Assert.Equal(2, assault.CurRemainZombieCnt);

			// And the rescue under assault (type 5): its kill and its search windows; it clears once both are done.
			Assert.True(Battle.Until(() => Application.loadedLevelName == "result_Test" && Object.FindObjectOfType<ResultSceneUI>() != null));
			Object.FindObjectOfType<ResultSceneUI>().OnClickConfirm();
			Assert.True(Battle.Until(() => Application.loadedLevelName == "_lobby"));
			Start(5);
			// For type 5, window 0 counts kills (goal 2) and window 1 counts places found (goal
			// 1).
			Assert.True(Battle.Until(() => Application.loadedLevelName == "game_Test" && Battle.Leader != null && Windows().Length == 2
				&& Windows()[0]._L_Progress.text == "0/2" && Windows()[1]._S_Progress.text == "0/1"));
			// The leader walks (the move stick pushed) to its one place and stays there, found, while its zombies still stand.
			PCController rescuer = Battle.Leader;
			Vector3 place = MainLogic.instance.adventure.GetComponent<Mission_Type05>().clearTargetPos[0];
			JoystickInput stick = GameObject.Find("moveJoystick").GetComponent<JoystickInput>();
			Assert.True(Battle.Until(() =>
			{
				// Each frame the stick points at the place on the ground plane. With the leader at
				// (0,0,2) and the place at (0,0,5), to is (0,0,3) and the stick is (0,1). Within
				// 0.5 it is released, so the leader stays.
				Vector3 to = place - rescuer.transform.position;
				to.y = 0f;
				stick._position = to.magnitude < 0.5f ? Vector2.zero : new Vector2(to.normalized.x, to.normalized.z);
				return Windows()[1]._S_Progress.text == "1/1";
			}));
			float found = Time.time;
			Assert.True(Battle.Until(() => Time.time > found + 4f));				// longer than it takes to find a place (3 s)
			// Once found, the place keeps counting after the leader has stayed longer than the
			// find time.
			Assert.Equal("1/1", Windows()[1]._S_Progress.text);
			GameObject.Find("GameMain/_BtnAttackUI").SendMessage("OnPress", true);
			Assert.True(Battle.Until(() => Zombie.instance._IsMissionResult == Zombie.MISSION_RESULT.CLEAR, 60));
			// Joining into one string puts any caught exceptions into the failure message.
			Assert.Equal("", string.Join(" | ", PlayerLoop.Exceptions));
		}

		[Fact]
		public void ASquadOfThreeWithItsLastSlotEmptyTakesTheFieldAndShootsWithTheAttackButton()
		{
			Battle.Open(E_PLAY_MODE.E_PLAY_RANDOMMISSION, (101, 209), (102, 205), (104, 204));	// the fourth slot empty (-1)
			GameObject[] squad = MainLogic.instance.GetPlayers().Where(p => p != null).ToArray();
			// The UIDs come back in slot order, with the null for the empty fourth slot dropped.
			Assert.Equal(new[] { 101, 102, 104 }, squad.Select(p => p.GetComponent<PlayerController>().UID));
			Assert.True(Battle.Until(() => squad.Skip(1).All(h => h.GetComponent<AI_SQUAD_NORMAL>().LeaderGameObject == Battle.Leader.gameObject), 5));

			GameObject.Find("GameMain/_BtnAttackUI").SendMessage("OnPress", true);		// the attack button held down
			Assert.True(Battle.Until(() => MainLogic.instance.GetKillCount() > 0, 30), string.Join(" | ", PlayerLoop.Exceptions));
			Assert.Empty(PlayerLoop.Exceptions);
		}

		[Fact]
		public void ATalismanRewardHeldDownOnTheResultScreenShowsItsOwnStats()
		{
			Battle.Record(E_PLAY_MODE.E_PLAY_RANDOMMISSION, (101, 209), (102, 205), (103, 212), (104, 204));
			// The reward is queued before the result scene loads, so that scene picks it up as it
			// builds.
			Zombie.instance.randomreward.Add(new RandomMissionRewardTable.sReward { type = RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_TALISMAN, NO = 1 });
			Application.LoadLevel("result_Test");
			RewardItemPressingInfo reward = null;
			// The lambda stores the found component in reward, so it can be used after the wait.
			Assert.True(Battle.Until(() => (reward = Object.FindObjectOfType<RewardItemPressingInfo>()) != null && reward._ItemType == RewardItemPressingInfo.ITEMTYPE.TALISMAN));
			reward.gameObject.SendMessage("OnPress", true);
			Assert.True(Battle.Until(() => reward._DescObject.activeSelf, 2));
			RewardItemInfo info = reward._DescObject.GetComponent<RewardItemInfo>();
			TalismanStatTable.sData stat = CSVLoader<TalismanStatTable>.instance.GetData()[1];
			// The table's hp, def, cbt and agi are matched, in that order, to the HP, DEF, EVA and
			// REC labels.
			Assert.Equal(new[] { stat.hp, stat.def, stat.cbt, stat.agi }.Select(v => v.ToString()), new[] { info._HP_txt.text, info._DEF_txt.text, info._EVA_txt.text, info._REC_txt.text });
		}
	}
}
