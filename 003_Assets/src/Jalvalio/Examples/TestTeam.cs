/*
 * Drives a test screen for team features over the Jalvalio request queue. Each send method checks
 * for a login, builds one request packet, registers onCallbackResult as its callback and queues it
 * with JalvalioManager. onCallbackResult then stores the reply in TEMPPACKET and sets PAGE and
 * mSubPage, and OnGUI draws the page those two select from the stored packet. Replies to changes
 * (teamdata, teamresults) are answered by fetching the team list again, so the main page refreshes
 * after each change. Init starts the cycle by requesting the team list with category 0.
 */
using UnityEngine;

using System;

using Jalvalio.Packet;
using Jalvalio.Base;
using Jalvalio.Utils;
using Jalvalio.Net.Protocol;

namespace Jalvalio.Examples
{
    public class TestTeam : TestBase
    {
        /// <summary>
        /// Selects which list the PAGE_SUB_MAIN page shows; PAGE_EVENT is also the only value the
        /// PAGE_SUB_DATA page handles.
        /// </summary>
        enum SUB_PAGE
        {
            PAGE_EVENT,
            PAGE_MEMBER,
            // 랭크 확인
            PAGE_RANK,
            PAGE_END
        }

        /// <summary>
        /// Starts at PAGE_END, which no case in OnGUI matches, so the sub pages draw nothing until
        /// a callback sets a real value.
        /// </summary>
        SUB_PAGE mSubPage = SUB_PAGE.PAGE_END;


        /// <summary>
        /// Index into the stored teameventinfos packet, chosen on the event list and read again on
        /// the creation page.
        /// </summary>
        int eventpos = 0;
        /// <summary>
        /// Text of the team name field on the creation page; reset to an empty string each time an
        /// event is picked.
        /// </summary>
        string teamname = null;

        /// <summary>
        /// Team of the last member list that was opened; the kick buttons on that list send it with
        /// each member's authseq.
        /// </summary>
        long teamidx;
        // Use this for initialization
        public override void Init(string authid, string authseq)
        {
            base.Init(authid, authseq);
            // Resets the sub page so an earlier choice is not drawn before the first reply
            // arrives.
            mSubPage = SUB_PAGE.PAGE_END;

            this.sendTeamInfosPacket(0);           
        }

        public override void OnGUI()
        {
            switch (this.PAGE)
            {
                case PAGE_BASE.PAGE_MAIN:
                    OnGUI_MAIN();
                    break;
                case PAGE_BASE.PAGE_SUB_MAIN:
                    switch (this.mSubPage)
                    {
                        case SUB_PAGE.PAGE_EVENT:
                            OnGUI_SUB_MAIN_EVENT();
                            break;
                        case SUB_PAGE.PAGE_MEMBER:
                            OnGUI_SUB_MAIN_MEMBER();
                            break;
                        case SUB_PAGE.PAGE_RANK:
                            OnGUI_SUB_MAIN_RANK();
                            break;
                    }
                    
                    break;
                // Only the event sub page has a data form; other mSubPage values draw nothing
                // here.
                case PAGE_BASE.PAGE_SUB_DATA:
                    switch (this.mSubPage)
                    {
                        case SUB_PAGE.PAGE_EVENT:
                            OnGUI_SUB_DATA_EVENT();
                            break;
                    }
                    break;
            }
        }
        public void OnGUI_SUB_MAIN_RANK()
    {
		// The vertical group opens before the packet check and closes after it, so Begin and End
		// stay paired even when no matching packet is stored.
		GUILayout.BeginVertical(GUI.skin.box);
		// 패킷이 있을 경우
		if (this.TEMPPACKET != null && this.TEMPPACKET.getElementName().Equals("teamrankinfos"))
		{
			// The element name check just above makes this cast match the reply stored by
			// onCallbackResult.
			TeamRankInfosPacket mPacket = (TeamRankInfosPacket) this.TEMPPACKET;

			Test.Instance().OnGUI_NETINFO(mPacket);

			GUILayout.Label("RANK / POINT / TEAMNAME ");

			// scrollVector is shared by every list page here, so the scroll position carries over
			// between them.
			scrollVector = GUILayout.BeginScrollView(scrollVector);
			for (int i = 0; i < mPacket.getItemCount(); i++)
			{
				TeamRankInfosPacket.TeamRank item = mPacket.getTeamRank(i);

				GUILayout.Label(item.getRank() + "/" + item.getPoint() + "/" + item.getTeamname());
			}
			GUILayout.EndScrollView();
		}
		GUILayout.EndVertical();

		if (GUILayout.Button("BACK"))
		{
			// Going back re-requests the team list with category 0, and its reply switches PAGE to
			// the main page.
			this.sendTeamInfosPacket(0);
		}
    }
    public void OnGUI_SUB_MAIN_MEMBER()
    {
		GUILayout.BeginVertical(GUI.skin.box);
		// 패킷이 있을 경우
		if (this.TEMPPACKET != null && this.TEMPPACKET.getElementName().Equals("teammemberinfos"))
		{
			TeamMemberInfosPacket mPacket = (TeamMemberInfosPacket) this.TEMPPACKET;

			Test.Instance().OnGUI_NETINFO(mPacket);

			GUILayout.Label("AUTHSEQ / NAME / LOGINID ");
			
			scrollVector = GUILayout.BeginScrollView(scrollVector);
			for (int i = 0; i < mPacket.getItemCount(); i++)
			{
				TeamMemberInfosPacket.TeamMember item = mPacket.getTeamMember(i);

				GUILayout.Label(item.getAuthseq() + "/" + item.getNickname());

				// Each row gets its own kick button; a click sends an out result for this member
				// in team teamidx, and the teamresults reply refetches the team list.
				if (GUILayout.Button("강퇴"))
				{
					this.sendTeamResultsPacket_out(teamidx, item.getAuthseq(), "나가라!");
				}
			}
			GUILayout.EndScrollView();
		}
		GUILayout.EndVertical();

		if (GUILayout.Button("BACK"))
		{
			this.sendTeamInfosPacket(0);
		}
    }
    public void OnGUI_SUB_DATA_EVENT()
    {
		GUILayout.BeginVertical(GUI.skin.box);
		// 패킷이 있을 경우
		if (this.TEMPPACKET != null && this.TEMPPACKET.getElementName().Equals("teameventinfos"))
		{
			TeamEventInfosPacket mPacket = (TeamEventInfosPacket) this.TEMPPACKET;

			Test.Instance().OnGUI_NETINFO(mPacket);

			// Reuses the teameventinfos packet still stored from the event list, picking the row
			// at eventpos.
			TeamEventInfosPacket.TeamEvent item = mPacket.getTeamEvent(eventpos);

			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.Label("이벤트 명: ");
			GUILayout.Label(item.getEventname());
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.Label("팀명: ");
			teamname = GUILayout.TextField(teamname);
			GUILayout.EndHorizontal();


			// The button is evaluated before the name check so it is always laid out; the request
			// is only sent when the name is neither null nor empty.
			if (GUILayout.Button("생성 ") && !Util.isNullOrEmpty(teamname))
			{
				// The teamdata reply to this request triggers a fresh team list rather than a
				// return to this page.
				this.sendTeamDataPacket(item.getIdx(), teamname);
			}
		}
		GUILayout.EndVertical();

		if (GUILayout.Button("BACK"))
		{
			// Requesting event infos again makes onCallbackResult return to the event list page.
			this.sendTeamEventInfosPacket();
		}
    }
    public void OnGUI_SUB_MAIN_EVENT(){
		GUILayout.BeginVertical(GUI.skin.box);
		// 패킷이 있을 경우
		if (this.TEMPPACKET != null && this.TEMPPACKET.getElementName().Equals("teameventinfos"))
		{
			TeamEventInfosPacket mPacket = (TeamEventInfosPacket) this.TEMPPACKET;

			Test.Instance().OnGUI_NETINFO(mPacket);

			GUILayout.Label("IDX / NAME / MAX ");
			
			scrollVector = GUILayout.BeginScrollView(scrollVector);
			for (int i = 0; i < mPacket.getItemCount(); i++)
			{
				TeamEventInfosPacket.TeamEvent item = mPacket.getTeamEvent(i);

				GUILayout.Label(item.getIdx() + "/" + item.getEventname() + "/" + item.getMaxmember());

				// Picking an event only changes local state and PAGE; no request is sent until a
				// name is submitted on the data page.
				if (GUILayout.Button("생성"))
				{
					eventpos = i;
					teamname = string.Empty;

					this.PAGE = PAGE_BASE.PAGE_SUB_DATA;
				}
			}
			GUILayout.EndScrollView();
		}
		GUILayout.EndVertical();

		if (GUILayout.Button("BACK"))
		{
			this.sendTeamInfosPacket(0);
		}
    }

    public void OnGUI_MAIN()
    {
		GUILayout.BeginVertical(GUI.skin.box);
		// 패킷이 있을 경우
		if (this.TEMPPACKET != null && this.TEMPPACKET.getElementName().Equals("teaminfos"))
		{
			TeamInfosPacket mPacket = (TeamInfosPacket) this.TEMPPACKET;

			Test.Instance().OnGUI_NETINFO(mPacket);

			GUILayout.Label("IDX / EVENTIDX / NAME / LEAD ");
			
			scrollVector = GUILayout.BeginScrollView(scrollVector);
			for (int i = 0; i < mPacket.getItemCount(); i++)
			{
				TeamInfosPacket.Team item = mPacket.getTeam(i);

				GUILayout.Label(item.getIdx() + "/" + item.getEventidx() + "/" + item.getTeamname() + "/" + item.getLeaderseq());

				GUILayout.BeginHorizontal(GUI.skin.box);
				if (GUILayout.Button("팀원 확인"))
				{
					// Stored before the request so the member page's kick buttons know which team
					// they act on.
					this.teamidx = item.getIdx();
					this.sendTeamMemberInfosPacket(item.getEventidx(), item.getIdx());
				}

				if (GUILayout.Button("랭크 확인"))
				{
					// Ranks are requested by the team's event idx with category 0, not by the team
					// itself.
					this.sendTeamRankInfosPacket(item.getEventidx(), 0);
				}
				GUILayout.EndHorizontal();

				GUILayout.BeginHorizontal(GUI.skin.box);
				if (GUILayout.Button("탈퇴"))
				{
					// Sends an out result for this team with AUTHSEQ as the member.
					this.sendTeamResultsPacket_out(item.getIdx(), AUTHSEQ, "난 간다!");
				}

				if (GUILayout.Button("초대"))
				{
					// Sends a join result for this team with AUTHSEQ as the member.
					this.sendTeamResultsPacket_join(item.getIdx(), AUTHSEQ, "당신을 초대 합니다.");
				}
				GUILayout.EndHorizontal();
			}
			GUILayout.EndScrollView();
		}
		GUILayout.EndVertical();

        // 이벤트 번호를 기준으로 팀을 생성 할 수 있는것이 있는지 체크
		if (GUILayout.Button("팀 생성"))
		{
			// Fetches the events a team can be created for; the reply opens the event list.
			this.sendTeamEventInfosPacket();
		}

		if (GUILayout.Button("지난 팀 정보"))
		{
			// Same team list request with category 100 instead of 0; the reply is drawn on the
			// same main page.
			this.sendTeamInfosPacket(100);
		}

		if (GUILayout.Button("BACK"))
		{
			// Leaves this screen by switching the parent test screen's sub page; no request is
			// sent.
			Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;
		}
    }



    public override void onCallbackResult(BasePacket packet)
    {
        base.onCallbackResult(packet);

		

		// mPacket is read after the base callback has run; when it is null or empty the reply is
		// ignored and the page stays as it was.
		if (Util.isNullOrEmpty(this.mPacket))
		{
			return;
		}


		// Cases that keep a reply store it in TEMPPACKET before changing the page, so the next
		// OnGUI pass finds a packet whose element name matches that page's check.
		switch(this.mPacket)
		{
		case "teaminfos":
            this.TEMPPACKET = packet;
			this.PAGE = PAGE_BASE.PAGE_MAIN;
		break;
		case "teameventinfos":
			this.TEMPPACKET = packet;

		// 생성 페이지로 이동
		this.PAGE = PAGE_BASE.PAGE_SUB_MAIN;
		mSubPage = SUB_PAGE.PAGE_EVENT;

		break;
		// A created team is not read from this reply; the team list is requested again instead.
		case "teamdata":
			// 이벤트 등록 정보를 갱신해야 함
			this.sendTeamInfosPacket(0);
		break;
		case "teammemberinfos":
			this.TEMPPACKET = packet;

			this.PAGE = PAGE_BASE.PAGE_SUB_MAIN;
			mSubPage = SUB_PAGE.PAGE_MEMBER;
		break;
		// A join or out result likewise just refreshes the team list.
		case "teamresults":
			this.sendTeamInfosPacket(0);
		break;
        case "teamrankinfos":
            this.TEMPPACKET = packet;

            this.PAGE = PAGE_BASE.PAGE_SUB_MAIN;
            mSubPage = SUB_PAGE.PAGE_RANK;
            break;
		}
    }

    private void sendTeamRankInfosPacket(int eventid, int category)
    {
        // Every send method shares this guard: without an auth id it sets mResult and queues
        // nothing, leaving the current page in place.
        if (string.IsNullOrEmpty(mAuthID))
        {
            this.mResult = "NEED LOGIN";
            return;
        }

        // 패킷을 만듬
        TeamRankInfosPacket mPacket = new TeamRankInfosPacket();
        // 콜백 등록
        mPacket.setmCallbackResult(this.onCallbackResult);
        mPacket.setAuthId(this.mAuthID);

		mPacket.setTeamEventIdx(eventid);
		mPacket.setCategory(category);
		mPacket.setPos(0);
        // Position 0 and count 30 are fixed, so the rank page only ever asks for this one window
        // of results.
        mPacket.setCount(30);

        // Queued rather than answered here; the reply arrives later through the callback
        // registered above.
        JalvalioManager.Instance().addRequest(mPacket);
    }

    private void sendTeamMemberInfosPacket(int eventid, long teamid)
    {
        if (string.IsNullOrEmpty(mAuthID))
        {
            this.mResult = "NEED LOGIN";
            return;
        }

        // 패킷을 만듬
        TeamMemberInfosPacket mPacket = new TeamMemberInfosPacket();
        // 콜백 등록
        mPacket.setmCallbackResult(this.onCallbackResult);
        mPacket.setAuthId(this.mAuthID);

		mPacket.setCategory(0);
		mPacket.setTeamEventIdx(eventid);
		// The team id is a long while the event id stays an int.
		mPacket.setTeamDataIdx(teamid);

        JalvalioManager.Instance().addRequest(mPacket);
    }

	


	private void sendTeamResultsPacket_out(long teamid, string authseq, string message)
	{
	    if (string.IsNullOrEmpty(mAuthID))
	    {
	        this.mResult = "NEED LOGIN";
	        return;
	    }
	
	    // 패킷을 만듬
	    TeamResultsPacket mPacket = new TeamResultsPacket();
	    // 콜백 등록
	    mPacket.setmCallbackResult(this.onCallbackResult);
	    mPacket.setAuthId(this.mAuthID);
	
	    // The out and join senders differ only in this call.
	    mPacket.addOutResult(teamid, authseq, message);
	    JalvalioManager.Instance().addRequest(mPacket);
	}
	private void sendTeamResultsPacket_join(long teamid, string authseq, string message)
	{
	    if (string.IsNullOrEmpty(mAuthID))
	    {
	        this.mResult = "NEED LOGIN";
	        return;
	    }
	
	    // 패킷을 만듬
	    TeamResultsPacket mPacket = new TeamResultsPacket();
	    // 콜백 등록
	    mPacket.setmCallbackResult(this.onCallbackResult);
	    mPacket.setAuthId(this.mAuthID);
	
	    mPacket.addJoinResult(teamid, authseq, message);
	    JalvalioManager.Instance().addRequest(mPacket);
	}

	private void sendTeamInfosPacket(int category)
	{
	    if (string.IsNullOrEmpty(mAuthID))
	    {
	        this.mResult = "NEED LOGIN";
	        return;
	    }
	
	    // 패킷을 만듬
	    TeamInfosPacket mPacket = new TeamInfosPacket();
	    // 콜백 등록
	    mPacket.setmCallbackResult(this.onCallbackResult);
	    mPacket.setAuthId(this.mAuthID);
	
	    mPacket.setCategory(category);
	
	    JalvalioManager.Instance().addRequest(mPacket);
	}

    private void sendTeamDataPacket(int teameventid, string name)
    {
        if (string.IsNullOrEmpty(mAuthID))
        {
            this.mResult = "NEED LOGIN";
            return;
        }

        // 패킷을 만듬
        TeamDataPacket mPacket = new TeamDataPacket();
        // 콜백 등록
        mPacket.setmCallbackResult(this.onCallbackResult);
        mPacket.setAuthId(this.mAuthID);

        // The event idx chosen on the creation page is what goes into setTeamIdx.
        mPacket.setTeamIdx(teameventid);

        mPacket.setTeamName(name);

        JalvalioManager.Instance().addRequest(mPacket);
    }

    private void sendTeamEventInfosPacket()
    {
        if (string.IsNullOrEmpty(mAuthID))
        {
            this.mResult = "NEED LOGIN";
            return;
        }

        // 패킷을 만듬
        TeamEventInfosPacket mPacket = new TeamEventInfosPacket();
        // 콜백 등록
        mPacket.setmCallbackResult(this.onCallbackResult);
        mPacket.setAuthId(this.mAuthID);

        JalvalioManager.Instance().addRequest(mPacket);
    }


}
}
