using UnityEngine;
using Xunit;

namespace Tests.InGame
{
	public class WeaponTests
	{
		// A shell whose burst is over goes back to the launcher once its smoke dies out (the prefab's particles).
		static void Fire(WeaponObject launcher, Quaternion aim)
		{
			foreach (BombScript shell in Object.FindObjectsOfType<BombScript>())
				if (!shell._body.activeSelf) shell.gameObject.SetActive(false);
			launcher.Attack(aim, 100f);
		}

		[Fact]
		public void AGrenadeLauncherFiresUntilAZombieDiesIsCountedAndDropsAPickup()
		{
			Battle.Open(105);
			Battle.Pools();
			MainLogic game = Battle.Hud();
			SubPCController squad = Battle.Squad(Vector3.zero, 105);
			GrenadeLauncher launcher = Battle.Weapon<GrenadeLauncher>(squad, Battle.Shell());
			// The shell flies range/10 s at 10 m/s, moved twice a frame (BombScript.Update), and bursts 3 m wide.
			Vector3 target = Vector3.forward * (2f * launcher.GetRange());
			Quaternion aim = Quaternion.LookRotation(Vector3.forward);

			int kills = 0;
			while (kills < 30 && Object.FindObjectsOfType<AutoDestuctProp>().Length == 0)
			{
				NPCController zombie = Battle.Zombie(target);
				zombie.ai._IsAttackFirst = false;				// one that waits where it rose
				Assert.True(Battle.Until(() => zombie.controller.enabled));
				float health = zombie.GetEnergy();

				Fire(launcher, aim);
				Assert.True(Battle.Until(() => zombie.GetEnergy() < health));
				Assert.True(Battle.Until(() => { if (Time.frameCount % 30 == 0) Fire(launcher, aim); return zombie.IsDead(); }));

				Assert.True(Battle.Until(() => zombie.animator.GetBool("DEAD")));
				Battle.EndClip(zombie, "END");
				Assert.True(Battle.Until(() => !zombie.gameObject.activeSelf));
				Assert.Equal(++kills, game.GetKillCount());
			}
			AutoDestuctProp pickup = Object.FindObjectsOfType<AutoDestuctProp>()[0];
			Assert.StartsWith("item_", pickup.name);
			Assert.True(Vector3.Distance(pickup.transform.position, target) < 1f);
		}
	}
}
