using UnityEngine;
using Xunit;

namespace Tests.InGame
{
	public class ZombieTests
	{
		[Fact]
		public void AZombieFindsChasesAndHitsASquadMember()
		{
			Battle.Open();
			Battle.Hud();
			SubPCController squad = Battle.Squad(Vector3.zero);
			NPCController zombie = Battle.Zombie(new Vector3(8f, 0f, 0f));
			float health = squad.GetEnergy();

			Assert.True(PlayerLoop.RunUntil(() => zombie.ai.attackTarget == squad.gameObject));
			Assert.True(PlayerLoop.RunUntil(() => zombie.animator.GetBool("ATTACK")));
			Assert.Equal(AI_BASE.AISTATE.ATTACK, zombie.ai.state);
			Assert.True(Vector3.Distance(zombie.transform.position, squad.transform.position) <= zombie.ai._attackRange);

			// The swing's clip sends its hit event (a swing can miss: PlayerController's evasion roll).
			Assert.True(PlayerLoop.RunUntil(() => { zombie.SendMessage("eventHit", 0); return squad.GetEnergy() < health; }));
			Battle.EndClip(zombie, "ATTACK");
			PlayerLoop.Frames(5);
			Assert.False(zombie.animator.GetBool("ATTACK"));
		}
	}
}
