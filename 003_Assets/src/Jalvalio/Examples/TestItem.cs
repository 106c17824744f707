/*
 * Drives an IMGUI test screen for item requests queued on JalvalioManager. Init asks for the item
 * list. Each response comes back to onCallbackResult, which keeps list or effect packets in
 * TEMPPACKET and picks the page that OnGUI draws. Buttons on the list page send ItemsDataPacket
 * changes, and every data response triggers a fresh list request, so the screen returns to the
 * refreshed list. Every send needs a non-empty mAuthID; otherwise it only sets mResult to "NEED
 * LOGIN".
 */
namespace Jalvalio.Examples
{
	using System;
	using UnityEngine;
	using Jalvalio.Base;
	using Jalvalio.Packet;
	using Jalvalio.Data;
	using Jalvalio.Utils;
	using Debug = Jalvalio.Utils.JalvalioDebug;

    public class TestItem : TestBase
    {
        public TestItem()
        {
		}

		/// <summary>
		/// The first list request goes out after base.Init has run; if mAuthID is still empty at
		/// that point, the request is skipped and mResult reads NEED LOGIN.
		/// </summary>
		public override void Init(string authid, string authseq)
		{
			base.Init(authid, authseq);

			sendItemsInfoPacket();
		}

		public override void OnGUI()
		{
			switch(PAGE)
			{
				case PAGE_BASE.PAGE_MAIN:
					OnGUI_MAIN();
					break;
				case PAGE_BASE.PAGE_RESULT:
					OnGUI_RESULT();
					break;
				default:
					break;
			}
		}

		public void OnGUI_RESULT()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			{
				// Checking the element name before the cast keeps the result page from casting a
				// list packet; when TEMPPACKET holds anything else, only the empty box and BACK
				// are drawn.
				if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("itemseffect"))
				{
                    ItemsEffectPacket packet = (ItemsEffectPacket)TEMPPACKET;
					
					Test.Instance().OnGUI_NETINFO(packet);

                    scrollVector = GUILayout.BeginScrollView(scrollVector);
                    {						
                        for(int i = 0 ; i < packet.getItemCount() ; i++)
                        {
                            ItemEffect item = packet.getResult(i);

							GUILayout.BeginHorizontal(GUI.skin.box);
							{
								GUILayout.Label("ID / TYPE / NAME / EFFECT");

								GUILayout.Label(item.getId() + "/" + item.getType() + "/" + item.getName() + "/" + item.getEffect());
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
				// BACK does not switch the page itself; the page changes to the main list only
				// when the itemsinfo response arrives.
				sendItemsInfoPacket();
			}
		}

		public void OnGUI_MAIN()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			{
				// The same name check guards the ItemsInfoPacket cast, so the list and its buttons
				// appear only once an itemsinfo response is stored.
				if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("itemsinfo"))
				{
					ItemsInfoPacket packet = (ItemsInfoPacket)TEMPPACKET;

                    Test.Instance().OnGUI_NETINFO(packet);

					GUILayout.Label("ID / TYPE / ATTR / COUNT");
					
                    scrollVector = GUILayout.BeginScrollView(scrollVector);
                    {						
                        for(int i = 0 ; i < packet.getItemCount() ; i++)
                        {
                            ItemInfo item = packet.getResult(i);

                            {
                                GUILayout.Label(item.getId() + "/" + item.getType() + "/" + item.getAttr() + "/" + item.getCount());

								GUILayout.BeginHorizontal(GUI.skin.box);
								{									
									// The operator codes follow the button labels: 1 adds and 2
									// subtracts a count of 10, 3 deletes with a count of 0, and 0
									// sets the count to 100.
									if(GUILayout.Button("COUNT 10 ADD"))
									{
										sendItemsDataPacket(1, new BaseItem(item.getType(), item.getId(), 0, 10));
									}

									if(GUILayout.Button("COUNT 10 SUB"))
									{
										sendItemsDataPacket(2, new BaseItem(item.getType(), item.getId(), 0, 10));
									}

									if(GUILayout.Button("DELETE"))
									{
										sendItemsDataPacket(3, new BaseItem(item.getType(), item.getId(), 0, 0));
									}

									if(GUILayout.Button("SET"))
									{
										sendItemsDataPacket(0, new BaseItem(item.getType(), item.getId(), 0, 100));
									}
								}							
								GUILayout.EndHorizontal();
                            }							
                        }
                    }
                    GUILayout.EndScrollView();
				}
			}
			GUILayout.EndVertical();

			if(GUILayout.Button("NEW ITEM"))
			{
				// The list packet is needed here for its length, so NEW ITEM does nothing until an
				// itemsinfo response is stored.
				if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("itemsinfo"))
				{
					ItemsInfoPacket packet = (ItemsInfoPacket)TEMPPACKET;

                    // The new item's id is the current list length, with type 1 and count 100;
                    // with five items listed, the id sent is 5.
                    sendItemsDataPacket(0, new BaseItem(1, packet.getItemCount(), 0, 100));
				}
			}

			if(GUILayout.Button("ITEM EFFECT"))
			{
				sendItemsEffectPacket();	
			}

			if(GUILayout.Button("BACK"))
			{
				Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;
			}
		}

        public override void onCallbackResult(BasePacket packet)
        {
			base.onCallbackResult(packet);

			// The switch keys on mPacket after the base handler has run; a null or empty value
			// ends the call with no page change.
			if(Util.isNullOrEmpty(mPacket)) return;
			switch(mPacket)
			{
				case "itemsinfo":
					{
						TEMPPACKET = packet;

						PAGE = PAGE_BASE.PAGE_MAIN;
					}
					break;
				// A change is not shown from its own response; another list request follows, and
				// its itemsinfo response redraws the main page.
				case "itemsdata":
					{
						sendItemsInfoPacket();
					}
					break;
				case "itemseffect":
					{
						TEMPPACKET = packet;

						PAGE = PAGE_BASE.PAGE_RESULT;
					}
					break;
				default:
					break;
			}
        }

		private void sendItemsInfoPacket()
		{
			if(string.IsNullOrEmpty(mAuthID))
            {
				mResult = "NEED LOGIN";
				return;
            }

            ItemsInfoPacket packet = new ItemsInfoPacket();
			{
				packet.setmCallbackResult(onCallbackResult);
				packet.setAuthId(mAuthID);
				packet.setCategory(0);
			}			
			JalvalioManager.Instance().addRequest(packet);
		}

		private void sendItemsEffectPacket()
		{
			if(string.IsNullOrEmpty(mAuthID))
            {
				mResult = "NEED LOGIN";
				return;
            }

            ItemsEffectPacket packet = new ItemsEffectPacket();
			{
				packet.setmCallbackResult(onCallbackResult);
				packet.setAuthId(mAuthID);
				packet.setCategory(0);
			}			
			JalvalioManager.Instance().addRequest(packet);
		}

        private void sendItemsDataPacket(int _operator, BaseItem item)
		{
			if(string.IsNullOrEmpty(mAuthID))
            {
				mResult = "NEED LOGIN";
				return;
            }

            ItemsDataPacket packet = new ItemsDataPacket();
			{
				packet.setmCallbackResult(onCallbackResult);
				packet.setAuthId(mAuthID);

				packet.addItem(_operator, item);
			}			
			JalvalioManager.Instance().addRequest(packet);
		}
	}
}
