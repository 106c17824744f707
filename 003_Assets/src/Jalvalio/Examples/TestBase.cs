/*
 * Holds the shared state and callback handling for the example testers. Init stores the auth
 * values and resets PAGE to PAGE_MAIN. onCallbackResult records which reply arrived, so a subclass
 * can call it first and then switch on mPacket.
 */
using UnityEngine;

using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;

namespace Jalvalio.Examples
{
	public abstract class TestBase
	{

		public enum PAGE_BASE
		{
			PAGE_MAIN = 0,
			PAGE_DATA,
			PAGE_RESULT,

			PAGE_SUB_MAIN,
			PAGE_SUB_DATA,
			PAGE_SUB_RESULT,

			PAGE_END
		};
		
		PAGE_BASE mPage;

        protected string mAuthID;
		protected string mAuthSeq;

		protected BasePacket mTempPacket;
		
		protected string mResult;
        protected string mPacket;

		protected Vector2 scrollVector;

		public PAGE_BASE PAGE 
		{
			set { mPage = value; }
			get { return mPage; }
		}

		public string AUTHID 
		{
			set { mAuthID = value; }
			get { return mAuthID; }
        }

        public string AUTHSEQ
		{
            set { mAuthSeq = value; }
            get { return mAuthSeq; }
        }

		public BasePacket TEMPPACKET 
		{
			set { mTempPacket = value; }
			get { return mTempPacket; }
		}

		public virtual void Init(string authid, string authseq) 
		{
			mAuthID = authid;
			mAuthSeq = authseq;

			mPage = PAGE_BASE.PAGE_MAIN;
		}

		public virtual void Update() {}

		public abstract void OnGUI();

		protected TestBase() { }

		/// <summary>
		/// A non-zero error sends the global Test page back to the title screen and sets mPacket to
		/// null. A subclass that checks mPacket after calling this therefore skips its own
		/// handling. On success mPacket holds the reply's element name, for example "bannerinfos".
		/// </summary>
		public virtual void onCallbackResult(BasePacket packet)
		{
			if (packet.getError() != 0)
			{
				Test.Instance().PAGE = Test.TEST_PAGE.PAGE_TITLE_MAIN;

				mResult = packet.ToString();
                mPacket = null;
				Log.e("CALLBACK ERROR", Util.parseString(packet.getError()));
			}
			else
			{
                mPacket = packet.getElementName();
            }
		}
	}
}
