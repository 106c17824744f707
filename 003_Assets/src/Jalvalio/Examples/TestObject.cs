/*
 * Runs a test screen for stored objects: it lists them, adds, edits and deletes them, and shows
 * their effects, all through requests queued on JalvalioManager. Responses return to
 * onCallbackResult, which keeps objectinfo and objecteffect packets in TEMPPACKET and picks the
 * page. An objectdata response only triggers a fresh objectinfo request, so a change shows up only
 * after a second round trip. The three ObjectDataPacket senders differ only in whether they add a
 * new object, delete one by index or set an existing one. Each send stops with mResult set to
 * "NEED LOGIN" while mAuthID is empty.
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

    public class TestObject : TestBase
    {
        public TestObject()
        {
		}

		public override void Init(string authid, string authseq)
		{
			base.Init(authid, authseq);

			sendObjectInfoPacket();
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
				// Only an objecteffect packet is drawn here; the name check guards the cast, and
				// until that response arrives the box stays empty.
				if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("objecteffect"))
				{
                    ObjectEffectPacket packet = (ObjectEffectPacket)TEMPPACKET;
					
					Test.Instance().OnGUI_NETINFO(packet);
					
					GUILayout.Label("ID / TYPE / DATA");

					scrollVector = GUILayout.BeginScrollView(scrollVector);
                    {						
                        for(int i = 0 ; i < packet.getItemCount() ; i++)
                        {
                            ObjectEffect item = packet.getResult(i);

							GUILayout.Label(item.getId() + "/" + item.getType() + "/" + item.getEffectToString());
                        }
                    }
                    GUILayout.EndScrollView();
				}
			}
			GUILayout.EndVertical();

			if(GUILayout.Button("BACK"))
			{
				// BACK re-requests the object list; the page changes only when the objectinfo
				// response comes in.
				sendObjectInfoPacket();
			}
		}

		public void OnGUI_MAIN()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			{
				// The same guard applies to the list: items and their DELETE and EDIT buttons
				// appear only once an objectinfo packet is stored.
				if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("objectinfo"))
				{
					ObjectInfoPacket packet = (ObjectInfoPacket)TEMPPACKET;
					
					Test.Instance().OnGUI_NETINFO(packet);

					GUILayout.Label("IDX / TYPE / NAME ");
					GUILayout.Label("DATA");
                    
					scrollVector = GUILayout.BeginScrollView(scrollVector);
                    {						
                        for(int i = 0 ; i < packet.getItemCount() ; i++)
                        {
                            ObjectInfo item = packet.getResult(i);
                            
                            GUILayout.BeginVertical(GUI.skin.box);
                            {
                                GUILayout.Label(item.getmIdx() + "/" + item.getmObjectType() + "/" + item.getmObjectName());

								GUILayout.Label(item.getDataToString());

                                GUILayout.BeginHorizontal(GUI.skin.box);
                                if(GUILayout.Button("DELETE"))
                                {								
									// Deletion goes by the index reported in the listed packet,
									// not by position in the scroll list.
									sendObjectDataPacket_del(item.getmIdx());
                                }

                                if(GUILayout.Button("EDIT"))
                                {
									// EDIT writes 1 under EDIT_1 into the listed ObjectInfo and
									// sends that object back as a set request, so every press
									// sends the same value.
									item.setDataToInt("EDIT_1", 1);
									sendObjectDataPacket_set(item);
                                }
                                GUILayout.EndHorizontal();
                            }
                            GUILayout.EndVertical();
                        }
                    }
                    GUILayout.EndScrollView();
				}
			}
			GUILayout.EndVertical();
			
			if(GUILayout.Button("ADD"))
			{
				// ADD builds a fresh BaseObject from the fixed values 1 and "OBJ_1" with ITEM_1=1,
				// ITEM_2=2 and ITEM_3=3, so repeated presses send identical content.
				BaseObject objectinfo = new BaseObject(1, "OBJ_1");

				objectinfo.setDataToInt("ITEM_1", 1);
				objectinfo.setDataToInt("ITEM_2", 2);
				objectinfo.setDataToInt("ITEM_3", 3);

				sendObjectDataPacket_new(objectinfo);
			}

			if(GUILayout.Button("EFFECT"))
			{
				sendObjectEffectPacket();	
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
				case "objectinfo":
					{
						TEMPPACKET = packet;

						PAGE = PAGE_BASE.PAGE_MAIN;
					}
					break;
				// Add, delete and set responses are not drawn; each starts a new list request, and
				// its objectinfo response shows the updated objects.
				case "objectdata":
					{
						sendObjectInfoPacket();
					}
					break;
				case "objecteffect":
					{
						TEMPPACKET = packet;

						PAGE = PAGE_BASE.PAGE_RESULT;
					}
					break;
				default:
					break;
			}
        }

		private void sendObjectEffectPacket()
		{
			if(string.IsNullOrEmpty(mAuthID))
            {
				mResult = "NEED LOGIN";
				return;
            }

            ObjectEffectPacket packet = new ObjectEffectPacket();
			{
				packet.setmCallbackResult(onCallbackResult);
				packet.setAuthId(mAuthID);
				packet.setCategory(0);
			}			
			JalvalioManager.Instance().addRequest(packet);
		}

		private void sendObjectInfoPacket()
        {
			if(string.IsNullOrEmpty(mAuthID))
            {
				mResult = "NEED LOGIN";
				return;
            }

            ObjectInfoPacket packet = new ObjectInfoPacket();
			{
				packet.setmCallbackResult(onCallbackResult);
				packet.setAuthId(mAuthID);
				packet.setCategory(0);
			}			
			JalvalioManager.Instance().addRequest(packet);
        }

        /// <summary>
        /// A new object is sent whole through addObjectNew; the response brings no page change by
        /// itself.
        /// </summary>
        private void sendObjectDataPacket_new(BaseObject _object)
		{
			if(string.IsNullOrEmpty(mAuthID))
            {
				mResult = "NEED LOGIN";
				return;
            }

            ObjectDataPacket packet = new ObjectDataPacket();
			{
				packet.setmCallbackResult(onCallbackResult);
				packet.setAuthId(mAuthID);
				packet.addObjectNew(_object);
			}			
			JalvalioManager.Instance().addRequest(packet);
		}

        private void sendObjectDataPacket_del(long idx)
		{
			if(string.IsNullOrEmpty(mAuthID))
            {
				mResult = "NEED LOGIN";
				return;
            }

            ObjectDataPacket packet = new ObjectDataPacket();
			{
				packet.setmCallbackResult(onCallbackResult);
				packet.setAuthId(mAuthID);
				packet.addObjectDel(idx);
			}
			JalvalioManager.Instance().addRequest(packet);
		}

        /// <summary>
        /// The ObjectInfo passed in already carries the edit made by the caller, and addObjectSet
        /// sends it as the object's new state.
        /// </summary>
        private void sendObjectDataPacket_set(ObjectInfo info)
		{
			if(string.IsNullOrEmpty(mAuthID))
            {
				mResult = "NEED LOGIN";
				return;
            }

            ObjectDataPacket packet = new ObjectDataPacket();
			{
				packet.setmCallbackResult(onCallbackResult);
				packet.setAuthId(mAuthID);
				packet.addObjectSet(info);
			}			
			JalvalioManager.Instance().addRequest(packet);
		}
	}
}
