using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.InGame
{
	public class SkillTests : BattleTest
	{
		[Fact]
		public void TheLeadersSkillButtonRunsTheFlamethrowerSkillAndItsFirePillarsBurnTheZombies()
		{
			Battle.Open(E_PLAY_MODE.E_PLAY_SURVIVAL, (106, 213), (102, 205), (103, 206), (104, 207));
			Skilllauncher button = MainLogic.instance.playerUI[0].GetComponent<PlayerInfoUI>()._SkillButton.GetComponent<Skilllauncher>();
			Assert.IsType<Skill_BBQ>(button._skill);
			NPCController zombie = null;									// one at the leader, swinging
			Assert.True(Battle.Until(() => (zombie = Object.FindObjectsOfType<NPCController>().FirstOrDefault(z => z.ai.state == AI_BASE.AISTATE.ATTACK)) != null));
			float health = zombie.GetEnergy();

			button.SendMessage("LauncherSkill");					// the button's UIButtonMessage
			Assert.True(button._fCoolTime > 0f);
			Assert.True(Battle.Until(() => Object.FindObjectOfType<EndureEffect>() != null));
			Assert.True(Object.FindObjectOfType<EndureEffect>()._attack > 0f);
			Assert.True(Battle.Until(() => zombie.GetEnergy() < health));
			Assert.Empty(PlayerLoop.Exceptions);
		}
	}
}
