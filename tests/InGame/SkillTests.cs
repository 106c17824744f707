using UnityEngine;
using Xunit;

namespace Tests.InGame
{
	public class SkillTests
	{
		[Fact]
		public void TheSkillButtonRunsTheFlamethrowerSkillAndItsFirePillarsBurnANearbyZombie()
		{
			Battle.Open(106);
			Battle.Pools();
			Battle.Hud();
			SubPCController squad = Battle.Squad(Vector3.zero, 106);
			Battle.Weapon<FrameThrower>(squad, Battle.Prefab("Prefab/weapon/fireball", p => p.AddComponent<FireBomb>()));
			NPCController zombie = Battle.Zombie(new Vector3(1f, 0f, 0f));
			zombie.ai._IsAttackFirst = false;
			Assert.True(Battle.Until(() => zombie.controller.enabled));	// AttackAnimation has taken up the weapon too

			// MainLogic's way: the level-1 skill of the character, its prefab in the hand, its table key as uID.
			GameObject skill = (GameObject)Object.Instantiate(Battle.Prefab("Prefab/skill/skill_106", p => p.AddComponent<Skill_BBQ>()));
			skill.GetComponent<SkillObject>().uID = 401;
			squad.AddSkill(skill);
			Skilllauncher button = new GameObject("SkillButton").AddComponent<Skilllauncher>();
			button._player = squad;
			button._skill = skill.GetComponent<SkillObject>();
			button._IsLeader = true;
			PlayerLoop.Frame();

			float health = zombie.GetEnergy();
			button.SendMessage("LauncherSkill");					// the button's UIButtonMessage
			Assert.True(button._fCoolTime > 0f);
			Assert.True(Battle.Until(() => zombie.GetEnergy() < health));
			Assert.True(Object.FindObjectOfType<EndureEffect>()._attack > 0f);
		}
	}
}
