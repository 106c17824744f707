/*
 * Runs each page of the sample client as one xUnit fact, clicking labels, typing into numbered
 * fields and then checking the client's screen, console output or the server's log of served
 * requests. When a scenario needs state the pages cannot make (stock items, a gift from another
 * account, gold, a team join), the test builds the packet itself and sends it through
 * Session.Send, under a session from Session.SignIn; that call waits for the answer and asserts
 * error 0. The expected account numbers follow sign-in order: the first account signed in is
 * 100001 and the next is 100002.
 */
using System;
using System.Text.RegularExpressions;
using Jalvalio.Packet;
using Xunit;

namespace Tests.Sample
{
	/// <summary>Every page of the Jalvalio sample client, driven through the Player's frame loop and clicks against the server stand-in.</summary>
	public class SamplePageTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance of the class for every fact, so each test gets its own
		/// client, and with it its own server port and fresh accounts.
		/// </summary>
		readonly SampleClient c = new SampleClient();
		/// <summary>
		/// Called by xUnit after each fact, so that no client outlives its test.
		/// </summary>
		public void Dispose() => c.Dispose();

		[Fact]
		public void TitlePageShowsServerGameAndDeviceInfo()
		{
			c.Click("SERVER INFO", "SERVER VERSION:   1.0.0");
			c.Click("BACK", "DEVICE INFO");
			// The game's download address is expected to carry the port of this test's server.
			c.Click("GAME INFO", "DOWN URL:   127.0.0.1:" + c.Server.Port);
			c.Click("BACK", "DEVICE INFO");
			c.Click("DEVICE INFO", "SYSTEMINFO:");
			Assert.Contains("Android", c.Screen);
		}

		[Fact]
		public void DeviceDataIsSent()
		{
			c.Login("device1");
			c.Click("devicedata", "PACKET:   devicedata");
			Assert.Contains("Auth/devicedata user=100001 error=0", c.Served);
		}

		[Fact]
		public void UserChangesProfileAndDropsOut()
		{
			c.Login("user1");
			c.Click("userinfo", "로그인ID:   user1");
			c.Click("변경", "SEND");
			c.Type(1, "좀비");
			c.Click("SEND", "닉네임:   좀비");
			c.Click("탈퇴", "DEVICE INFO");
			// The same login id after dropping out makes a new account: it is numbered 100002 and
			// no longer has the nickname.
			c.Login("user1");
			c.Click("userinfo", "고유ID(AUTHSEQ):   100002");
			Assert.DoesNotContain("좀비", c.Screen);
		}

		[Fact]
		public void FriendIsAddedByLoginIdAfterLogout()
		{
			// friend2 signs in first and becomes 100001; friend1 then becomes 100002 and sees
			// itself as row 0 of its own friend list.
			c.Login("friend2");
			c.Click("LOGOUT", "DEVICE INFO");
			c.Login("friend1");
			c.Click("userfriendsinfo", "0  friend1  100002");
			c.Click("ADD", "SEND");
			c.Type(1, "friend2");
			c.Click("SEND", "1  friend2  100001");
		}

		[Fact]
		public void BannerClickIsReportedAndOpened()
		{
			c.Login("banner1");
			c.Click("bannerinfos", "Welcome, squad");
			c.Click("1");
			// The banner click is shown to reach the server before the console is checked for the
			// opened address.
			c.UntilServed("Event/bannerresult user=100001 error=0");
			Assert.Contains("Application.OpenURL http://127.0.0.1:" + c.Server.Port + "/files/notice.txt", c.Console);
		}

		[Fact]
		public void EventsOfThreeCategoriesAndAClick()
		{
			c.Login("event1");
			c.Click("eventinfos", "Server notice");
			c.Click("이벤트", "Login gift: 100 gold");
			c.Click("인게임 이벤트", "Wave 10 bonus: 5 bucks");
			c.Click("1", "PACKET:   eventresult");
			Assert.Contains("Application.OpenURL", c.Console);
		}

		[Fact]
		public void MessageIsSentReadAndDeleted()
		{
			c.Login("msg1");
			c.Click("messageinfos", "PACKET:   messageinfos");
			// The recipient field is expected to hold the sender's own account, so the message
			// comes back to msg1.
			c.Click("SEND MESSAGE", "TO AUTHSEQ:   1:\"100001\"");
			c.Type(2, "안녕 좀비들");
			c.Click("SEND");
			c.UntilServed("Event/messagedata user=100001 error=0");
			c.Click("BACK", "MESSAGE:   안녕 좀비들");
			c.Click("READ");
			c.UntilServed("Event/messageresults user=100001 error=0 rows=1");
			c.Click("DELETE");
			c.Until(() => !c.Screen.Contains("안녕 좀비들"), "the message deleted");
		}

		[Fact]
		public void GiftMessageIsAccepted()
		{
			// The giver signs in first and is 100001; the taker comes second and is 100002, which
			// is the number the gift is addressed to.
			string giver = Session.SignIn("giver");
			var set = new ItemsDataPacket();
			// The argument order is type, id, attribute, count: the giver is stocked with 5 of
			// item 3 so that it can give 2.
			set.addItem(ItemsDataPacket.OPERATOR_SET, 1, 3, 0, 5);
			Session.Send(set, giver);
			Session.SignIn("taker");
			var gift = new MessageDataPacket();
			gift.setToAuthSeq("100002");
			gift.setMessage("선물");
			gift.setItem(1, 3, 0, 2);
			Session.Send(gift, giver);
			c.Login("taker");
			c.Until("새로운 메세지 갯수:   1");
			c.Click("messageinfos", "ITEM:   [BaseItem]ID:3, TYPE:1, ATTR:0, COUNT:2");
			c.Click("ACCEPT");
			c.Until(() => !c.Screen.Contains("선물") && c.Screen.Contains("PACKET:"), "the gift taken");
			c.Click("BACK", "LOGOUT");
			// The accepted gift is in the taker's items: id 3, type 1, attribute 0, count 2.
			c.Click("itemsinfo", "3/1/0/2");
		}

		[Fact]
		public void ItemsAreCreatedAddedSetSubtractedDeletedAndExplained()
		{
			c.Login("item1");
			c.Click("itemsinfo", "ID / TYPE / ATTR / COUNT");
			// Worked counts for item 0: created at 100, add 10 gives 110, SET gives 100 again, and
			// subtract 10 gives 90.
			c.Click("NEW ITEM", "0/1/0/100");
			c.Click("COUNT 10 ADD", "0/1/0/110");
			c.Click("SET", "0/1/0/100");
			c.Click("COUNT 10 SUB", "0/1/0/90");
			c.Click("DELETE");
			c.Until(() => !c.Screen.Contains("0/1/0/"), "the item deleted");
			c.Click("ITEM EFFECT", "1/1/Gold/{USE=shop}");
		}

		[Fact]
		public void RankIsSetAndListed()
		{
			c.Login("rank1");
			c.Click("ranksinfo", "RANK / POINT / NICKNAME");
			// The expected text starts a line at rank 1, which means the set rank is listed.
			c.Click("RANK SET", "\n1 / ");
		}

		[Fact]
		public void ObjectsAreAddedEditedDeletedAndExplained()
		{
			c.Login("obj1");
			c.Click("objectinfo", "IDX / TYPE / NAME");
			c.Click("ADD", "1/1/OBJ_1");
			c.Click("EDIT", "EDIT_1=1");
			c.Click("DELETE");
			c.Until(() => !c.Screen.Contains("1/1/OBJ_1"), "the object deleted");
			c.Click("EFFECT", "204/1/{");
			Assert.Contains("ATK=12", c.Screen);
		}

		[Fact]
		public void ShopRefusesAnUnpaidPurchaseAndDeliversAPaidOne()
		{
			c.Login("shop1");
			c.Click("shopinfos", "zs.bucks.100/1100");
			c.Click("구매", "DEVICE INFO");							// no store confirmed a payment: refused, back to the title
			Assert.Contains("Shop/shopresult user=100001 error=10015", c.Served);
			c.Server.Pay(100001, "zs.bucks.100");					// the store's word that this one is paid
			c.Login("shop1");
			c.Click("shopinfos", "zs.bucks.100/1100");
			c.Click("구매", "결재코드:   100001-");
			Assert.Contains("ID:2, TYPE:1, ATTR:0, COUNT:100", c.Screen);	// the refused one gave nothing
		}

		[Fact]
		public void PointShopRefusesWithoutPointsThenSellsForGold()
		{
			c.Login("point1");
			c.Click("pointshopinfo", "1/1/5000 Bucks");
			Assert.Contains("13/2/Weapon box\n1250/1000", c.Screen);		// price / sale price
			c.ClickAfter("1/1/5000 Bucks", "구매");
			c.Until("DEVICE INFO");
			// Error 10010 is the refusal for a new account that has no gold yet.
			Assert.Contains("Shop/pointshopresult user=100001 error=10010", c.Served);
			var gold = new ItemsDataPacket();
			gold.addItem(ItemsDataPacket.OPERATOR_SET, 1, 1, 0, 10);
			// SignIn of the same login id reaches the same account the page logs into, so the gold
			// lands there.
			Session.Send(gold, Session.SignIn("point1"));
			c.Login("point1");
			c.Click("pointshopinfo", "1/1/5000 Bucks");
			c.ClickAfter("1/1/5000 Bucks", "구매");
			c.Until("ID:2, TYPE:1, ATTR:0, COUNT:5000");
			// The purchase took all 10 of the gold set above, leaving item 1 at 0.
			Assert.Contains("ID:1, TYPE:1, ATTR:0, COUNT:0", c.Screen);
		}

		/// <summary>
		/// Opens the team page, picks event 1 and creates a team under the given name, ending when
		/// the new team's row is shown.
		/// </summary>
		void CreateTeam(string name)
		{
			c.Click("teaminfos", "IDX / EVENTIDX / NAME / LEAD");
			c.Click("팀 생성", "1/Weekly squad war/4");
			c.Click("생성", "팀명:");
			c.Type(1, name);
			// This label differs from the 생성 clicked two steps earlier only by a trailing space.
			c.Click("생성 ", "1/1/" + name + "/");
		}

		[Fact]
		public void TeamIsCreatedShownRankedLeftAndPast()
		{
			c.Login("team1");
			CreateTeam("좀비헌터");
			c.Click("팀원 확인", "100001/");
			c.Click("BACK", "1/1/좀비헌터/100001");
			c.Click("랭크 확인", "1/0/좀비헌터");
			c.Click("BACK", "1/1/좀비헌터/100001");
			c.Click("탈퇴");
			c.Until(() => !c.Screen.Contains("좀비헌터") && c.Screen.Contains("PACKET:"), "the team left");
			c.Click("지난 팀 정보", "1/1/좀비헌터/");
		}

		[Fact]
		public void TeamLeaderKicksAMemberAndRejoinsByInvite()
		{
			// member1 signs in first and is 100001, which leaves the leader as 100002.
			string member = Session.SignIn("member1");
			c.Login("leader1");
			CreateTeam("squad");
			// The join is sent under the member's session, so it is account 100001 that joins team
			// 1.
			Action join = () => { var p = new TeamResultsPacket(); p.addJoinResult(1, "100001", "hi"); Session.Send(p, member); };
			join();
			c.Click("팀원 확인", "100001/");
			c.ClickAfter("100001/", "강퇴");
			c.Until("IDX / EVENTIDX / NAME / LEAD");
			c.Click("팀원 확인", "100002/");
			Assert.DoesNotContain("100001/", c.Screen);
			c.Click("BACK", "1/1/squad/100002");
			join();
			c.Click("탈퇴");
			c.Until(() => !c.Screen.Contains("squad") && c.Screen.Contains("PACKET:"), "the team left");
			// After the leader leaves, the past-team row shows 100001 as lead.
			c.Click("지난 팀 정보", "1/1/squad/100001");
			c.Click("초대");
			c.Until(() => c.Screen.Contains("1/1/squad/100001") && c.Screen.Contains("[1 팀원 확인]"), "back in the team");
			c.Click("팀원 확인", "100002/");
		}

		[Fact]
		public void TextsAreListed()
		{
			c.Login("text1");
			c.Click("textinfo", "2 / 1 / 좀비 스쿼드에 오신 것을 환영합니다");
		}

		[Fact]
		public void CustomerServiceRefusesABlankFieldThenSends()
		{
			c.Login("cs1");
			c.Click("csdata", "Content:");
			c.Toggle(2);
			c.Type(4, "zombie@example.com");
			c.Type(5, "010-1234-5678");
			c.Click("SEND");
			c.Type(6, "결제가 안돼요");
			c.Click("SEND", "PACKET:   csdata");
			// The first SEND, made while field 6 was still blank, must not have reached the
			// server: exactly one csdata is logged.
			Assert.Single(Regex.Matches(c.Served, "Event/csdata"));
		}

		[Fact]
		public void PushKeyIsRegisteredPushedAndUnregistered()
		{
			c.Login("push1");
			c.Click("pushinfo", "zombiesquad-local");
			c.Click("등록", "123456789");
			c.Click("PUSH MESSAGE", "PACKET:   messagepush");
			c.Click("BACK", "123456789");
			c.Click("해제");
			c.Until(() => !c.Screen.Contains("123456789"), "the push key removed");
		}

		[Fact]
		public void UserLogIsAddedAndListed()
		{
			c.Login("log1");
			c.Click("userloginfo", "TYPE / NAME / LPARAM / RPARAM / MESSAGE / TIME");
			c.Click("ADD LOG", "1000/TEST/0/0/HELLO/");
		}

		/// <summary>
		/// Counts the lines that begin with 11/, 12/ or 13/, the rows of drawn results.
		/// </summary>
		int Draws() => Regex.Matches(c.Screen, @"(?m)^1[123]/").Count;

		[Fact]
		public void RandomBoxPicksListsAndResets()
		{
			c.Login("box1");
			c.Click("randomboxinfo", "1/1/GOLDBOX/Gold, mostly");
			c.Click("선택 1", "REMAINTIME");
			Assert.Equal(1, Draws());
			c.Click("BACK", "GOLDBOX");
			c.Click("선택 10", "REMAINTIME");
			Assert.Equal(10, Draws());
			c.Click("BACK", "GOLDBOX");
			c.Click("리스트", "REMAINTIME");
			// The list holds both earlier draws: 1 + 10 = 11.
			Assert.Equal(11, Draws());
			c.Click("BACK", "GOLDBOX");
			c.Click("초기화", "REMAINTIME");
			Assert.Equal(0, Draws());
		}

		[Fact]
		public void FileIsDownloadedWithProgress()
		{
			c.Login("file1");
			c.Click("fileinfo", "notice.txt/1/58/http://127.0.0.1:" + c.Server.Port + "/files/notice.txt");
			c.Click("다운로드", "download = ");
			c.Until(() => c.Console.Contains("OnAllFinish") && c.Screen.Contains("[2 다운로드]"), "the download finished");
			// The console reports the same 58 that the file row listed.
			Assert.Contains("OnFinishDownLoad : 58", c.Console);
		}

		[Fact]
		public void ChargeItemIsUsedIncreasedResetAndCharges()
		{
			// TestChargeItem's item 2 gains 1 every 60 s: 10 of them, 56 s already charged (ITEM_ATTR)
			var set = new ItemsDataPacket();
			set.addItem(ItemsDataPacket.OPERATOR_SET, 1, 2, 56, 10);
			Session.Send(set, Session.SignIn("charge1"));
			c.Login("charge1", "JalvalioEx Sample");
			c.Click("CHARGEITEM", "ITEM COUNT:   10");
			// With 56 of the 60 seconds already charged, the 11th item arrives after about 4 more
			// seconds.
			c.Until("ITEM COUNT:   11");
			c.Click("사용", "ITEM COUNT:   10");
			c.Click("증가", "ITEM COUNT:   11");
			c.Click("초기화", "ITEM COUNT:   10");
			// The reset is expected to be written back to the server as a single item row.
			c.UntilServed("Item/itemsdata user=100001 error=0 rows=1");
		}

		[Fact]
		public void FriendManagerSyncsLocalFriendsAndLogsOut()
		{
			// This account becomes 100001, and it is the number the friend sync later fills in for
			// login id 2123456789.
			Session.SignIn("2123456789");
			c.Login("fm1", "JalvalioEx Sample");
			c.Click("FRIENDMANAGER", "\n/2123456789/구름");
			c.Until(() => c.Console.Contains("STEP:FRIEND_SUCCESS"), "the sync");
			c.Click("BACK", "CHARGEITEM");
			c.Click("FRIENDMANAGER", "100001/2123456789/구름");
			// The other local friend has no account on the server, so its number column stays
			// empty.
			Assert.Contains("\n/BBBBCCDDEEGG/바다", c.Screen);
			c.Click("BACK", "CHARGEITEM");
			c.Click("LOGOUT", "DEVICE INFO");
		}
	}
}
