using System;
using System.Collections;
using System.Reflection;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Data;
using Jalvalio.Packet;
using UnityEngine;
using Xunit;

namespace Tests.Lobby
{
	/// <summary>What the lobby scene stands on: the server stand-in in-process, the game's lasting managers, a signed-in
	/// user whose squad (characters 101-105, slots 101-104), money and hearts are on the server and loaded as the patch
	/// scene loads them; and screens built as their prefabs would be (every widget field filled).</summary>
	public abstract class LobbyWorld : IDisposable
	{
		protected readonly GameServer.Server server = GameServer.Server.Start(0);
		protected static NordeRenProtocol Net => NordeRenProtocol.instance;
		protected static UserGameInfo User => UserDataMgr.instance.userGameInfo;

		protected LobbyWorld()
		{
			PlayerLoop.Reset();
			new GameObject("JalvalioManager").AddComponent<JalvalioManager>();
			Tests.InGame.Battle.Prefab("Prefab/GAv3", p => p.AddComponent<GoogleAnalyticsV3>());	// what the prefab holds
			Zombie zombie = Zombie.instance;				// tables, UserDataMgr, NordeRenProtocol
			Build<NoticePopup>().gameObject.SetActive(false);	// the scene's popup (the command queue shows "Wait...." on it)
			Net.StartGameServer(1);
			JalvalioConfig.setServerPort(server.Port);
			Net.SendGameInfo();
			Net.SendLogin("lobby" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Assert.True(PlayerLoop.RunUntil(() => Net.IsLogin));

			// the server's new account: characters 101-104 in the squad; here a fifth (105), money and hearts
			var chars = new ObjectDataPacket();
			var c = new ObjectInfo(1, "CHAR105");
			c.setDataToInt("ID", 105);
			c.setDataToInt("EXP", 0);
			chars.addObjectNew(c);
			Send(chars);
			var items = new ItemsDataPacket();
			items.addItem(ItemsDataPacket.OPERATOR_SET, 1, 1, 0, 1000);		// gold
			items.addItem(ItemsDataPacket.OPERATOR_SET, 1, 2, 0, 5000);		// bucks
			items.addItem(ItemsDataPacket.OPERATOR_SET, 1, 3, 0, 20);		// hearts (canned food)
			Send(items);

			Net.SendUserDataInfo();
			Net.SendUserCharInfo();
			Net.SendUserItemInfo();
			Net.SendPointShopInfo();
			Net.SendUserSlotInfo();
			Assert.True(PlayerLoop.RunUntil(() => User.GetPlayerCount() == 5 && User.GetSlotIndex(3) >= 0 && User.cannedFood == 20),
				"players " + User.GetPlayerCount() + ", food " + User.cannedFood + "; " + string.Join(" | ", PlayerLoop.Exceptions));
		}

		public void Dispose()
		{
			string errors = string.Join(" | ", PlayerLoop.Exceptions);				// the screens ran without an error
			PlayerLoop.Reset();
			server.Stop();
			Assert.Equal("", errors);
		}

		/// <summary>Sends a packet under the user's session (or another's) and waits for the answer.</summary>
		protected static void Send(BasePacket packet, string auth = null)
		{
			bool done = false;
			packet.setAuthId(auth ?? UserDataMgr.instance.userInfo.userAuthID);
			packet.setmCallbackResult(p => done = true);
			JalvalioManager.instance.addRequest(packet);
			Assert.True(PlayerLoop.RunUntil(() => done));
		}

		/// <summary>Runs frames until the request queue is empty and the condition holds.</summary>
		protected static void Until(Func<bool> done) => Assert.True(PlayerLoop.RunUntil(done));

		/// <summary>A screen as its prefab would be: the component on an object, every empty widget/object field a child
		/// holding that widget (game screens among them built the same way), then the object switched on.</summary>
		protected static T Build<T>(string name = null, bool active = true) where T : Component
		{
			var go = new GameObject(name ?? typeof(T).Name);
			go.SetActive(false);
			T c = (T)Fill(go, typeof(T), 0);
			go.SetActive(active);
			return c;
		}

		static Component Fill(GameObject go, Type type, int depth)
		{
			Component c = go.GetComponent(type) ?? go.AddComponent(type);
			for (Type t = type; t != null && t.Assembly.GetName().Name == "Assembly-CSharp"; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType.IsArray && f.GetValue(c) is Array a)
					{
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) == null && Part(go, f.FieldType.GetElementType(), f.Name + i, depth) is object part) a.SetValue(part, i);
					}
					else if (f.GetValue(c) == null && Part(go, f.FieldType, f.Name, depth) is object part) f.SetValue(c, part);
				}
			return c;
		}

		static object Part(GameObject parent, Type type, string name, int depth)
		{
			bool game = type.Assembly.GetName().Name == "Assembly-CSharp";
			if (type != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(type) && (!game || depth < 2))) return null;
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			if (type == typeof(GameObject)) return go;
			return game ? Fill(go, type, depth + 1) : go.AddComponent(type);
		}
	}
}
