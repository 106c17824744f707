using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.InGame
{
	public class SpawnTests
	{
		[Fact]
		public void NPCManagerSpawnsTheWholeWaveAroundTheSquad()
		{
			Battle.Open(101, E_PLAY_MODE.E_PLAY_SURVIVAL);
			Battle.ZombiePrefab(151);
			Battle.Hud();
			SubPCController leader = Battle.Squad(Vector3.zero);
			leader.tag = "Player";
			GameObject spawn = new GameObject("NPCManager", typeof(NPCSpawner), typeof(NPCManager));
			PlayerLoop.Frame();

			// What the battle camera does once the squad stands (GameCamera.RunMissionDirection1).
			NPCManager.instance.CreateNPC();
			NPCManager.instance.StartSpawn();
			int wave = ZombieWave.instance.GetCurWaveData().npcCount[0];
			Assert.Equal(0, NPCManager.instance.GetNPCCount());
			Assert.True(Battle.Until(() => NPCManager.instance.GetNPCCount() == wave));

			GameObject[] zombies = GameObject.FindGameObjectsWithTag("NPC");
			Assert.Equal(wave, zombies.Length);
			Assert.All(zombies, z => Assert.Equal(151, z.GetComponent<NPCController>().UID));
			Assert.True(Battle.Until(() => zombies.All(z => z.GetComponent<NPCController>().ai.attackTarget == leader.gameObject)));	// each one hunts
			Assert.Equal(wave, NPCManager.instance.GetNPCCount());		// and no more come while the wave stands
		}
	}
}
