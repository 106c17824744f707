/*
 * Runs a Unity GUI test screen for one ranking, fixed by RANK_ID. It shows the ranking entries, a
 * countdown taken from a rank extra response, and a button that submits a random score. Init
 * queues both the list request and the extra request. onCallbackResult stores list responses for
 * the main page and turns an extra response into the countdown in remaintime. After a score
 * submission it requests the list again. OnGUI counts the timer down before drawing, and only the
 * main page exists.
 */
using UnityEngine;
using System;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;

namespace Jalvalio.Examples
{
	public class TestRank : TestBase
	{
		public TestRank()
		{
		}
		/// <summary>
		/// The list, extra and score requests all use this id, so changing it moves all three to
		/// another ranking.
		/// </summary>
		public const int RANK_ID = 1;
		public override void Init(string authid, string authseq) {
			base.Init(authid, authseq);
			
			sendRankInfoPacket();
			sendRankExtraPacket();
		}
		/// <summary>
		/// remaintime is the countdown in milliseconds. lasttime holds the Time.time at which it
		/// was last reduced.
		/// </summary>
		private long remaintime = 0;
		private float lasttime = 0; 
		public override void OnGUI() {
			// Each frame subtracts the elapsed time in milliseconds. For example, with remaintime
			// 5000, lasttime 10.0 and Time.time 10.5, remaintime becomes 4500 and lasttime becomes
			// 10.5. Once remaintime is no longer positive it stops changing.
			if(remaintime > 0) {
				remaintime = remaintime - (long)((Time.time - lasttime) * 1000);
				lasttime = Time.time;
			}
			switch(PAGE) {
			case PAGE_BASE.PAGE_MAIN : OnGUI_MAIN();
				break;
			default:
				break;
			}
			
		}
		
		public void OnGUI_MAIN() {
			GUILayout.BeginVertical(GUI.skin.box);
			if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("ranksinfo")) {
				RankInfoPacket packet = (RankInfoPacket) TEMPPACKET;
				Test.Instance().OnGUI_NETINFO(packet);
				GUILayout.BeginHorizontal(GUI.skin.box);
				GUILayout.Label("초기화 남은시간: ");
				// The countdown text comes from TimeUtils.getMillsToTime applied to the current
				// remaintime.
				GUILayout.Label(TimeUtils.getMillsToTime(remaintime));
				GUILayout.EndHorizontal();
				GUILayout.Label("RANK / POINT / NICKNAME ");
				scrollVector = GUILayout.BeginScrollView(scrollVector);
				for(int i = 0 ; i < packet.getItemCount() ; i++) {
					RankInfoPacket.Rank rank = packet.getRank(i);
					GUILayout.BeginVertical(GUI.skin.box);
					GUILayout.Label(rank.getRank() + " / " + rank.getPoint() + " / " + rank.getNickname()); 
					GUILayout.EndVertical();
				}
				
				GUILayout.EndScrollView();
			}
			GUILayout.EndVertical();
			if(GUILayout.Button("RANK SET")) {
				// Random.Range with int bounds excludes its maximum, so the submitted point is
				// between 1 and 999999.
				sendRankDataPacket(UnityEngine.Random.Range(1, 1000000));
			}
			if(GUILayout.Button("BACK")) {
				Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;
			}
		}
		
		public override void onCallbackResult(BasePacket packet) {
			base.onCallbackResult(packet);
			if(Util.isNullOrEmpty(mPacket)) {
				return;
			}
			
			switch(mPacket) {
			case "ranksinfo":
			{
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_MAIN;
				break;
			}	
			// The extra response is read directly and not stored. Only its first entry is used,
			// and only when that entry's category is 1. Resetting lasttime makes the countdown
			// start from this moment.
			case "rankextra" :
			{
				RankExtraPacket packet1 = (RankExtraPacket) packet;
				if(packet1.getItemCount() > 0) {
					RankExtraPacket.RankExtra rankextra = packet1.getRankExtra(0);
					if(rankextra.getCategory() == 1) {
						remaintime = rankextra.getLongValue();
						lasttime = Time.time;
					}
				}
				break;
			}
			// After a score is set, the list is fetched again so the new standing shows.
			case "ranksdata" :
			{
				sendRankInfoPacket();
				break;
			}
			default:
				break;
			}
		}
		
		private void sendRankInfoPacket() {
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			RankInfoPacket packet = new RankInfoPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			packet.setCategory(0);
			packet.setRankID(RANK_ID);
			packet.setPos(0);
			packet.setCount(100);			
			JalvalioManager.Instance().addRequest(packet);
		} 
		
		private void sendRankExtraPacket() {
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			RankExtraPacket packet = new RankExtraPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			// Category 1 matches the category the callback checks before reading the countdown.
			packet.setCategory(1);
			packet.setOption(RANK_ID);			
			JalvalioManager.Instance().addRequest(packet);
		} 
		
		private void sendRankDataPacket(long point) {
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			RankDataPacket packet = new RankDataPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			packet.addRank(RANK_ID, point);			
			JalvalioManager.Instance().addRequest(packet);
		}
	}
}
