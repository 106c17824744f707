using System;
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 메시지
	/// </summary>
	public class MessageInfosPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "messageinfos";
		public const string PACKET_ELEMENTNAME_SUB = "message";
		public const string PACKET_URLNAME = "Event";
		
		public const int CATEGORY_MESSAGE = 0;
		
		/// <summary>
		/// 카운트 리턴
		/// </summary>
		public const int CATEGORY_COUNT = 1;

		public override string getElementSubName ()
		{
			return PACKET_ELEMENTNAME_SUB;
		}
		
		public override string getUrlName()
		{
			return PACKET_URLNAME;
		}
		
		public override string getElementName() {
			return PACKET_ELEMENTNAME;
		}
		
		public void setCategory(int category) {
			inPacket.Add("category", Util.parseString(category));			
		}
		
		/// <summary>
		/// 읽어들일 갯수
		/// </summary>
		public void setCount(int count) {
			inPacket.Add("count", Util.parseString(count));
		}
		
		/// <summary>
		/// 읽어들일 시작 위치
		/// </summary>
		public void setPos(int pos) {
			inPacket.Add("pos", Util.parseString(pos));
		}
		
		/// <summary>
		/// 만료시간
		/// </summary>
		public void setExpiryDays(int days) {
			inPacket.Add("expirydays", Util.parseString(days));
		}
		
		public int getNewMessageCount() {
			return Util.parseInt(outPacket["NEWCOUNT"]);
		}
		
		public Message getMessage(int pos) {
			return new Message(getItem(pos));
		}
		
		public override string ToString ()
		{
			return string.Format("[MessageInfosPacket]ERROR:{0}, TIME:{1}, COUNT:{2}", getError(), getTime(), getItemCount());
		}
		
		/// <summary>
		/// 이벤트 로그/쪽지 하나.
		/// </summary>
		public class Message : UnityEngine.Object
		{
			/// <summary>
			/// 쪽지 타입 - eventlog
			/// </summary>
			public const int TYPE_EVENTLOG = 1; 
			
			/// <summary>
			/// 쪽지 타입 - message
			/// </summary>
			public const int TYPE_MESSAGE = 2;
			
			/// <summary>
			/// 쪽지 타입 - team invite
			/// </summary>
			public const int TYPE_TEAMJOIN = 3;
			
			/// <summary>
			/// 쪽지 타입 - team out self
			/// </summary>
			public const int TYPE_TEAMOUTSELF = 4;
			
			/// <summary>
			/// 쪽지 타입 - team out
			/// </summary>
			public const int TYPE_TEAMOUT = 5;
			
			/// <summary>
			/// 쪽지 타입 - gift
			/// </summary>
			public const int TYPE_GIFT = 6;
			
			/// <summary>
			/// 쪽지 타입 - team delete
			/// </summary>
			public const int TYPE_TEAMDELETE = 7;
			
			/// <summary>
			/// 쪽지 타입 - shop clan buy
			/// </summary>
			public const int TYPE_SHOPMESSAGE = 8;
			
			/// <summary>
			/// 쪽지 타입 - point shop buy
			/// </summary>
			public const int TYPE_POINTSHOPMESSAGE = 9;

			/// <summary>
			/// 쪽지 authkey
			/// </summary>
			private string authkey;
			
			/// <summary>
			/// 보낸 사람 큐번호
			/// </summary>
			private string fromSeq;
			
			/// <summary>
			/// 메시지 내용
			/// </summary>
			private string message;
			
			/// <summary>
			/// 메시지 속성
			/// </summary>
			private string messageattr;
			
			/// <summary>
			/// 아이템
			/// </summary>
			private BaseItem item;
			
			/// <summary>
			/// 상태. 0:확인가능 1:수락가능 2:확인,수락가능
			/// </summary>
			private int active;
			
			/// <summary>
			/// 보낸 시간
			/// </summary>
			private string regtime;
			
			/// <summary>
			/// 쪽지 타입
			/// </summary>
			private int type;
			
			public Message(Hashtable data) {
				active = Util.parseInt (data["ACTIVE"]);
				type = Util.parseInt (data["MSG_TYPE"]);
				authkey = Util.parseString(data["AUTH_KEY"]);
				fromSeq = Util.parseString(data["REQUEST_AUTH_SEQ"]);
				message = Util.parseString(data["MSG_TEXT"]);
				regtime = Util.parseString(data["REG_TIME"]);
				item = new BaseItem(Util.parseInt(data["ITEM_TYPE"]), Util.parseInt(data["ITEM_ID"]), 
				                           Util.parseInt(data["ITEM_ATTR"]), Util.parseLong(data["ITEM_CNT"]));
				messageattr = Util.parseString(data["MSG_ATTR"]);
			}
			
			public string getAuthkey() {
				return authkey;
			}
			
			public string getFromSeq() {
				return fromSeq;
			}
			
			public string getMessage() {
				return message;
			}
			
			public string getMessageattr() {
				return messageattr;
			}
			
			public BaseItem getItem() {
				return item;
			}
			
 			/// <summary>
			/// 상태. 0:확인, 1:수락, 2:확인+수락
			/// </summary>
			public int getActive() {
				return active;
			}
			
			/// <summary>
			/// 보낸 시간
			/// </summary>
			public string getRegtime() {
				return regtime;
			}
			
			public int getType() {
				return type;
			}
			
			public override string ToString ()
			{
				return string.Format("[Message]AUTHKEY:{0}", getAuthkey());
			}
		}
	}
}
