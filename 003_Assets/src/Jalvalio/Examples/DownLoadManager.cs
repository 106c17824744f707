/*
 * Lazily created, persistent component that downloads queued URLs one at a time in a single
 * coroutine. Push only queues a request, and Excute starts a run only when the manager is idle and
 * the queue is not empty. Each result goes to the request's onFinish, or on error to OnError, and
 * OnFinish fires once the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Jalvalio.Examples
{
	// 파일 다운로드 관리: Push 한 요청을 차례로 받는다 (받는 동안 enabled)
	public class DownLoadManager : MonoBehaviour
	{
		public delegate void FinishDownLoad(WWW www);
		public delegate void ErrorHandler(string error);
		public delegate void FinishHandler();

		public class Request
		{
			public string url;
			public FinishDownLoad onFinish;

			public Request(string url, FinishDownLoad onFinish)
			{
				this.url = url;
				this.onFinish = onFinish;
			}
		}

		public event ErrorHandler OnError;
		public event FinishHandler OnFinish;

		private static DownLoadManager _instance = null;
		private Queue<Request> mQueue = new Queue<Request>();
		private WWW mWWW;
		private int mTotal, mDone;

		public static DownLoadManager instance
		{
			get {
				if(_instance == null) {
					GameObject go = new GameObject("DownLoadManager");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<DownLoadManager>();
					// The manager starts disabled, and enabled then serves as the busy flag that
					// Excute checks.
					_instance.enabled = false;
				}
				return _instance;
			}
		}

		// 전체 진행률 (0 ~ 1)
		public float CurrentProgress
		{
			get {
				if(mTotal == 0) { return 0; }
				// Counts the current download's partial progress: with 4 total, 1 done and the
				// current download at 0.5, the result is (1 + 0.5) / 4 = 0.375.
				return (mDone + (mWWW != null ? mWWW.progress : 0)) / mTotal;
			}
		}

		public void Push(Request request)
		{
			mQueue.Enqueue(request);
		}

		public void Excute()
		{
			if(enabled || mQueue.Count == 0) { return; }
			enabled = true;
			StartCoroutine(DownLoad());
		}

		// 남은 요청과 이벤트를 지운다 (같은 instance 를 다시 쓴다)
		public void Dispose()
		{
			// Called during a run, this still lets the current download finish, and then the loop
			// ends with an empty queue.
			mQueue.Clear();
			OnError = null;
			OnFinish = null;
		}

		IEnumerator DownLoad()
		{
			mTotal = mQueue.Count;
			mDone = 0;
			while(mQueue.Count > 0)
			{
				Request request = mQueue.Dequeue();
				mWWW = new WWW(request.url);
				yield return mWWW;

				if(!string.IsNullOrEmpty(mWWW.error)) {
					if(OnError != null) { OnError(mWWW.error); }
				}
				else if(request.onFinish != null) {
					request.onFinish(mWWW);
				}
				mDone++;
				// The total is recomputed so that requests pushed during a run are counted, and
				// the same loop downloads them.
				mTotal = mDone + mQueue.Count;
			}
			mWWW = null;
			enabled = false;
			if(OnFinish != null) { OnFinish(); }
		}
	}
}
