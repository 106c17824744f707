using System.Collections;
using System.Collections.Generic;

using Jalvalio.Base;
using Jalvalio.Net;

namespace Jalvalio.Run
{
	/// <summary>
	/// 요청 큐. JalvalioManager가 매 프레임 update()를 코루틴으로 돌린다. 한 번에 하나의 요청만 보낸다.
	/// </summary>
	public class MainRunnable
	{
		private Queue<BasePacket> mQueue = new Queue<BasePacket>();
		private bool mBusy = false;

		/// <summary>
		/// [UI Thread] 큐에 넣기만 한다. (태그는 넣은 뒤에 설정될 수 있다)
		/// </summary>
		public void addRequest(BasePacket packet) {
			mQueue.Enqueue(packet);
		}

		public IEnumerator update() {
			if (mBusy || mQueue.Count == 0) yield break;
			mBusy = true;
			BasePacket packet = mQueue.Dequeue();
			JalvalioRequest request = new JalvalioRequest(packet);
			try {
				yield return request.send();
				request.receive();
			} finally {
				mBusy = false;
			}
			packet.callback();
		}
	}
}
