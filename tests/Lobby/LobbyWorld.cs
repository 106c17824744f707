using System;
using System.Collections.Generic;
using System.Linq;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Data;
using Jalvalio.Packet;
using UnityEngine;
using Xunit;

namespace Tests.Lobby
{
	/// <summary>The lobby scene (stubs/Player/Scenes/_lobby.txt) as the start chain leaves it: a new user from the title
	/// scene against the server stand-in in-process, whose squad (characters 101-105, slots 101-104; 105 at level 4, three
	/// stat points), money and hearts are then put on the server and loaded as the patch scene loads them; then _lobby
	/// opened again, and its buttons clicked by their paths as a user of the Player does.</summary>
	public abstract class LobbyWorld : IDisposable
	{
		protected readonly GameServer.Server server = GameServer.Server.Start(0);
		protected static NordeRenProtocol Net => NordeRenProtocol.instance;
		protected static UserGameInfo User => UserDataMgr.instance.userGameInfo;

		protected LobbyWorld()
		{
			// An eight-hex-digit suffix from a new Guid gives each test its own new account, so
			// the start chain takes the new-user path every time.
			Tests.InGame.Battle.LogIn(server, "lobby" + Guid.NewGuid().ToString("N").Substring(0, 8));

			// the server's new account: characters 101-104 in the squad; here a fifth (105), money and hearts
			var c = new ObjectInfo(1, "CHAR105");
			c.setDataToInt("ID", 105);
			c.setDataToInt("EXP", 600);										// level 4: three stat points
			// The fifth character has to be on the server before Load asks for the user's data
			// again, or the wait for five players below never ends.
			Send(Objects(c));
			var items = new ItemsDataPacket();
			// OPERATOR_SET gives exact counts whatever the starter pack gave. The new account
			// comes with 5 hearts, and the wait in Load looks for exactly 20, not 25.
			items.addItem(ItemsDataPacket.OPERATOR_SET, 1, (int)E_NORDEREN_ITEM_USERDATA.E_ITEM_GOLD, 0, 1000);		// gold
			items.addItem(ItemsDataPacket.OPERATOR_SET, 1, (int)E_NORDEREN_ITEM_USERDATA.E_ITEM_DOLLAR, 0, 5000);		// bucks
			items.addItem(ItemsDataPacket.OPERATOR_SET, 1, (int)E_NORDEREN_ITEM_USERDATA.E_ITEM_CANFOOD, 0, 20);		// hearts (canned food)
			Send(items);
			Load();
		}

		/// <summary>The user's data asked for again as PatchScene asks for it, then the lobby scene opened again.</summary>
		void Load()
		{
			// These are asked in the order PatchScene asks them; the answers come back through the
			// game's own handlers.
			Net.SendUserDataInfo();
			Net.SendUserCharInfo();
			Net.SendUserItemInfo();
			Net.SendUserSlotInfo();
			Net.SendUserDispatchInfo();
			Net.SendUserAchievementInfo();
			Net.SendUserAchievementRewardInfo();
			// This holds only once the character, slot and item answers have all been taken in:
			// five players (101-105), a fourth slot filled, and 20 hearts. On failure it reports
			// the loop's exceptions.
			Assert.True(PlayerLoop.RunUntil(() => User.GetPlayerCount() == 5 && User.GetSlotIndex(3) >= 0 && User.cannedFood == 20),
				"players " + User.GetPlayerCount() + ", food " + User.cannedFood + "; " + string.Join(" | ", PlayerLoop.Exceptions));
			// The loader is set before LoadLevel so that _lobby is built by Player.Scene.Load.
			PlayerLoop.SceneLoader = Player.Scene.Load;
			Application.LoadLevel("_lobby");
			// Two frames: one for the scene's objects to wake and one for their start.
			PlayerLoop.Frames(2);
		}

		public void Dispose()
		{
			// The errors are read before Reset. The assert comes last, so the server is stopped
			// even when it throws.
			string errors = string.Join(" | ", PlayerLoop.Exceptions);				// the screens ran without an error
			PlayerLoop.Reset();
			server.Stop();
			Assert.True(errors == "", errors);
		}

		/// <summary>Clicks the button at a path as show prints it (the Player's send path OnClick), then runs a frame.</summary>
		protected static void Click(string path)
		{
			GameObject button = Player.Scene.Find(path);
			Assert.True(button != null, "no button " + path);
			button.SendMessage("OnClick");
			PlayerLoop.Frame();
		}

		/// <summary>A component of the scene object at a path.</summary>
		protected static T At<T>(string path) where T : Component
		{
			GameObject go = Player.Scene.Find(path);
			Assert.True(go != null, "no object " + path);
			return go.GetComponent<T>();
		}

		protected static string Text(string path) => At<UILabel>(path).text;

		/// <summary>The tiles a list made from its prefab.</summary>
		protected static IEnumerable<T> Tiles<T>(string grid) where T : Component
		{
			Transform t = Player.Scene.Find(grid).transform;
			// Children without a T are dropped, so a child that is not a tile doesn't show up as
			// null.
			return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<T>()).Where(x => x != null);
		}

		protected static ObjectDataPacket Objects(params ObjectInfo[] objects)
		{
			var packet = new ObjectDataPacket();
			foreach (ObjectInfo o in objects) packet.addObjectNew(o);
			return packet;
		}

		/// <summary>An object of the user's on the server (type, name, data), as a play or a purchase leaves it.</summary>
		protected static ObjectInfo Object(int type, string name, params (string Key, int Value)[] data)
		{
			var o = new ObjectInfo(type, name);
			foreach (var (key, value) in data) o.setDataToInt(key, value);
			return o;
		}

		/// <summary>Sends a packet under the user's session (or another's) and waits for the answer.</summary>
		protected static void Send(BasePacket packet, string auth = null) => Session.Send(packet, auth ?? UserDataMgr.instance.userInfo.userAuthID);

		/// <summary>Runs frames until the request queue is empty and the condition holds.</summary>
		protected static void Until(Func<bool> done) => Assert.True(PlayerLoop.RunUntil(done), string.Join(" | ", PlayerLoop.Exceptions));
	}
}
