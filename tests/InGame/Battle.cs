using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Tests.InGame
{
	static class RepoFolder
	{
		// The Resources stand-in looks for 003_Assets above the working folder; the test host runs in the build output.
		[ModuleInitializer]
		internal static void Enter() => Go();
		static void Go([CallerFilePath] string source = null) => Directory.SetCurrentDirectory(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..")));
	}

	// The battle scene's objects, placed the way its prefabs hold them (the scene files themselves are not in the repo).
	static class Battle
	{
		// A fresh loop with the game's tables (Zombie.Init) and a one-member squad in the user's record.
		public static void Open(int leaderCharID = 101, E_PLAY_MODE mode = E_PLAY_MODE.E_PLAY_RANDOMMISSION)
		{
			PlayerLoop.Reset();
			global::Zombie game = global::Zombie.instance;
			game.SetPlayMode(mode);		// a random mission: mission 1, type 1 (kill count) on map 1; survival: wave 1
			game.SetMission(1);
			ZombieWave.instance.waveLevel = 1;
			game._CurMissionTypeID = 1;
			game._CurMissionMapID = 1;
			UserGameInfo info = UserDataMgr.instance.userGameInfo;
			sPlayerInfo leader = ScriptableObject.CreateInstance<sPlayerInfo>();
			leader._charID = leaderCharID;
			leader._level = 1;
			info.AddPlayer(leader);
			info.SetSlot(0, info.GetPlayerIndex(leaderCharID));
		}

		// A squad member as MainLogic makes one: tag OPC, gun AI, weapon animation, SubPCController.
		public static SubPCController Squad(Vector3 pos, int charID = 101)
		{
			GameObject go = new GameObject("squad_" + charID);
			go.SetActive(false);
			go.tag = "OPC";
			go.transform.position = pos;
			go.AddComponent<Animator>().runtimeAnimatorController = Resources.Load("Ani/AniPlayer") as RuntimeAnimatorController;
			go.AddComponent<CharacterController>();
			go.AddComponent<NavMeshAgent>();
			go.AddComponent<AI_SQUAD_NORMAL>();
			go.AddComponent<AttackAnimation>();
			SubPCController sub = go.AddComponent<SubPCController>();
			go.SetActive(true);
			sub.UID = charID;
			return sub;
		}

		// A zombie as NPCManager makes one: a copy of its prefab, its CharTable row.
		public static NPCController Zombie(Vector3 pos, int uid = 151)
		{
			GameObject go = (GameObject)Object.Instantiate(ZombiePrefab(uid), pos, Quaternion.identity);
			go.tag = "NPC";
			NPCController npc = go.GetComponent<NPCController>();
			npc.UID = uid;
			return npc;
		}

		// A prefab as its asset holds it: Resources gives a blank object, the test puts in what the prefab carries (once).
		public static GameObject Prefab(string path, Action<GameObject> build = null)
		{
			GameObject prefab = (GameObject)Resources.Load(path);
			if (prefab.transform.childCount == 0 && prefab.GetComponents<Component>().Length == 1 && build != null) build(prefab);
			return prefab;
		}

		// A zombie prefab (Prefab/npc/zombie_<id>, CharTable.prefabPath): its AI comes before its controller, as
		// CharController.Awake picks the AI up.
		public static GameObject ZombiePrefab(int uid) => Prefab("Prefab/npc/zombie_" + uid, p =>
		{
			p.AddComponent<Animator>().runtimeAnimatorController = Resources.Load("Ani/zombie") as RuntimeAnimatorController;
			p.AddComponent<CharacterController>();
			p.AddComponent<NavMeshAgent>();
			p.AddComponent<AI_ZOMBIE_NORMAL>();
			p.AddComponent<NPCController>();
		});

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}

		// The scene's pools (EffectPoolManager, PropPoolManager) with the effects and pickups the battle uses.
		public static void Pools()
		{
			string[] effects = { "eff_launcher_attacked", "eff_blood", "eff_blood_death", "Fire_collision", "eff_bomb", "eff_zombie_disappear", "eff_resurrection", "eff_skill_mechanic_new" };
			string[] items = { "item_dollar", "item_dollars", "item_bandage", "item_bloodbag", "item_adrenaline", "item_aspirin" };
			GameObject go = new GameObject("Pools");
			go.SetActive(false);
			EffectPoolManager fx = go.AddComponent<EffectPoolManager>();
			fx.Register_Effect_List = Array.ConvertAll(effects, e => Prefab("Prefab/fx/" + e, p => p.AddComponent<ParticleSystem>()));
			fx.Register_Effect_List = fx.Register_Effect_List.Append(Prefab("Prefab/fx/eff_skill_pillar_of_fire", p =>
			{
				p.AddComponent<ParticleSystem>();
				PrefabPart(p, "Prefab/fx/eff_skill_pillar_of_fire/burn_ground").AddComponent<EndureEffect>();
			})).ToArray();
			fx.Register_Effect_List_Num = Array.ConvertAll(fx.Register_Effect_List, e => 2);
			PropPoolManager props = go.AddComponent<PropPoolManager>();
			props.Register_Prop_List = Array.ConvertAll(items, i => Prefab("Prefab/item/" + i));
			props.Register_Prop_Type = Array.ConvertAll(items, i => PropPoolManager.PROPTYPE.ITEM);
			props.Register_Prop_List_Num = Array.ConvertAll(items, i => 2);
			go.SetActive(true);
		}

		// The HUD the battle scene holds: the game logic (GameMain), the label layer, and the label prefabs it shows.
		public static MainLogic Hud()
		{
			new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
			new GameObject("GAME_OBJECT_LABEL");
			Prefab("Prefab/ui/GameHitLabelObject", p => PrefabPart(p, "Prefab/ui/GameHitLabelObject/Tween").AddComponent<TweenPosition>());
			foreach (string label in new[] { "Hit_UI", "CriHit_UI", "HPRegen_UI" })
				Prefab("Prefab/ui/" + label, p => { p.AddComponent<UILabel>(); p.AddComponent<ObjectLabel>(); });
			Prefab("Prefab/ui/CharactergageUI", p =>
			{
				p.AddComponent<ObjectLabel>();
				CharactergageUI gage = p.AddComponent<CharactergageUI>();
				gage.Background = PrefabPart(p, "Prefab/ui/CharactergageUI/Background").AddComponent<UISprite>();
				gage.Foreground = PrefabPart(p, "Prefab/ui/CharactergageUI/Foreground").AddComponent<UISprite>();
				gage.Z_Level = PrefabPart(p, "Prefab/ui/CharactergageUI/Z_Level").AddComponent<UISprite>();
				gage.S_Class = PrefabPart(p, "Prefab/ui/CharactergageUI/S_Class").AddComponent<UISprite>();
			});
			GameObject fx = new GameObject("GameEffectUI");
			fx.SetActive(false);
			fx.AddComponent<GameEffectUI>()._effect0 = new GameObject("HitEffect", typeof(UISprite));
			fx.SetActive(true);
			// The battle camera, switched off: its mission direction (squad spawn, waves) is not what these tests drive.
			new GameObject("GameCamera").AddComponent<GameCamera>().enabled = false;
			return new GameObject("GameMain").AddComponent<MainLogic>();
		}

		// A weapon prefab in the owner's hand, its fire position at its muzzle.
		public static T Weapon<T>(CharController owner, GameObject bullet) where T : WeaponObject
		{
			GameObject go = Child(owner.gameObject, typeof(T).Name + "(Clone)");
			go.SetActive(false);
			T weapon = go.AddComponent<T>();
			weapon._bullet = bullet;
			weapon._firePos = Child(go, "muzzle").transform;
			weapon._player = owner;
			go.SetActive(true);
			return weapon;
		}

		// The grenade launcher's shell: BombScript with its body and smoke.
		public static GameObject Shell() => Prefab("Prefab/weapon/grenade", p =>
		{
			p.AddComponent<CharacterController>();
			BombScript bomb = p.AddComponent<BombScript>();
			bomb._body = PrefabPart(p, "Prefab/weapon/grenade/body");
			bomb._smoke = PrefabPart(p, "Prefab/weapon/grenade/smoke");
			bomb._smoke.AddComponent<ParticleSystem>();
		});

		// A part of a prefab is itself outside the scene: another blank asset, hung under the prefab.
		static GameObject PrefabPart(GameObject prefab, string path)
		{
			GameObject part = (GameObject)Resources.Load(path);
			part.transform.parent = prefab.transform;
			return part;
		}

		// Runs frames until done (no real time needed: nothing here waits on the network).
		public static bool Until(Func<bool> done, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames && !done(); i++) PlayerLoop.Frame();
			return done();
		}

		// What an animation clip would do once its state ends: report the tag at its end.
		public static void EndClip(CharController c, string tag)
		{
			c.animator.SetStateInfo(0, tag, 1f, true);
			c.animator.SetStateInfo(0, tag, 1f);
		}
	}
}
