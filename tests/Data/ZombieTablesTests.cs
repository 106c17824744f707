/*
 * Loads the game's shipped CSV tables on a fresh PlayerLoop and checks one sample value per table,
 * then that the keys each table names exist in the tables they point into, down to the random
 * mission reward chain and the parts a parts box draws. Two more tests cover the rank draw and
 * rewriting an older option file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Data
{
	// Zombie.Init loads the 31 tables from 003_Assets/src/Resources/Tables; the jobs read them through GetData().
	public class ZombieTablesTests
	{
		/// <summary>
		/// Each test gets a fresh loop and reads the tables as the new Zombie instance has just
		/// loaded them.
		/// </summary>
		static Zombie Start()
		{
			PlayerLoop.Reset();
			return Zombie.instance;
		}

		[Fact]
		public void InitLoadsEveryTableFromTheShippedFiles()
		{
			Assert.True(Start().IsInitTable());

			// Text is reached through another table: CharTable row 101's name_Id is the
			// GameTextTable key whose desc is checked.
			Assert.Equal("SWAT", CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<CharTable>.instance.GetData()[101].name_Id].desc);
			Assert.Equal(1, CSVLoader<CharTable>.instance.GetData()[101].job_Id);
			Assert.Equal(101, CSVLoader<WeaponTable>.instance.GetData()[209].useChar);
			Assert.Equal(112, CSVLoader<SkillTable>.instance.GetData()[524].charID);
			Assert.Equal(4, CSVLoader<ReaderSkillTable>.instance.GetData()[5124].level);
			Assert.Equal(210, CSVLoader<PartsTable>.instance.GetData()[528].weaponID);
			Assert.Equal(4042, CSVLoader<TalismanTable>.instance.GetData()[42]._name);
			Assert.Equal(2, CSVLoader<TalismanStatTable>.instance.GetData()[15].rank);
			Assert.Equal(158, CSVLoader<WaveTable>.instance.GetData()[10].npcID[2]);
			Assert.Equal(100, CSVLoader<ExpTable>.instance.GetData()[2].Exp);
			Assert.Equal(78f, CSVLoader<NpcStatDesignTable>.instance.GetData()[40].APL);
			// This table is keyed by the ZOMBIE_DAMAGE value, not by a row number.
			Assert.Equal(70, CSVLoader<ZombieDamageTable>.instance.GetData()[(int)ZOMBIE_DAMAGE.Taskforce].damage_10);
			Assert.Equal("game_Test", CSVLoader<MapTable>.instance.GetData()[1].prefabPath);
			Assert.Equal(4, CSVLoader<MapPveTable>.instance.GetData()[3].mapGroupID);
			Assert.Equal(2, CSVLoader<MapPvpTable>.instance.GetData().Count);
			Assert.Equal(4, CSVLoader<MissionTable>.instance.GetData()[324].mapID);
			Assert.Equal(MissionReward.E_TYPE_ITEM.E_TYPE_WEAPON, CSVLoader<MissionReward>.instance.GetData()[1].firstItemType);
			Assert.Equal(0.5f, CSVLoader<MissionDrop>.instance.GetData()[1].dropRate);
			// Two levels deep: play mode first, then the pickup type.
			Assert.Equal(10, CSVLoader<ItemDropTable>.instance.GetData()[(int)E_PLAY_MODE.E_PLAY_RANDOMMISSION][ItemController.E_ITEM_TYPE.E_ITEM_Z_DOLLAR]);
			Assert.Equal(3f, CSVLoader<ItemOptionTable>.instance.GetData()[1].optionValue[1]);
			Assert.Equal(1, CSVLoader<AchievementTable>.instance.GetData()[2].preAchievement);
			// Loading also fills the user's achievementInfo, here with three entries.
			Assert.Equal(3, UserDataMgr.instance.userGameInfo.achievementInfo.Count);
			Assert.Equal(2, CSVLoader<IntroSubTable>.instance.GetData()[1].Count);
			Assert.Equal(new[] { 1, 2 }, CSVLoader<MissionLevelTable>.instance.GetData()[1].MapIDs);
			Assert.Equal(3, CSVLoader<MissionMapTable>.instance.GetData()[3].MapTheme);
			Assert.Equal((int)Zombie.RANDOMMISSION_TYPE.ASSAULT, CSVLoader<MissionTypeTable>.instance.GetData()[3].TypeText);
			Assert.Equal(new[] { 1, 2 }, CSVLoader<RandomMissionRewardTable>.instance.GetData()[2].ItemBoxID);
			Assert.Equal(10000, CSVLoader<MissionRandomBoxTable>.instance.GetData()[1].ItemList.Last().DropRate);
			Assert.Equal(213, CSVLoader<RandomWeaponTable>.instance.GetData()[10].itemID);
			Assert.Equal(1.25f, CSVLoader<RandomPartsTable>.instance.GetData()[4].Value);
		}

		[Fact]
		public void ShippedTablesPointAtEachOther()
		{
			Start();
			var text = CSVLoader<GameTextTable>.instance.GetData();
			var chars = CSVLoader<CharTable>.instance.GetData();
			var weapons = CSVLoader<WeaponTable>.instance.GetData();

			// Every character from 101 to 112 needs a level-1 skill row; Battle.Record picks the
			// first such row for each squad member.
			for (int c = 101; c <= 112; c++)
				Assert.Contains(CSVLoader<SkillTable>.instance.GetData().Values, s => s.charID == c && s.level == 1);
			foreach (var w in weapons.Values)
				Assert.True(chars.ContainsKey(w.useChar) && text.ContainsKey(w.nameID));
			foreach (var p in CSVLoader<PartsTable>.instance.GetData().Values)
				Assert.True(weapons.ContainsKey(p.weaponID) && text.ContainsKey(p.nameID));
			foreach (var m in CSVLoader<MissionTable>.instance.GetData())
				Assert.True(CSVLoader<MapTable>.instance.GetData().ContainsKey(m.Value.mapID) && CSVLoader<MissionReward>.instance.GetData().ContainsKey(m.Key));
			// a random mission: level -> maps -> mission types -> reward -> boxes -> box items
			foreach (int map in CSVLoader<MissionLevelTable>.instance.GetData().Values.SelectMany(l => l.MapIDs))
				foreach (int type in CSVLoader<MissionMapTable>.instance.GetData()[map].MissionTypeIDs)
				{
					MissionTypeTable.sData t = CSVLoader<MissionTypeTable>.instance.GetData()[type];
					Assert.True(text.ContainsKey(t.TypeText) && text.ContainsKey(t.TypeDescText));
					// Box IDs of -1 are skipped; each item in the other boxes must be a key of the
					// table its ItemType names: random weapons, random parts, or else talismans.
					foreach (int box in CSVLoader<RandomMissionRewardTable>.instance.GetData()[t.Reward].ItemBoxID.Where(b => b != -1))
						foreach (MissionRandomBoxTable.sItem item in CSVLoader<MissionRandomBoxTable>.instance.GetData()[box].ItemList)
							Assert.True(item.ItemType == (int)RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_WEAPON ? CSVLoader<RandomWeaponTable>.instance.GetData().ContainsKey(item.ItemNO)
								: item.ItemType == (int)RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_PARTS ? CSVLoader<RandomPartsTable>.instance.GetData().ContainsKey(item.ItemNO)
								: CSVLoader<TalismanTable>.instance.GetData().ContainsKey(item.ItemNO));
				}
			// a parts box: NordeRenProtocol draws one of its 32 parts (randomParts_New) and looks it up in both parts tables
			var drawParts = typeof(NordeRenProtocol).GetMethod("ProviderandomParts", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			// ProviderandomParts is private, so it is found by reflection; its single argument
			// comes back in the one-slot array, and 200 draws give the random pick many chances to
			// land on an ID PartsTable lacks.
			for (int i = 0; i < 200; i++)
			{
				object[] part = new object[1];
				drawParts.Invoke(NordeRenProtocol.instance, part);
				Assert.True(CSVLoader<PartsTable>.instance.GetData().ContainsKey(((global::Jalvalio.Data.ObjectInfo)part[0]).getDataToInt("ID")));
			}
		}

		[Fact]
		public void RandomRankFollowsTheProbabilityTable()
		{
			Zombie zombie = Start();
			// Giving rank 2 the value 100 makes it the result for the range (0, 3); the range (0,
			// 1) leaves it out and gives rank 0.
			zombie.arrRankProbability[2] = 100;
			Assert.Equal(2, zombie.getRandomRank(0, 3));
			Assert.Equal(0, zombie.getRandomRank(0, 1));		// no weight in range: the lowest rank
		}

		[Fact]
		public void OldOptionFileIsReadThenRewrittenAtTheCurrentVersion()
		{
			string file = Path.Combine(Application.persistentDataPath, "option.dat");
			// Written before the reset, so the GameOption made afterwards reads this version-21
			// file.
			File.WriteAllText(file, "nVersion=21\r\nbLogEnable=True\r\nbBGMSound=False\r\n");
			PlayerLoop.Reset();

			GameOption option = GameOption.instance;
			Assert.True(option.bLogEnable);
			Assert.False(option.bBGMSound);
			Assert.True(option.bEffectSound);					// missing keys keep their defaults
			string saved = File.ReadAllText(file);
			// Reading the older file makes GameOption save it again at version 22, keeping the
			// values it read.
			Assert.Contains("nVersion=22\r\n", saved);
			Assert.Contains("bBGMSound=False\r\n", saved);
			File.Delete(file);
		}
	}
}
