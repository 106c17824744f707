using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.InGame
{
	public class SkillTests : BattleTest
	{
		[Fact]
		public void TheLeadersSkillButtonRunsTheSwordSkillAndItsGhostsStrikeWithTheSwordsPower()
		{
			Battle.Open(E_PLAY_MODE.E_PLAY_RANDOMMISSION, (108, 206), (101, 209), (102, 205), (103, 212));
			Skilllauncher button = MainLogic.instance.playerUI[0].GetComponent<PlayerInfoUI>()._SkillButton.GetComponent<Skilllauncher>();
			Assert.IsType<Skill_Sword>(button._skill);
			NPCController zombie = null;									// one risen (NPCController.Spawn) and swinging at the leader
			Assert.True(Battle.Until(() => (zombie = Object.FindObjectsOfType<NPCController>().FirstOrDefault(z => z.ai.state == AI_BASE.AISTATE.ATTACK && z.controller.enabled)) != null));
			float health = zombie.GetEnergy();

			button.SendMessage("LauncherSkill");					// the button's UIButtonMessage
			Assert.True(button._fCoolTime > 0f);
			Assert.True(Battle.Until(() => zombie.GetEnergy() < health));
			Artist_ghostEffect[] ghosts = Object.FindObjectsOfType<Artist_ghostEffect>();
			Assert.NotEmpty(ghosts);
			Assert.All(ghosts, ghost => Assert.True(ghost._attack > 0f));		// the sword's attack (Sword.GetAttack) in them
			Assert.Empty(PlayerLoop.Exceptions);
		}
	}
}
