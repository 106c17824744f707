/*
 * Shows the banner list sent by the server and reports banner clicks back to it. Init stores the
 * auth values and at once requests the list. The reply arrives in onCallbackResult, which keeps
 * the packet in TEMPPACKET so that OnGUI_MAIN can redraw it on every GUI pass. Pressing a banner's
 * link button first queues a banner-result request for that banner's idx and then opens its link
 * URL with Application.OpenURL.
 */
using UnityEngine;

using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;

namespace Jalvalio.Examples
{
	public class TestBanner : TestBase 
	{

		public TestBanner()
		{
		}

		public override void Init(string authid, string authseq)
		{
			base.Init(authid, authseq);

			// The request is sent after base.Init so that AUTHID is already set. With an empty
			// AUTHID no request is queued and the page shows no list.
			sendBannerInfosPacket();
		}

		public override void OnGUI()
		{
			switch(PAGE)
			{
			case PAGE_BASE.PAGE_MAIN : OnGUI_MAIN();	break;
			}
		}

		public void OnGUI_MAIN()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			{
				// Init does not clear TEMPPACKET, so a list received earlier stays on screen until
				// a new reply replaces it. The element-name check keeps a packet of another type
				// from being cast.
				if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("bannerinfos"))
				{
					BannerInfosPacket tPacket = (BannerInfosPacket)TEMPPACKET;
					
					Test.Instance().OnGUI_NETINFO(tPacket);
					
					scrollVector = GUILayout.BeginScrollView(scrollVector);
					{
						for(int i = 0; i < tPacket.getItemCount(); i++)
						{
							BannerInfosPacket.Banner mBanner = tPacket.getBanner(i);

							GUILayout.BeginHorizontal(GUI.skin.box);
							{
								GUILayout.Label(Util.parseString(mBanner.getIdx()));
								GUILayout.Label(mBanner.getTitle());
								GUILayout.Label(mBanner.getImageurl());
								if(GUILayout.Button(mBanner.getLinkurl()))
								{
									sendBannerResultPacket(mBanner.getIdx());
									Application.OpenURL(mBanner.getLinkurl());
								}
							}
							GUILayout.EndHorizontal();
						}
					}
					GUILayout.EndScrollView();
				}
			}
			GUILayout.EndVertical();

			if(GUILayout.Button("BACK"))
			{
				// Returns to the menu by setting SUBPAGE on the TestJalvalio held by
				// Test.Instance(). That object's OnGUI then stops forwarding to this page.
				Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;
			}
		}

		#region Packet파트

		/**
		 * 서버로부터의 결과값 받기
		 */
		public override void onCallbackResult(BasePacket packet)
		{
            base.onCallbackResult(packet);

            if (Util.isNullOrEmpty(mPacket))
            {
                return;
            }

            // base.onCallbackResult sets mPacket only on success, so an error reply returns above.
            // A bannerresult reply needs no change of screen.
            switch (mPacket)
            {
                case "bannerinfos":
                    TEMPPACKET = packet;
                    PAGE = PAGE_BASE.PAGE_MAIN;
                    break;
                case "bannerresult":
                    break;
            }
		}

		#endregion

		#region Send명령어

		//BannerResult
		void sendBannerResultPacket(int idx)
		{
			if(string.IsNullOrEmpty(AUTHID))
			{
				mResult = "NEED LOGIN";
				return;
			}
			
			BannerResultPacket tPacket = new BannerResultPacket();
			tPacket.setmCallbackResult(onCallbackResult);
			tPacket.setAuthId(AUTHID);
			tPacket.setBannerIdx(idx);
			tPacket.setCategory(1);
			JalvalioManager.Instance().addRequest(tPacket);
		}

		//Banner정보
		void sendBannerInfosPacket()
		{
			if(string.IsNullOrEmpty(AUTHID))
			{
				mResult = "NEED LOGIN";
				return;
			}
			BannerInfosPacket tPacket = new BannerInfosPacket();
			tPacket.setmCallbackResult(onCallbackResult);
			tPacket.setAuthId(AUTHID);
			JalvalioManager.Instance().addRequest(tPacket);
		}

		#endregion
	}
}
