using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.InGame
{
	public class SkillTests : BattleTest
	{
		// A zombie risen (NPCController.Spawn) and swinging at the leader.
		static NPCController SwingingAtTheLeader()
		{
			NPCController zombie = null;
			Assert.True(Battle.Until(() => (zombie = Object.FindObjectsOfType<NPCController>().FirstOrDefault(z => z.ai.state == AI_BASE.AISTATE.ATTACK && z.controller.enabled)) != null));
			return zombie;
		}

		static Skilllauncher LeadersSkillButton() => MainLogic.instance.playerUI[0].GetComponent<PlayerInfoUI>()._SkillButton.GetComponent<Skilllauncher>();

		// The battle of that leader and three gunners: once a zombie swings at the leader, the leader's skill button.
		static NPCController LeaderUsesSkillBesideAZombie(int charID, int weaponID)
		{
			Battle.Open(E_PLAY_MODE.E_PLAY_RANDOMMISSION, (charID, weaponID), (101, 209), (104, 204), (105, 208));
			NPCController zombie = SwingingAtTheLeader();
			LeadersSkillButton().SendMessage("LauncherSkill");		// the button's UIButtonMessage
			return zombie;
		}

		[Fact]
		public void TheMartialArtistsSwordCutsDownTheZombieInItsReachAndHisSkillsGhostsStrikeWithTheSwordsPower()
		{
			Battle.Open(E_PLAY_MODE.E_PLAY_RANDOMMISSION, (108, 206), (101, 209), (102, 205), (103, 212));
			// Nobody holds the attack button: only the sword's swings (its attack clip's hit event) cut the zombie.
			NPCController zombie = SwingingAtTheLeader();
			AttackAnimation arm = Battle.Leader.GetComponent<AttackAnimation>();
			Assert.True(Battle.Until(() => { arm.eventHit(0); return zombie.IsDead(); }, 5));

			Skilllauncher button = LeadersSkillButton();
			Assert.IsType<Skill_Sword>(button._skill);
			zombie = SwingingAtTheLeader();
			float health = zombie.GetEnergy();
			button.SendMessage("LauncherSkill");					// the button's UIButtonMessage
			Assert.True(button._fCoolTime > 0f);
			Assert.True(Battle.Until(() => zombie.GetEnergy() < health));
			Artist_ghostEffect[] ghosts = Object.FindObjectsOfType<Artist_ghostEffect>();
			Assert.NotEmpty(ghosts);
			Assert.All(ghosts, ghost => Assert.True(ghost._attack > 0f));		// the sword's attack (Sword.GetAttack) in them
			Assert.Empty(PlayerLoop.Exceptions);
		}

		[Fact]
		public void TheSurvivalistsHunterDogRunsToAZombieAndBitesIt()
		{
			LeaderUsesSkillBesideAZombie(111, 211);
			HunterDogController dog = null;
			Assert.True(Battle.Until(() => (dog = Object.FindObjectOfType<HunterDogController>()) != null, 5));

			// It runs to the nearest zombie, and its attack clip's hit event bites it.
			NPCController bitten = null;
			Assert.True(Battle.Until(() => dog.ai.state == AI_BASE.AISTATE.ATTACK && (bitten = dog.ai.attackTarget.GetComponent<NPCController>()) != null, 5));
			float health = bitten.GetEnergy();
			Assert.True(Battle.Until(() => bitten.GetEnergy() < health, 5));
			Assert.Empty(PlayerLoop.Exceptions);
		}

		[Fact]
		public void TheChefsSawCutsTheZombieBesideHim()
		{
			NPCController zombie = LeaderUsesSkillBesideAZombie(102, 205);	// the saw (Skill_Grinder) with the pizza cutter's power
			float health = zombie.GetEnergy();									// (it cuts from the next frame)
			Assert.True(Battle.Until(() => zombie.GetEnergy() < health, 5));
			Assert.Empty(PlayerLoop.Exceptions);
		}

		[Fact]
		public void TheFirefighterStrikesWithHisAttackUntilHisSkillDoublesItAndAgainWhenItEnds()
		{
			Battle.Open(E_PLAY_MODE.E_PLAY_RANDOMMISSION, (110, 209), (101, 209), (104, 204), (105, 208));	// no weapon is his own: a rifle
			PCController leader = Battle.Leader;
			int attack = leader.GetAttck();
			Assert.True(attack > 0);
			Skilllauncher button = LeadersSkillButton();
			Assert.IsType<Skill_ThrowAxe>(button._skill);
			button.SendMessage("LauncherSkill");					// the button's UIButtonMessage
			Assert.True(Battle.Until(() => leader.GetAttck() == attack * 2, 5));
			Assert.True(Battle.Until(() => leader.GetAttck() == attack, button._skill._fDurationTime + 5));
			Assert.Empty(PlayerLoop.Exceptions);
		}

		[Fact]
		public void TheSoldiersShellFallsWithTheLaunchersPower()
		{
			LeaderUsesSkillBesideAZombie(103, 212);
			CannonBombEffect shell = null;						// dropped at random within 30 m of him (Skill_DBAmmo)
			Assert.True(Battle.Until(() => (shell = Object.FindObjectOfType<CannonBombEffect>()) != null, 5));
			Assert.True(shell._Attack > 0f);
			Assert.True(Battle.Until(() => shell == null, 5));		// it reached the ground and burst
			Assert.Empty(PlayerLoop.Exceptions);
		}
	}
}
