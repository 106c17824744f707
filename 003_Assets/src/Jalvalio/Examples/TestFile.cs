/*
 * Lists file entries and downloads one through the shared DownLoadManager. Init takes
 * DownLoadManager.instance and requests the list. onCallbackResult stores a fileinfo reply in
 * TEMPPACKET and shows the main page, which draws one text line per entry. A download button
 * queues that entry's URL with OnFinishDownLoad as its per-request callback, hooks OnError and
 * OnAllFinish, and starts the manager. OnAllFinish then disposes the manager.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;

namespace Jalvalio.Examples
{
	public class TestFile : TestBase
	{
		DownLoadManager dm;
		
		public TestFile()  {
		}
		
		static Dictionary<string, int> md = new Dictionary<string, int>()   {
			{"fileinfo",1},			
			{"filedata",2}, };
		
		public override void Init (string authid, string authseq)
		{
	        base.Init(authid, authseq);
			// dm must be set before OnGUI_MAIN reaches the download rows, which read dm.enabled.
			dm = DownLoadManager.instance;
			
			
			sendFileInfoPacket();			
		}
		

		public override void OnGUI()
		{
			switch(PAGE)
			{
			case PAGE_BASE.PAGE_MAIN :	OnGUI_MAIN();		break;
			case PAGE_BASE.PAGE_RESULT :			break;
			}
		}

		public void OnGUI_MAIN()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			
			if(TEMPPACKET != null)
			{
				if(TEMPPACKET.getElementName().Equals("fileinfo"))
				{
					FileInfoPacket packet = (FileInfoPacket)TEMPPACKET;
					Test.Instance().OnGUI_NETINFO(packet);
				
					GUILayout.Label("NAME / VER / SIZE / URL / HASH / DESC ");
							
					scrollVector = GUILayout.BeginScrollView(scrollVector);
					for(int i = 0; i < packet.getItemCount() ; i ++)
					{					
						FileInfoPacket.FileInfo info = packet.getResult(i);
					
						GUILayout.Label(
							info.getName()+"/"+
							info.getVer()+"/"+
							info.getSize() +"/"+
							info.getUrl()+"/"+
							info.getHash() +"/"+
							info.getDesc()					
						);
						
						// While dm.enabled is true, every row shows the same progress value
						// instead of a button, so no other download can be started from this
						// screen.
						if(dm.enabled)
						{									
							GUILayout.Label("download = "+dm.CurrentProgress);
						}
						else
						{
							if(GUILayout.Button("다운로드"))
							{		
								dm.OnError += OnError;
								dm.OnFinish += OnAllFinish;		
								dm.Push(new DownLoadManager.Request(info.getUrl(), OnFinishDownLoad));							
								dm.Excute();
							}	
						}
					}	
					GUILayout.EndScrollView();
				}			
				
				
			}
			GUILayout.EndVertical();
			
			if(GUILayout.Button("BACK")) {Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;}	
		}
		
		
		public override void onCallbackResult(BasePacket packet)
		{	
			base.onCallbackResult(packet);
		 	if ( Util.isNullOrEmpty(mPacket) ) { return; }
	        switch(mPacket){
			case "fileinfo":
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_MAIN;
				break;			
			case "filedata":				
				// A filedata reply is accepted but changes neither TEMPPACKET nor the page.
				break;			
			default:
				break;
			}
		}
		
		//-------------------------------------
		// 패킷 
		//-------------------------------------
		private void sendFileInfoPacket()
		{			
			if ( string.IsNullOrEmpty(mAuthID) )
			{
				mResult = "NEED LOGIN"; 
				return;
			}
			
			FileInfoPacket packet = new FileInfoPacket();
			packet.setmCallbackResult(onCallbackResult);
			packet.setAuthId(mAuthID);	
			packet.setCategory(0);
		
			JalvalioManager.Instance().addRequest(packet);			
		}
		
		//콜백
		
		private void OnFinishDownLoad (WWW www) 
		{
			Log.d("FILE", " OnFinishDownLoad : "+ www.size);
		}
		
		private void OnError(string error) 
		{
			Log.e("FILE", " OnError : "+ error);
		}
		
		private void OnAllFinish() 
		{
			Log.d("FILE", " OnAllFinish ");
			// Dispose runs from the manager's OnFinish event, not after each single download.
			dm.Dispose();
		}
	}
}
