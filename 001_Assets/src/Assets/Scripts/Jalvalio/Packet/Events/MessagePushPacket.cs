/*
 * Sends one message to several recipients under the Event URL name. setMessage stores the text in
 * inPacket, and each addToAuthSeq call appends one recipient entry to inArrayData. The outcome for
 * each recipient comes back as an item read with getMessagePushResult, using the lower-case keys
 * error and authseq.
 */
using System;
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 이벤트 쪽지PUSH 요청
	/// 하나의 메시지를 여러 명에게 보낼 수 있음.
	/// </summary>
	public class MessagePushPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "messagepush";
		public const string PACKET_ELEMENTNAME_SUB = "push";
		public const string PACKET_URLNAME = "Event";
		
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
		
		public void setMessage(string message) {
			inPacket.Add("message", message);
		}
		
		/// <summary>
		/// 메시지를 받는 사람
		/// </summary>
		public void addToAuthSeq(string authseq) {
			// Creates one new Hashtable per recipient. Three calls, for example, give three
			// entries in inArrayData, in the order the calls were made.
			Hashtable data = new Hashtable ();
			
			data.Add ("authseq", authseq);
			
			inArrayData.Add (data);
		}
		
		public MessagePushResult getMessagePushResult(int pos) {
			return new MessagePushResult(getItem(pos));
		}
		
		/// <summary>
		/// 메시지 전송 결과
		/// </summary>
		public class MessagePushResult : UnityEngine.Object
		{
			/// <summary>
			/// 0:성공
			/// 0이아닐시에는 메시지 처리되지않음.
			/// </summary>
			private int error;
			
			/// <summary>
			/// 누구에게
			/// </summary>
			private string authseq;
			
			public MessagePushResult(Hashtable data) {
				// Uses lower-case keys here, unlike the upper-case keys that the other item
				// readers in this set use.
				error = Util.parseInt(data["error"]);
				authseq = Util.parseString(data["authseq"]);
			}
			
			public int getError() {
				return error;
			}
			
			public string getAuthseq() {
				return authseq;
			}
			
			public override string ToString ()
			{
				return string.Format("[MessagePushResult]ERROR:{0}, AUTHSEQ:{1}",
				                     getError(), getAuthseq());
			}
		}
	}
}
