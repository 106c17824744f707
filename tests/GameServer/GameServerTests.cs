using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Data;
using Jalvalio.Packet;
using UnityEngine;
using Xunit;

namespace Tests.GameServerTests
{
	/// <summary>The game-server stand-in's rules, through the real Jalvalio client (JalvalioManager + packets).</summary>
	public class GameServerTests : IDisposable
	{
		readonly GameServer.Server server = GameServer.Server.Start(0);

		public GameServerTests()
		{
			PlayerLoop.Reset();
			JalvalioConfig.setServerHost("127.0.0.1");
			JalvalioConfig.setServerPort(server.Port);
			new GameObject("JalvalioManager").AddComponent<JalvalioManager>();
		}

		public void Dispose()
		{
			PlayerLoop.Reset();
			server.Stop();
		}

		static T Send<T>(T packet, string authid) where T : BasePacket
		{
			bool done = false;
			if (authid != null) packet.setAuthId(authid);
			packet.setmCallbackResult(p => done = true);
			JalvalioManager.Instance().addRequest(packet);
			Assert.True(PlayerLoop.RunUntil(() => done));
			return packet;
		}

		static LoginPacket Login(string id)
		{
			var p = new LoginPacket();
			p.setAuthtype(LoginPacket.TYPE_RALREVIK);
			p.setLoginid(id);
			p.setLoginps(id);
			Assert.Equal(0, Send(p, null).getError());
			return p;
		}

		static void SetItem(string authid, int type, int id, long count)
		{
			var p = new ItemsDataPacket();
			p.addItem(ItemsDataPacket.OPERATOR_SET, type, id, 0, count);
			Assert.Equal(0, Send(p, authid).getError());
		}

		static ItemInfo[] Items(string authid)
		{
			var p = new ItemsInfoPacket();
			p.setCategory(ItemsInfoPacket.CATEGORY_ALL);
			Send(p, authid);
			return Enumerable.Range(0, p.getItemCount()).Select(p.getResult).ToArray();
		}

		[Fact]
		public void ItemsSetAddSubDeleteChangeWhatItemsInfoAnswers()
		{
			string auth = Login("items").getAuthID();
			var data = new ItemsDataPacket();
			data.addItem(ItemsDataPacket.OPERATOR_SET, 1, 2, 0, 100);
			data.addItem(ItemsDataPacket.OPERATOR_ADD, 1, 2, 0, 10);
			data.addItem(ItemsDataPacket.OPERATOR_SUB, 1, 2, 0, 30);
			data.addItem(ItemsDataPacket.OPERATOR_SUB, 1, 2, 0, 500);
			data.addItem(ItemsDataPacket.OPERATOR_SET, 2, 7, 3, 1);
			data.addItem(ItemsDataPacket.OPERATOR_ADD, 1, 5, 0, 4);
			data.addItem(ItemsDataPacket.OPERATOR_DEL, 1, 5, 0, 0);
			Send(data, auth);

			Assert.Equal(new long[] { 100, 110, 80, 80, 1, 4, 0 }, Enumerable.Range(0, data.getItemCount()).Select(i => data.getResult(i).getCount()));
			Assert.Equal(10010, data.getResult(3).getError());   // more than there is: refused, count kept
			Assert.Equal(ItemsDataPacket.OPERATOR_SUB, data.getResult(3).getOperator());

			var items = Items(auth);
			Assert.Equal(2, items.Length);
			Assert.Equal("1/2/0/80", string.Join("/", items[0].getType(), items[0].getId(), items[0].getAttr(), items[0].getCount()));
			Assert.Equal("2/7/3/1", string.Join("/", items[1].getType(), items[1].getId(), items[1].getAttr(), items[1].getCount()));
			Assert.NotEqual("", items[0].getRegtime());
		}

		[Fact]
		public void ObjectIsInsertedUpdatedAndDeleted()
		{
			string auth = Login("objects").getAuthID();
			var obj = new ObjectInfo(1, "OBJ_1");
			obj.setDataToInt("ITEM_1", 3);
			var insert = new ObjectDataPacket();
			insert.addObjectNew(obj);
			insert.addObjectNew(new ObjectInfo(2, "OBJ_2"));
			Send(insert, auth);
			long idx = insert.getResult(0).getIdx();
			Assert.True(idx > 0);
			Assert.NotEqual(idx, insert.getResult(1).getIdx());

			var info = new ObjectInfoPacket();
			info.setCategory(ObjectInfoPacket.CATEGORY_NAME);
			info.setValue("OBJ_1");
			ObjectInfo stored = Send(info, auth).getResult(0);
			Assert.Equal(1, info.getItemCount());
			Assert.Equal(idx, stored.getmIdx());
			Assert.Equal(3, stored.getDataToInt("ITEM_1"));

			stored.setDataToInt("ITEM_1", 9);
			var update = new ObjectDataPacket();
			update.addObjectSet(stored);
			Assert.Equal(0, Send(update, auth).getResult(0).getError());
			var after = new ObjectInfoPacket();
			after.setCategory(ObjectInfoPacket.CATEGORY_TYPE);
			after.setValue(1);
			Assert.Equal(9, Send(after, auth).getResult(0).getDataToInt("ITEM_1"));

			var delete = new ObjectDataPacket();
			delete.addObjectDel(idx);
			delete.addObjectDel(idx);
			Send(delete, auth);
			Assert.Equal(0, delete.getResult(0).getError());
			Assert.Equal(10011, delete.getResult(1).getError());   // already gone
			var all = Send(new ObjectInfoPacket(), auth);
			Assert.Equal(new[] { "OBJ_2" }, Enumerable.Range(0, all.getItemCount()).Select(i => all.getResult(i).getmObjectName()));
		}

		[Fact]
		public void GiftMessageIsSentListedAndAcceptedIntoTheRecipientsItems()
		{
			string sender = Login("sender").getAuthID();
			LoginPacket to = Login("recipient");
			SetItem(sender, 1, 2, 8);

			var send = new MessageDataPacket();
			send.setToAuthSeq(to.getAuthSeq());
			send.setMessage("좀비 조심해");
			send.setAttr("ITEM");
			send.setItem(new BaseItem(1, 2, 0, 5));
			Assert.Equal(0, Send(send, sender).getError());
			Assert.Equal(3, Items(sender)[0].getCount());   // the gift left the sender

			var list = new MessageInfosPacket();
			list.setCategory(MessageInfosPacket.CATEGORY_MESSAGE);
			list.setPos(0);
			list.setCount(10);
			list.setExpiryDays(3);
			list.setmSecret(2);
			Send(list, to.getAuthID());
			Assert.Equal(1, list.getNewMessageCount());
			var message = list.getMessage(0);
			Assert.Equal(MessageInfosPacket.Message.TYPE_GIFT, message.getType());
			Assert.Equal("좀비 조심해", message.getMessage());
			Assert.Equal(5, message.getItem().getCount());

			var accept = new MessageResultsPacket();
			accept.addResult(message.getAuthkey(), MessageResultsPacket.RESULT_ACCEPT);
			accept.addResult("no-such-key", MessageResultsPacket.RESULT_VIEW);
			Send(accept, to.getAuthID());
			Assert.Equal("0", accept.getItem(0)["error"]);
			Assert.Equal("10011", accept.getItem(1)["error"]);
			Assert.Equal(5, Items(to.getAuthID()).Single(i => i.getId() == 2).getCount());

			var again = new MessageInfosPacket();
			again.setCategory(MessageInfosPacket.CATEGORY_MESSAGE);
			Assert.Equal(0, Send(again, to.getAuthID()).getItemCount());
		}

		[Fact]
		public void PointShopRefusesTooLittleMoneyThenSpendsThePrice()
		{
			string auth = Login("buyer").getAuthID();
			var catalog = new PointShopInfoPacket();
			catalog.setCategory(PointShopInfoPacket.CATEGORY_ID);
			catalog.setValue(13);
			var product = Send(catalog, auth).getPointShop(0);
			int price = product.getSaleprice() > 0 ? product.getSaleprice() : product.getPrice();
			SetItem(auth, 1, product.getItemid(), price - 1);

			var refused = new PointShopResultPacket();
			refused.setPointShopId(13);
			Assert.Equal(10010, Send(refused, auth).getError());
			Assert.Equal(price - 1, Items(auth).Single().getCount());

			SetItem(auth, 1, product.getItemid(), price + 7);
			var bought = new PointShopResultPacket();
			bought.setPointShopId(13);
			Assert.Equal(0, Send(bought, auth).getError());
			Assert.Equal(7, bought.getResult(0).getCount());   // the money as it now stands
			var items = Items(auth);
			Assert.Equal(7, items.Single(i => i.getId() == product.getItemid()).getCount());
			Assert.Equal(bought.getResult(1).getCount(), items.Single(i => i.getId() == bought.getResult(1).getId()).getCount());
		}

		[Fact]
		public void RandomBoxDrawReturnsRowsOfThatBox()
		{
			string auth = Login("drawer").getAuthID();
			var boxes = Send(new RandomBoxInfoPacket(), auth);
			var box = boxes.getResult(0);

			var list = new RandomBoxResultPacket();
			list.setCategory(RandomBoxResultPacket.CATEGORY_RESULTRENEW);
			list.setName(box.getName());
			Send(list, auth);
			var draw = new RandomBoxResultPacket();
			draw.setCategory(RandomBoxResultPacket.CATEGORY_RESULT);
			draw.setName(box.getName());
			draw.setCount(10);
			Send(draw, auth);
			Assert.Equal(0, draw.getError());
			Assert.Equal(10, draw.getItemCount());

			// every row drawn is one of this box's rows in the stand-in's catalogue, and its item was granted
			using var catalog = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalog.json")));
			var boxRows = catalog.RootElement.GetProperty("randomBoxes").EnumerateArray().Single(b => b.GetProperty("NAME").GetString() == box.getName())
				.GetProperty("_rows").EnumerateArray().Select(r => r.GetProperty("IDX").GetInt64()).ToArray();
			var rows = Enumerable.Range(0, draw.getItemCount()).Select(draw.getResult).ToArray();
			Assert.All(rows, r => Assert.Contains(r.getIdx(), boxRows));
			var items = Items(auth);
			foreach (var drawn in rows.GroupBy(r => r.getId()))
				Assert.Equal(drawn.Sum(r => r.getCount()), items.Single(i => i.getId() == drawn.Key).getCount());

			var other = new RandomBoxResultPacket();
			other.setCategory(RandomBoxResultPacket.CATEGORY_RESULT);
			other.setName("NO SUCH BOX");
			Assert.Equal(10011, Send(other, auth).getError());
		}

		[Fact]
		public void UnknownOrLoggedOutAuthIdGetsSessionExpired()
		{
			Assert.Equal(10003, Send(new ItemsInfoPacket(), "not-a-session").getError());

			string auth = Login("leaver").getAuthID();
			Assert.Equal(0, Send(new UserInfoPacket(), auth).getError());
			Send(new LogoutPacket(), auth);
			Assert.Equal(10003, Send(new UserInfoPacket(), auth).getError());
			Assert.Equal(0, Send(new UserInfoPacket(), Login("leaver").getAuthID()).getError());
		}
	}
}
