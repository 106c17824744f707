using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 쪽지결과 (여러개를 QUEUE에 넣어서 1회에 보낼수있다.)
	/// </summary>
	public class MessageResultsPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "messageresults";
		public const string PACKET_ELEMENTNAME_SUB = "message";
		public const string PACKET_URLNAME = "Event";
		
		/// <summary>
		/// 쪽지 확인
		/// </summary>
		public const int RESULT_VIEW = 1;
		
		/// <summary>
		/// 쪽지 제거
		/// </summary>
		public const int RESULT_DELETE = 2;
		
		/// <summary>
		/// 쪽지 수락
		/// </summary>
		public const int RESULT_ACCEPT = 3;
		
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
		
		/// <summary>
		/// 큐에 쪽지 결과를 넣음
		/// </summary>
		public void addResult(string authkey, int result) {
			Hashtable data = new Hashtable ();
			
			data.Add ("authkey", authkey);
			data.Add ("result", Util.parseString(result));

			inArrayData.Add (data);
		}
	}
}
