/*
 * Runs a test screen for messages: it lists received messages, lets the user answer each one, and
 * composes a new one, all through requests queued on JalvalioManager. Init and BACK request the
 * messages of category 0. The messageinfos response is kept in TEMPPACKET and shows the list page,
 * while every messageresults response triggers a new list request. The authseq and message fields
 * hold the compose form's text between frames. Each send stops with mResult set to "NEED LOGIN"
 * while mAuthID is empty.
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

    public class TestMessage : TestBase
    {
		/// <summary>
		/// These hold the compose form's text across frames, since IMGUI text fields keep no state
		/// of their own; they start as empty strings in the constructor.
		/// </summary>
		string authseq, message;

		public TestMessage()
        {
			authseq = string.Empty;
			message = string.Empty;
		}

		public override void Init(string authid, string authseq)
		{
			base.Init(authid, authseq);

			sendMessageInfosPacket(0);
		}

		public override void OnGUI()
		{
			switch(PAGE)
			{
				case PAGE_BASE.PAGE_MAIN:
					OnGUI_MAIN();
					break;
				case PAGE_BASE.PAGE_DATA:
					OnGUI_DATA();
					break;
				default:
					break;
			}
		}

		public void OnGUI_DATA()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			{
				GUILayout.BeginHorizontal(GUI.skin.box);
				{
					GUILayout.Label("TO AUTHSEQ: ");
					// The returned text is written back on every call; without the assignment,
					// typed input would be lost on the next frame.
					authseq = GUILayout.TextField(authseq);
				}
				GUILayout.EndHorizontal();

				GUILayout.BeginHorizontal(GUI.skin.box);
				{
					GUILayout.Label("MESSAGE: ");
					message = GUILayout.TextField(message);
				}
				GUILayout.EndHorizontal();
			}
			GUILayout.EndVertical();

			if(GUILayout.Button("SEND"))
			{
				// No item is passed, so the packet's attr becomes "ITEM EMPTY"; SEND itself leaves
				// the page on the compose form until BACK is pressed.
				sendMessageDataPacket(authseq, message, null);
			}

			if(GUILayout.Button("BACK"))
			{
				// BACK reaches the list only through the messageinfos response, which sets the
				// page to main.
				sendMessageInfosPacket(0);
			}
		}

		public void OnGUI_MAIN()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			{
				// The name check guards the cast; until a messageinfos response is stored, only
				// the empty box and the buttons below it are drawn.
				if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("messageinfos"))
				{
                    MessageInfosPacket packet = (MessageInfosPacket)TEMPPACKET;
					
					Test.Instance().OnGUI_NETINFO(packet);

                    scrollVector = GUILayout.BeginScrollView(scrollVector);
                    {						
                        for(int i = 0 ; i < packet.getItemCount() ; i++)
                        {
                            MessageInfosPacket.Message item = packet.getMessage(i);
                            
                            GUILayout.BeginVertical(GUI.skin.box);
							{
								GUILayout.BeginHorizontal(GUI.skin.box);
								{
									GUILayout.Label("FROM: ");
									GUILayout.Label(item.getFromSeq());
								}
                                GUILayout.EndHorizontal();

								GUILayout.BeginHorizontal(GUI.skin.box);
								{
									GUILayout.Label("MESSAGE: ");
									GUILayout.Label(item.getMessage());
								}
                                GUILayout.EndHorizontal();

								GUILayout.BeginHorizontal(GUI.skin.box);
								{
									GUILayout.Label("ATTR: ");
									GUILayout.Label(item.getMessageattr());
								}
                                GUILayout.EndHorizontal();

								// Types 6 and 3 both offer ACCEPT, which sends result code 3; type
								// 6 also shows the attached item. Every other type gets only READ
								// and DELETE.
								switch(item.getType())
								{
									case 6:
										GUILayout.BeginHorizontal(GUI.skin.box);
										{
											GUILayout.Label("ITEM: ");
											GUILayout.Label(item.getItem().ToString());
										}
										GUILayout.EndHorizontal();
										
										if(GUILayout.Button("ACCEPT"))
										{
											sendMessageResultsPacket(item.getAuthkey(), 3);
										}
										break;
									case 3:
										if(GUILayout.Button("ACCEPT"))
										{
											sendMessageResultsPacket(item.getAuthkey(), 3);
										}
										break;	
										default:
										break;
								}
								
								// READ and DELETE send result codes 1 and 2 for this message's
								// authkey; the resulting messageresults response reloads the list.
								if(GUILayout.Button("READ"))
								{
									sendMessageResultsPacket(item.getAuthkey(), 1);
								}

								if(GUILayout.Button("DELETE"))
								{
									sendMessageResultsPacket(item.getAuthkey(), 2);
								}
                            }
                            GUILayout.EndVertical();
                        }
                    }
                    GUILayout.EndScrollView();
				}
			}
			GUILayout.EndVertical();

			if(GUILayout.Button("SEND MESSAGE"))
			{
				// Fills the recipient with AUTHSEQ from the base class before opening the compose
				// page, so it can be sent as is or overwritten.
				authseq = AUTHSEQ;
				PAGE = PAGE_BASE.PAGE_DATA;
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
			// leaves the page as it is.
			if(Util.isNullOrEmpty(mPacket)) return;
			switch(mPacket)
			{
				case "messageinfos":
					{
						TEMPPACKET = packet;

						PAGE = PAGE_BASE.PAGE_MAIN;
					}
					break;
				case "messageresults":
					{
						sendMessageInfosPacket(0);
					}
					break;
				default:
					break;
			}
        }

		private void sendMessageResultsPacket(string authkey, int result)
		{
			if(string.IsNullOrEmpty(mAuthID))
            {
				mResult = "NEED LOGIN";
				return;
            }

            MessageResultsPacket packet = new MessageResultsPacket();
			{
				packet.setmSecret(2);
				packet.setmCallbackResult(onCallbackResult);
				packet.setAuthId(mAuthID);
				
				packet.addResult(authkey, result);
			}
			JalvalioManager.Instance().addRequest(packet);
		}

		private void sendMessageInfosPacket(int category)
		{
			if(string.IsNullOrEmpty(mAuthID))
            {
				mResult = "NEED LOGIN";
				return;
            }

            MessageInfosPacket packet = new MessageInfosPacket();
			{
				packet.setmSecret(2);
				packet.setmCallbackResult(onCallbackResult);
				packet.setAuthId(mAuthID);

				packet.setCategory(category);
				// The tag is the category as a string, so each list request carries its category
				// twice, as a number and as text.
				packet.setTag(Util.parseString(category));

				// Only category 0 sets a position and a count, 0 and 10; other categories send
				// neither.
				if(category == 0)
				{
					packet.setPos(0);
					packet.setCount(10);
				}

				packet.setExpiryDays(3);
			}			
			JalvalioManager.Instance().addRequest(packet);
		}   

		private void sendMessageDataPacket(string authseq, string message, BaseItem item)
		{
			if(string.IsNullOrEmpty(mAuthID))
            {
				mResult = "NEED LOGIN";
				return;
            }

            MessageDataPacket packet = new MessageDataPacket();
			{
				packet.setmCallbackResult(onCallbackResult);
				packet.setAuthId(mAuthID);

				// attr marks whether an item is attached: "ITEM" when one is set, "ITEM EMPTY"
				// otherwise.
				if(item != null)
				{
					packet.setItem(item);

					packet.setAttr("ITEM");
				}
				else
				{
					packet.setAttr("ITEM EMPTY");
				}

				packet.setMessage(message);
				packet.setToAuthSeq(authseq);
			}			
			JalvalioManager.Instance().addRequest(packet);
		}
	}
}
