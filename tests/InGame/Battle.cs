using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;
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

	// A battle test leaves the loop as it found it: no objects, and no battle scenes for the tests after it.
	public abstract class BattleTest : IDisposable
	{
		public virtual void Dispose()
		{
			PlayerLoop.Reset();
			PlayerLoop.SceneLoader = null;
		}
	}

	// The battle as the game plays it: the battle camera starts the mission, MainLogic.NewPlayer_S2 makes the squad from
	// the user's slots, NPCManager raises the zombies, MissionResultUI makes the mission windows, MainLogic sends the
	// result. This class places what the battle and result scenes and the prefabs the game loads would hold (those Unity
	// files are not in the repo), and plays the animation clips' events (art, not in the source either).
	static class Battle
	{
		static UserGameInfo User => UserDataMgr.instance.userGameInfo;
		static int Layer(string name) => LayerMask.NameToLayer(name);

		// The scene loader: the battle (game_Test) and result (result_Test) scenes are placed here, the others are the Player's.
		public static void Load(string level)
		{
			if (level == "game_Test") Field();
			else if (level == "result_Test") ResultScene();
			else Player.Scene.Load(level);
		}

		// A new user through the start chain (title, naming, lobby) against the server stand-in.
		public static void LogIn(GameServer.Server server, string id)
		{
			Session.Title(server, id, Load);
			Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "admin"));
			GameObject.Find("Input").SendMessage("OnInput", id);
			GameObject.Find("NickNameNext").SendMessage("OnClick");
			Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "_lobby" && User.missionTimeUID != 0));
		}

		// Without the server: a fresh loop and the user's record as the lobby holds it (four characters in the squad slots,
		// each with a weapon, its level-1 skill and the stats the lobby works out from CharTable).
		public static void Record(E_PLAY_MODE mode, params (int charID, int weaponID)[] squad)
		{
			PlayerLoop.Reset();
			PlayerLoop.SceneLoader = Load;
			Zombie game = Zombie.instance;
			game.SetPlayMode(mode);
			game.SetCurrentMissionInfo(Zombie.RANDOMMISSION_TYPE.ESCAPE, Zombie.MISSION_LEVEL.EASY_, 1, 1);
			ZombieWave.instance.waveLevel = 1;
			for (int i = 0; i < squad.Length; i++)
			{
				WeaponItem weapon = ScriptableObject.CreateInstance<WeaponItem>();
				weapon._weaponID = squad[i].weaponID;
				User.GetItems()[100 + i] = weapon;
				sPlayerInfo member = ScriptableObject.CreateInstance<sPlayerInfo>();
				CharTable.sData row = CSVLoader<CharTable>.instance.GetData()[squad[i].charID];
				member._charID = squad[i].charID;
				member._level = 1;
				member._hp = row.health;
				member._attack = row.damage;
				member._defence = (int)row.defense;
				member._critical = (int)row.critical;
				member._weapon1ID = 100 + i;
				member._skillID = CSVLoader<SkillTable>.instance.GetData().First(s => s.Value.charID == member._charID && s.Value.level == 1).Key;
				User.AddPlayer(member);
				User.SetSlot(i, User.GetPlayerIndex(member._charID));
			}
		}

		// The battle of the mode (a random mission: type 1 on map 1) for that record, until the squad stands.
		public static void Open(E_PLAY_MODE mode, params (int charID, int weaponID)[] squad)
		{
			Record(mode, squad);
			Application.LoadLevel("game_Test");
			Assert.True(Until(() => Leader != null && Leader.ai.state != AI_BASE.AISTATE.READY));
		}

		public static PCController Leader => MainLogic.instance.GetPlayerController();

		// Runs frames (the clips' events with them) until done; real time passes too, for the server's answers.
		public static bool Until(Func<bool> done, double seconds = 20)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!done())
			{
				if (sw.Elapsed.TotalSeconds > seconds) return false;
				Clips();
				PlayerLoop.Frame();
				if (PlayerLoop.Waiting) Thread.Sleep(1);
			}
			return true;
		}

		// What the animator controllers' clips do (they are art): a squad member's attack layer plays its ATTACK or RELOAD
		// state while the parameter is on, and the attack clip sends its fire and hit events three times a second (a blade,
		// the chef's PizzaCutter, cuts on the hit: WeaponObject.EventAttack, empty for a gun); a zombie's or a hunter dog's
		// swing lasts a second and sends its hit event halfway; its death clip reaches its END state.
		static readonly Dictionary<CharController, float> swings = new Dictionary<CharController, float>();
		static void Clips()
		{
			foreach (AttackAnimation shooter in Object.FindObjectsOfType<AttackAnimation>())
			{
				Animator a = shooter.GetComponent<Animator>();
				string state = a.GetBool("RELOAD") ? "RELOAD" : a.GetBool("ATTACK") ? "ATTACK" : "IDLE";
				a.SetStateInfo(1, state, 0f, false, "ATTACKLAYER." + state);
				if (state == "ATTACK" && Time.frameCount % 10 == 0) { shooter.eventFire(0); shooter.eventHit(0); }
			}
			foreach (CharController zombie in Object.FindObjectsOfType<CharController>().Where(c => c is NPCController || c is HunterDogController))
			{
				Animator a = zombie.animator;
				float swing = swings.TryGetValue(zombie, out float t) ? t + Time.deltaTime : 0f;
				if (a.GetBool("DEAD")) { a.SetStateInfo(0, "END", 1f, true); a.SetStateInfo(0, "END", 1f); }
				else if (a.GetBool("ATTACK"))
				{
					a.SetStateInfo(0, "ATTACK", swing);
					if (swing >= 0.5f && t < 0.5f) zombie.gameObject.SendMessage("eventHit", 0);
					swings[zombie] = swing;
				}
				else if (swings.Remove(zombie)) a.SetStateInfo(0, "", 0f);
			}
		}

		// A prefab as its asset holds it: Resources gives a blank object, and once, the contents below go in (for the
		// prefabs the battle loads, whoever loads them first) or else the caller's.
		public static GameObject Prefab(string path, Action<GameObject> build = null)
		{
			GameObject prefab = (GameObject)Resources.Load(path);
			if (prefab.transform.childCount == 0 && prefab.GetComponents<Component>().Length == 1)
				(Asset(path) ?? build)?.Invoke(prefab);
			return prefab;
		}

		// A part of a prefab is itself outside the scene: another blank asset, hung under the prefab.
		static GameObject PrefabPart(GameObject prefab, string name, params Type[] components)
		{
			GameObject part = (GameObject)Resources.Load(prefab.name + "/" + name);
			part.transform.parent = prefab.transform;
			foreach (Type t in components) part.AddComponent(t);
			return part;
		}

		static RuntimeAnimatorController Controller(string path, params string[] layers)
		{
			var controller = (RuntimeAnimatorController)Resources.Load(path);
			controller.layers = new[] { "Base Layer" }.Concat(layers).ToArray();
			return controller;
		}

		// What the prefabs the battle loads hold, by path (null: one the game only places, blank).
		static Action<GameObject> Asset(string path)
		{
			string name = Path.GetFileName(path);
			// The squad (CharTable.prefabPath): its gun AI, the attack layer, the hand the weapon goes in.
			if (path.StartsWith("Prefab/pc/")) return p =>
			{
				p.layer = Layer("PC");
				p.AddComponent<Animator>();
				p.AddComponent<CharacterController>();
				p.AddComponent<NavMeshAgent>();
				p.AddComponent<AI_SQUAD_NORMAL>();
				p.AddComponent<AttackAnimation>()._equipPos1 = PrefabPart(p, "hand").transform;
				if (name == "FIREFIGHTER") p.AddComponent<FirefighterSkillEffect>();	// the effects his skill (Skill_ThrowAxe) lights
			};
			// The zombies: the AI comes before the controller (CharController.Awake picks the AI up).
			if (path.StartsWith("Prefab/npc/zombie_")) return p =>
			{
				p.layer = Layer("NPC");
				p.AddComponent<Animator>().runtimeAnimatorController = Controller("Ani/zombie");
				p.AddComponent<CharacterController>();
				p.AddComponent<NavMeshAgent>();
				p.AddComponent<AI_ZOMBIE_NORMAL>();
				p.AddComponent<NPCController>();
			};
			// (The weapons, their bullet and shell are described in stubs/Player/Prefabs/Prefab/weapon.)
			switch (name)
			{
			// The survivalist's hunter dog (Skill_Survivalist): its AI before its controller, as a zombie's.
			case "s_dog": return p =>
			{
				p.AddComponent<Animator>();
				p.AddComponent<CharacterController>();
				p.AddComponent<NavMeshAgent>();
				p.AddComponent<AI_SOMMON_SWORD>();
				p.AddComponent<HunterDogController>();
			};
			// The random missions (MissionTypeTable.TypePath): the mission script with its goal and its text.
			case "Mission_Type01": return Mission<Mission_Type01>(1, m => m.clearKillCount = 3);
			case "Mission_Type04": return Mission<Mission_Type04>(4, m => { m.clearKillObjName = new[] { "zombie_155" }; m.clearKillCnt = new[] { 2 }; });
			case "Mission_Type05": return Mission<Mission_Type05>(5, m =>
			{
				m.clearKillObjName = new[] { "zombie_155" };
				m.clearKillCnt = new[] { 2 };
				m.clearTargetPos = new[] { new Vector3(0f, 0f, 5f) };
				m.clearRandomPosCount = 1;
			});
			// The mission window MissionResultUI makes.
			case "ProgressInfoWindow": return p =>
			{
				ProgressInfoWindow window = p.AddComponent<ProgressInfoWindow>();
				foreach (FieldInfo f in typeof(ProgressInfoWindow).GetFields())
				{
					GameObject part = PrefabPart(p, f.Name);
					f.SetValue(window, f.FieldType == typeof(GameObject) ? part : part.AddComponent(f.FieldType));
				}
			};
			// The labels over the characters.
			case "GameHitLabelObject": return p => PrefabPart(p, "Tween", typeof(TweenPosition));
			// The gauge over the leader while a place is held (MainLogic.UsingGageBar).
			case "EventGage": return p => PrefabPart(p, "bar", typeof(UISprite));
			case "Hit_UI": case "CriHit_UI": case "HPRegen_UI": return p => { p.AddComponent<UILabel>(); p.AddComponent<ObjectLabel>(); };
			case "GameBucksLabelUI": return p => { p.AddComponent<UILabel>(); p.AddComponent<ObjectLabel>(); p.AddComponent<TweenAlpha>(); p.AddComponent<TweenScale>(); };
			case "GameHitImageUI": return p => { p.AddComponent<UISprite>(); p.AddComponent<ObjectLabel>(); p.AddComponent<TweenScale>(); };
			case "CharactergageUI": return p =>
			{
				p.AddComponent<ObjectLabel>();
				CharactergageUI gage = p.AddComponent<CharactergageUI>();
				gage.Background = PrefabPart(p, "Background", typeof(UISprite)).GetComponent<UISprite>();
				gage.Foreground = PrefabPart(p, "Foreground", typeof(UISprite)).GetComponent<UISprite>();
				gage.Z_Level = PrefabPart(p, "Z_Level", typeof(UISprite)).GetComponent<UISprite>();
				gage.S_Class = PrefabPart(p, "S_Class", typeof(UISprite)).GetComponent<UISprite>();
			};
			// The soldier's shell (Skill_DBAmmo) and the chef's saw (Skill_Grinder).
			case "eff_skill_bomb_new": return p => p.AddComponent<CannonBombEffect>();
			case "eff_skill_chef_sawtooth": return p => PrefabPart(p, "sawtoothdisk", typeof(AttackEffect));
			case "eff_skill_MartialArtist_ghost_level1": case "eff_skill_MartialArtist_ghost_level2": case "eff_skill_MartialArtist_ghost_level3":
				return p => PrefabPart(p, "alter_ego", typeof(Artist_ghostEffect));
			}
			if (Effects.Contains(name)) return p => p.AddComponent<ParticleSystem>();
			// The pickups: the item the name says.
			if (Pickups.Contains(name)) return p =>
			{
				p.AddComponent<ItemController>()._eType = (ItemController.E_ITEM_TYPE)(Array.IndexOf(Pickups, name) + 1);
				p.AddComponent<AutoDestuctProp>();
			};
			// The skills (SkillTable.prefabPath): each character's skill class, as its effects name the job (CharTable order).
			Type[] skills = { typeof(Skill_AimShot), typeof(Skill_Grinder), typeof(Skill_DBAmmo), typeof(Skill_SprayShot), typeof(Skill_Bandage), typeof(Skill_Decoy),
				typeof(Skill_BBQ), typeof(Skill_Sword), typeof(Skill_Tesla), typeof(Skill_ThrowAxe), typeof(Skill_Survivalist), typeof(Skill_TNT) };
			if (path.StartsWith("Prefab/skill/skill_")) return p => p.AddComponent(skills[int.Parse(name.Substring(6)) - (int)DefineStorage.TYPE_CHAR.CHAR_MIN]);
			return null;
		}

		// The effects the game draws from the scene's pool (EffectPoolManager.Instantiate).
		static readonly string[] Effects = { "Fire_collision", "eff_adrenalin_pill", "eff_adrenalin_pill_top", "eff_aspirin", "eff_aspirin_top", "eff_blood", "eff_blood_death",
			"eff_bomb", "eff_electrician_lightning_new", "eff_heal_bandage", "eff_heal_bloodbag", "eff_heal_nurse", "eff_heal_top", "eff_kaboom", "eff_launcher_attacked",
			"eff_resurrection", "eff_rifle_muzzle_new", "eff_rifle_muzzle_swat_new", "eff_skill_electrician", "eff_skill_hunter", "eff_skill_mechanic_new", "eff_skill_nurse",
			"eff_skill_pillar_of_fire", "eff_skill_plumber_cast", "eff_skill_police_new", "eff_skill_robber", "eff_skill_soldier", "eff_skill_summon_dogs", "eff_skill_swat",
			"eff_worker", "eff_zombie_disappear", "fx_fatdude_gas" };
		static readonly string[] Pickups = { "item_dollar", "item_dollars", "item_bandage", "item_bloodbag", "item_adrenaline", "item_aspirin" };

		static Action<GameObject> Mission<T>(int type, Action<T> goal) where T : Mission_Base => p =>
		{
			p.tag = "ADVENTURE";
			T mission = p.AddComponent<T>();
			mission.missionDescStrID = CSVLoader<MissionTypeTable>.instance.GetData()[type].TypeDescText;
			mission.UIObject = new List<GameObject>();
			goal(mission);
		};

		// Fields the editor sets: each named field (or, none named, every empty widget and object field) gets a child of
		// that name holding its widget (a GameObject field, the child itself).
		static T Widgets<T>(T owner, params string[] fields) where T : Component
		{
			foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				bool widget = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && type.Assembly != typeof(MainLogic).Assembly;
				bool empty = f.FieldType.IsArray ? f.GetValue(owner) != null : f.GetValue(owner) as Object == null;
				if (fields.Length > 0 ? !fields.Contains(f.Name) : !(widget && empty)) continue;
				object Make(string name)
				{
					GameObject go = Child(owner.gameObject, name);
					return type == typeof(GameObject) ? go : go.GetComponent(type) ?? go.AddComponent(type);
				}
				if (f.FieldType.IsArray)
				{
					Array a = (Array)f.GetValue(owner);
					for (int i = 0; i < a.Length; i++) a.SetValue(Make(f.Name + i), i);
				}
				else f.SetValue(owner, Make(f.Name));
			}
			return owner;
		}

		// A child by path ("a/b"), made with its components where missing.
		static GameObject Child(GameObject parent, string path, params Type[] components)
		{
			foreach (string name in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
			{
				Transform t = parent.transform.Find(name);
				if (t == null) { t = new GameObject(name).transform; t.parent = parent.transform; }
				parent = t.gameObject;
			}
			foreach (Type c in components) if (parent.GetComponent(c) == null) parent.AddComponent(c);
			return parent;
		}

		static void Parts<T>(GameObject parent, params string[] names) where T : Component
		{
			foreach (string name in names) Child(parent, name, typeof(T));
		}

		// The battle scene (game_Test) as its file would hold it; its objects wake together, the battle camera's Start
		// begins the mission.
		static void Field()
		{
			foreach (string path in CSVLoader<CharTable>.instance.GetData().Values.Select(c => c.prefabPath)
				.Concat(CSVLoader<WeaponTable>.instance.GetData().Values.Select(w => w.prefabPath))
				.Concat(CSVLoader<SkillTable>.instance.GetData().Values.Select(k => k.prefabPath))
				.Concat(CSVLoader<MissionTypeTable>.instance.GetData().Values.Select(m => m.TypePath))
				.Concat(new[] { "GameHitLabelObject", "Hit_UI", "CriHit_UI", "HPRegen_UI", "GameBucksLabelUI", "GameHitImageUI", "CharactergageUI", "NewUI/Game/ProgressInfoWindow" }.Select(u => "Prefab/ui/" + u))
				.Concat(new[] { 1, 2, 3 }.Select(level => "Prefab/fx/eff_skill_MartialArtist_ghost_level" + level)).Concat(new[] { "Prefab/npc/s_dog", "Prefab/EventGage", "Prefab/fx/eff_skill_bomb_new", "Prefab/fx/eff_skill_chef_sawtooth" }))
				Prefab(path);
			// The squad's animator controllers (PlayerController.SetPlayerAni) have the attack layer.
			foreach (string pc in new[] { "SWAT", "CHEF", "SOLDIER", "POLICE", "NURSE", "PLUMBER", "MECHANIC", "MARTIALARTIST", "ELECTRICAN", "FIREFIGHT", "HUNTER", "ROBBER" })
				Controller("Ani/AniPC_" + pc, "ATTACKLAYER");
			var roots = new List<GameObject>();
			GameObject Root(string name, params Type[] components)
			{
				GameObject go = new GameObject(name);
				go.SetActive(false);
				foreach (Type c in components) go.AddComponent(c);
				roots.Add(go);
				return go;
			}
			Root("Main Camera", typeof(Camera)).tag = "MainCamera";
			Root("GAME_OBJECT_LABEL");
			foreach (string panel in new[] { "MISSION_START", "MISSION_CLEAR", "MISSION_FAIL", "WAVE_EFFECT" })
				Root(panel, typeof(UIPanel));
			Parts<UISprite>(roots.Last(), "num1", "num2", "num3");
			GameObject fx = Root("GameEffectUI");
			fx.AddComponent<GameEffectUI>()._effect0 = Child(fx, "HitEffect", typeof(UISprite));

			// The pools of effects and pickups.
			GameObject pools = Root("Pools");
			EffectPoolManager effects = pools.AddComponent<EffectPoolManager>();
			effects.Register_Effect_List = Effects.Select(e => Prefab("Prefab/fx/" + e)).ToArray();
			effects.Register_Effect_List_Num = effects.Register_Effect_List.Select(e => 2).ToArray();
			PropPoolManager props = pools.AddComponent<PropPoolManager>();
			props.Register_Prop_List = Pickups.Select(i => Prefab("Prefab/item/" + i)).ToArray();
			props.Register_Prop_Type = Pickups.Select(i => PropPoolManager.PROPTYPE.ITEM).ToArray();
			props.Register_Prop_List_Num = Pickups.Select(i => 2).ToArray();

			// The game logic and the mission HUD, with the attack button.
			GameObject main = Root("GameMain");
			Widgets(main.AddComponent<MainLogic>(), "_ItemFSprite1", "_ItemFSprite2", "_uiCamera");
			MissionResultUI hud = Widgets(main.AddComponent<MissionResultUI>());
			foreach (GameObject button in new[] { hud.Btn_BGM, hud.Btn_SFX }) Parts<UILabel>(button, "Title");
			Parts<UISprite>(hud._WaveInfo, "num1", "num2", "num3");
			Parts<UILabel>(hud._WaveInfo, "Label");
			Parts<UILabel>(hud._MMInfo, "MapID", "MissionTypeID", "MissionGoal");
			foreach (GameObject gage in new[] { hud._KillInfo, hud._SearchItemInfo, hud.FirstGage, hud.SecondGage })
			{
				Parts<UISprite>(gage, "gagebar");
				Parts<UILabel>(gage, "count", "desc", "lbl_kill_text", "lbl_search_text");
			}
			hud._missionInfo.AddComponent<UILabel>();
			Child(hud._BtnAttackUI, "", typeof(UISprite), typeof(AttackStickInput));
			Child(main, "moveJoystick", typeof(UISprite), typeof(JoystickInput));
			// The squad's four portraits, sorted by name, each with its skill button.
			for (int i = 0; i < 4; i++)
			{
				GameObject ui = Root("UI_PLAYER" + i);
				ui.tag = "UI_PLAYER";
				PlayerInfoUI info = Widgets(ui.AddComponent<PlayerInfoUI>());
				Child(info._SkillButton, "", typeof(UISprite), typeof(UIButton), typeof(Skilllauncher));
				Parts<UISprite>(info._SkillButton, "Sprite");
			}
			Root("NPCManager", typeof(NPCSpawner), typeof(NPCManager));
			Root("GameCamera", typeof(GameCamera), typeof(Camera));
			foreach (GameObject root in roots) root.SetActive(true);
		}

		// The result scene (result_Test) as its file would hold it.
		static void ResultScene()
		{
			GameObject go = new GameObject("ResultSceneUI");
			go.SetActive(false);
			ResultSceneUI ui = Widgets(go.AddComponent<ResultSceneUI>());
			Parts<UILabel>(ui._RewardWeapon.gameObject, "ItemName");
			RewardItemPressingInfo press = ui._RewardItem.AddComponent<RewardItemPressingInfo>();
			press._DescObject = Widgets(Child(ui._RewardItem, "Desc", typeof(RewardItemInfo)).GetComponent<RewardItemInfo>()).gameObject;
			foreach (GameObject info in ui._CharInfo.Concat(ui._MultiCharInfo))
			{
				Parts<UISprite>(info, "CharSprite", "Class_tex", "IsSuvival", "LevelUp_tex", "IsRank", "OutSprite");
				Parts<UILabel>(info, "Name_txt", "Level_txt", "NextLevel", "ID_txt");
			}
			go.SetActive(true);
		}
	}
}
