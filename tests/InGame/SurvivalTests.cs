/*
 * Opens a survival battle with a four-character squad and waits until the current wave's first
 * zombie count is on the field, all hunting the leader. With nobody shooting, it checks that the
 * leader takes damage and that the battle ends in a failed result screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.InGame
{
	public class SurvivalTests : BattleTest
	{
		[Fact]
		public void TheWaveRisesAroundTheSquadHuntsTheLeaderAndWhenItsTimeRunsOutTheGameEndsInItsResult()
		{
			Battle.Open(E_PLAY_MODE.E_PLAY_SURVIVAL, (101, 209), (102, 205), (103, 212), (104, 204));
			PCController leader = Battle.Leader;
			int wave = ZombieWave.instance.GetCurWaveData().npcCount[0];
			Assert.True(Battle.Until(() => NPCManager.instance.GetNPCCount() == wave));
			// Only the zombies present now are checked below; any risen later are not in this
			// array.
			NPCController[] zombies = Object.FindObjectsOfType<NPCController>();
			Assert.Equal(wave, zombies.Length);
			Assert.True(Battle.Until(() => zombies.All(z => z.ai.attackTarget == leader.gameObject)));

			// Nobody shoots: the zombies' swings hurt the leader, and the wave's time (ZombieWave) runs out.
			float health = leader.GetEnergy();
			Assert.True(Battle.Until(() => leader.GetEnergy() < health));
			// The run fails rather than clears because no zombie is killed; the wait allows up to
			// 60 s for the wave's time to run out.
			Assert.True(Battle.Until(() => Zombie.instance._IsMissionResult == Zombie.MISSION_RESULT.FAIL, 60));
			Assert.True(Battle.Until(() => Application.loadedLevelName == "result_Test" && Object.FindObjectOfType<ResultSceneUI>()?._ResultLogo.spriteName != null));
			Assert.Equal("fail_result_popup", Object.FindObjectOfType<ResultSceneUI>()._ResultLogo.spriteName);
			Assert.Empty(PlayerLoop.Exceptions);
		}
	}
}
