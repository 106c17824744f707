using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.InGame
{
	public class WeaponTests : BattleTest
	{
		[Fact]
		public void TheLeadersGrenadesKillZombiesOneDropsAPickupAndTheLeaderWalksOverToPickItUp()
		{
			// A kill drops a pickup about one time in three (item_drop.csv): the battle is played again until one does.
			bool dropped = false;
			// Each pass opens a fresh battle. The loop stops at the first drop or after ten
			// battles.
			for (int battle = 0; battle < 10 && !dropped; battle++)
			{
				Battle.Open(E_PLAY_MODE.E_PLAY_SURVIVAL, (109, 212), (102, 205), (103, 206), (104, 207));
				Assert.IsType<GrenadeLauncher>(Battle.Leader.GetComponent<AttackAnimation>().GetMainWeapon());
				GameObject.Find("GameMain/_BtnAttackUI").SendMessage("OnPress", true);		// the attack button held down
				// A battle that leaves game_Test without a drop also ends the wait, so the next
				// pass can begin.
				Assert.True(Battle.Until(() => Object.FindObjectsOfType<ItemController>().Length > 0 || Application.loadedLevelName != "game_Test", 60));
				dropped = Object.FindObjectsOfType<ItemController>().Length > 0;
			}
			Assert.True(dropped);
			Assert.True(MainLogic.instance.GetAccKillCount() > 0);
			GameObject.Find("GameMain/_BtnAttackUI").SendMessage("OnPress", false);

			// The move stick pushed toward the pickup (JoystickInput._position: what the finger on it gives).
			PCController leader = Battle.Leader;
			ItemController pickup = Object.FindObjectsOfType<ItemController>()[0];
			JoystickInput stick = GameObject.Find("moveJoystick").GetComponent<JoystickInput>();
			Assert.True(Battle.Until(() =>
			{
				Vector3 to = pickup.transform.position - leader.transform.position;
				to.y = 0f;
				// The push is normalised so the stick is always at full reach. The loop ends only
				// when the pickup goes inactive.
				to = to.normalized;
				stick._position = new Vector2(to.x, to.z);
				return !pickup.gameObject.activeSelf;
			}));
			// Going inactive alone does not prove a pickup, but being within the item range does.
			Assert.True(Vector3.Distance(leader.transform.position, pickup.transform.position) < leader.GetItemgetRange());	// picked up, not run out
			// The leader stays on the ground plane while walking.
			Assert.Equal(0f, leader.transform.position.y);
			Assert.Empty(PlayerLoop.Exceptions);
		}
	}
}
