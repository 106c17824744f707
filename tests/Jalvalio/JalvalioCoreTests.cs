/*
 * Tests for the Jalvalio client. Packets turn their setters into request XML and fill their
 * getters from SOAP answers, and SecretManager encodes text so it fits inside XML attributes.
 * BaseObject parses its object data and writes it back. The network tests pick a free loopback
 * port and point JalvalioConfig at it. They then create JalvalioManager as a component and step
 * PlayerLoop until the packet callbacks have run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Constants;
using Jalvalio.Net.Protocol;
using Jalvalio.Packet;
using Jalvalio.Utils;
using UnityEngine;
using Xunit;

namespace Tests.Jalvalio
{
	public class JalvalioCoreTests
	{
		[Fact]
		public void RequestXmlCarriesRootValuesAndSubElements()
		{
			var packet = new MessagePushPacket();
			packet.setAuthId("AUTH1");
			// Quotes, angle brackets and an ampersand would break an XML attribute, so the
			// attribute must hold the encoded form, and decryptURL has to restore it exactly.
			packet.setMessage("안녕 <zombie> & \"squad\"");
			packet.addToAuthSeq("7");
			packet.addToAuthSeq("8");

			var doc = SoapEnvelope.parse(packet.getXml());
			var root = (XmlElement)doc.GetElementsByTagName("messagepush")[0];
			Assert.Equal("http://hub.gameserver.example/Event", root.NamespaceURI);
			Assert.Equal("AUTH1", root.GetAttribute("authid"));
			// The secret attribute was never set, yet the request carries "0".
			Assert.Equal("0", root.GetAttribute("secret"));
			Assert.Equal("안녕 <zombie> & \"squad\"", SecretManager.decryptURL(root.GetAttribute("message")));
			var subs = root.GetElementsByTagName("push");
			Assert.Equal(2, subs.Count);
			Assert.Equal("8", SecretManager.decryptURL(((XmlElement)subs[1]).GetAttribute("authseq")));
		}

		[Fact]
		public void AFriendRequestIsLoggedUnderItsOwnTypeBelowTheAppsTypes()
		{
			var packet = new UserLogDataPacket();
			Assert.True(packet.addLogFriendRequest("friend7"));
			// addLog refuses a type one below MIN_TYPE and writes nothing, while the friend
			// request is still logged as type 1, so exactly one log element results.
			Assert.False(packet.addLog(UserLogDataPacket.MIN_TYPE - 1, "other"));

			var logs = SoapEnvelope.parse(packet.getXml()).GetElementsByTagName("log");
			Assert.Equal(1, logs.Count);
			Assert.Equal("1", SecretManager.decryptURL(((XmlElement)logs[0]).GetAttribute("type")));
			Assert.Equal("friend7", SecretManager.decryptURL(((XmlElement)logs[0]).GetAttribute("name")));
		}

		[Fact]
		public void AnswerFillsErrorTimeGettersAndRows()
		{
			var packet = new ItemsInfoPacket();
			// The answer's time values are percent-encoded ("%20" for a space, "%3A" for a colon)
			// and the getters return them decoded. 5000000000 is too large for an int, so the
			// count is read as a long. The second item has no UP_TIME.
			packet.setXml(SoapEnvelope.parse(SoapEnvelope.wrap(
				"<itemsinfo error=\"0\" time=\"2026-12-10%2018%3A00%3A00\" authseq=\"42\">" +
				"<item ITEM_TYPE=\"2\" ITEM_ID=\"204\" ITEM_ATTR=\"1\" ITEM_CNT=\"5000000000\" UP_TIME=\"2026-12-10%2017%3A00%3A00\"/>" +
				"<item ITEM_TYPE=\"1\" ITEM_ID=\"1\" ITEM_ATTR=\"0\" ITEM_CNT=\"300\"/></itemsinfo>")));

			Assert.Equal(0, packet.getError());
			Assert.Equal("2026-12-10 18:00:00", packet.getTime());
			Assert.Equal("42", packet.getAuthSeq());
			Assert.Equal(2, packet.getItemCount());
			var item = packet.getResult(0);
			Assert.Equal(204, item.getId());
			Assert.Equal(5000000000L, item.getCount());
			Assert.Equal("2026-12-10 17:00:00", item.getRegtime());
			Assert.Equal(300, packet.getResult(1).getCount());
		}

		[Fact]
		public void AnswerWithoutItsElementIsAParseError()
		{
			var packet = new LoginPacket();
			// A logout element can't answer a login packet, so the packet reports ERROR_PARSE and
			// its auth id stays empty.
			packet.setXml(SoapEnvelope.parse(SoapEnvelope.wrap("<logout error=\"0\"/>")));
			Assert.Equal(ErrorCode.ERROR_PARSE, packet.getError());
			Assert.Equal("", packet.getAuthID());
		}

		[Fact]
		public void SecretManagerRoundTripsKoreanTextAndObjectData()
		{
			foreach (string s in new[] { "좀비 스쿼드 테스터", "{ITEM_1=3,NAME=좀비,URL=http://x.example/a?b=1&c=2}", "{\"a\":[1,2]}" })
			{
				string enc = SecretManager.encryptURL(s);
				// None of these characters may survive encoding, since they would end the
				// attribute value or start markup.
				Assert.DoesNotContain("\"", enc);
				Assert.DoesNotContain("<", enc);
				Assert.DoesNotContain("&", enc);
				Assert.Equal(s, SecretManager.decryptURL(enc));
			}
		}

		[Fact]
		public void BaseObjectParsesObjectDataAndWritesItBack()
		{
			// "broken" has no '=' and is dropped, and " ITEM_2" loses its leading space, so two
			// entries remain.
			var data = new Hashtable { { "OBJECT_TYPE", "3" }, { "OBJECT_NAME", "OBJ_1" }, { "OBJECT_DATA", "{ITEM_1=10, ITEM_2=abc,broken}" } };
			var obj = new BaseObject(data);
			Assert.Equal(3, obj.getmObjectType());
			Assert.Equal(10, obj.getDataToInt("ITEM_1"));
			Assert.Equal("abc", obj.getDataToString("ITEM_2"));
			Assert.Equal(2, obj.getDataCount());

			obj.setDataToLong("ITEM_1", 11);
			// toHashMap carries the changed value, so a new object built from it reads 11.
			var back = new BaseObject(obj.toHashMap());
			Assert.Equal(11, back.getDataToLong("ITEM_1"));
			Assert.Equal("OBJ_1", back.getmObjectName());
		}

		static int FreePort()
		{
			// Port 0 lets the OS choose a port. Stopping the listener frees that port for the
			// test's own server or, in the refusal test, leaves nothing listening.
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		static JalvalioManager StartManager(int port)
		{
			// The reset clears earlier tests' objects from the loop before a new manager is
			// created.
			PlayerLoop.Reset();
			JalvalioConfig.setServerHost("127.0.0.1");
			JalvalioConfig.setServerPort(port);
			return new GameObject("JalvalioManager").AddComponent<JalvalioManager>();
		}

		[Fact]
		public void QueueAnswersRequestsInOrderAndCallsBackOnce()
		{
			int port = FreePort();
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			var seen = new List<string>();
			// Each answer's error equals the loop index, so the first request gets error 0 and the
			// second gets error 1. The element name follows the request body.
			Task.Run(() =>
			{
				for (int i = 0; i < 2; i++)
				{
					var ctx = listener.GetContext();
					string body = new System.IO.StreamReader(ctx.Request.InputStream).ReadToEnd();
					lock (seen) seen.Add(ctx.Request.Url.AbsolutePath + " " + ctx.Request.Headers["SOAPAction"]);
					string element = body.Contains("<login ") ? "login" : "logout";
					byte[] answer = Encoding.UTF8.GetBytes(SoapEnvelope.wrap("<" + element + " error=\"" + i + "\" time=\"t" + i + "\" authid=\"A" + i + "\"/>"));
					ctx.Response.OutputStream.Write(answer, 0, answer.Length);
					ctx.Response.Close();
				}
			});
			try
			{
				StartManager(port);
				var calls = new List<BasePacket>();
				var login = new LoginPacket();
				login.setLoginid("u1");
				login.setmCallbackResult(p => calls.Add(p));
				var logout = new LogoutPacket();
				logout.setmCallbackResult(p => calls.Add(p));
				JalvalioManager.instance.addRequest(login);
				// The tag is set after queuing, and the assertions expect it to survive the
				// answer.
				login.setTag("OnRecvLogin");
				JalvalioManager.instance.addRequest(logout);

				Assert.True(PlayerLoop.RunUntil(() => calls.Count == 2));
				// These extra frames check that no callback fires a second time.
				PlayerLoop.Frames(10);
				Assert.Equal(new BasePacket[] { login, logout }, calls);
				Assert.Equal("A0", login.getAuthID());
				Assert.Equal("OnRecvLogin", login.getTag());
				Assert.Equal(1, logout.getError());
				Assert.Equal(new[] { "/Auth \"http://hub.gameserver.example/Auth/login\"", "/Auth \"http://hub.gameserver.example/Auth/logout\"" }, seen);
			}
			finally { listener.Stop(); }
		}

		[Fact]
		public void RefusedConnectionStillCallsBackWithAnError()
		{
			// Nothing listens on this port, so the connection is refused.
			StartManager(FreePort());
			var calls = 0;
			var packet = new ServerVersionPacket();
			packet.setmCallbackResult(p => calls++);
			JalvalioManager.Instance().addRequest(packet);
			Assert.True(PlayerLoop.RunUntil(() => calls == 1));
			// Even on failure, the packet's time and tag come back as empty strings rather than
			// null.
			Assert.Equal(ErrorCode.ERROR_NETWORK, packet.getError());
			Assert.Equal("", packet.getTime());
			Assert.Equal(string.Empty, packet.getTag());
		}
	}
}
