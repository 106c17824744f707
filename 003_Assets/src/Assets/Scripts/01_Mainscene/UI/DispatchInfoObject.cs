/*
 * Shows one running dispatch mission and counts down its time. Init stores the ids and times and
 * resets the titles. SetDispatchInfoObject then picks a background for the mission level, shows
 * the character and level, and calls SetRemainTime, which reads the _CTime and _DTime that Init
 * set, so Init must come first. Update counts down each frame and switches to the complete look.
 * OnComplete sends the result and opens the result popup.
 */
using UnityEngine;

public class DispatchInfoObject : MonoBehaviour {

	public GameObject 	_AutomateMissionResultInfo;

	public UISprite		_CharSprite;
	public UILabel		_Level_txt;
	public UILabel 		_Time_txt;
	//슬롯 정보 정지
	public GameObject 	_Level_Title;
	public GameObject 	_Return_Title;
	public GameObject	_Waiting_Title;

	private bool		_IsComplete;
	/// <summary>
	/// Seconds left. SetRemainTime sets this only while the mission is unfinished.
	/// </summary>
	private float 		_RemainTime;

	public int			_UID = -1;
	public long 		_CTime = -1;

	//Mission Info
	public int			_DTime = -1;

	//Result Info
	public int			_SquadID = -1;
	public int 			_ResultID = -1;

	void Update ()
	{
		//완료 상태가 아닐때.
		if (!_IsComplete)
		{
			_RemainTime -= Time.deltaTime;
			
			// Once zero is reached the flag is set, and every later frame calls SetCompleteInfo
			// instead.
			if (_RemainTime <= 0)
			{
				_Time_txt.text = "00:00";
				
				_IsComplete = true;
			}
			else
			{
				int Minute = 0;
				int Second = 0;
				
				// Example: 125.7 seconds gives Minute 2 and Second 5, shown as "2Min5Sec".
				Minute = (int)(_RemainTime / 60f);
				Second = (int)(_RemainTime % 60f);

				_Time_txt.text = string.Format ("{0}Min{1}Sec", Minute.ToString (), Second.ToString ());
			}
		}
		else
		{
			//Complete
			SetCompleteInfo ();
		}
	}
	
	public void SetCompleteInfo ()
	{
		_Time_txt.gameObject.SetActive (false);

		_Waiting_Title.SetActive (true);

		_Return_Title.SetActive (false);

		string Backgrounds = "collect_chip";
		
		this.GetComponent<UISprite> ().spriteName = Backgrounds;
		this.GetComponent<UIButton> ().normalSprite = Backgrounds;
		this.GetComponent<UIButton> ().hoverSprite = Backgrounds;
		this.GetComponent<UIButton> ().pressedSprite = Backgrounds;
	}

	public void ShowAutomateMissionResultInfoObj ()
	{
		while (true)
		{
			//서버로부터 정보를 받음.
			if (MonoSingleton<Zombie>.instance._IsRecvServer == true)
			{
				// The flag is cleared so that a later call waits for a fresh server reply.
				MonoSingleton<Zombie>.instance._IsRecvServer = false;
				//제대로 받아서 팝업에게 정보를 전달
				_AutomateMissionResultInfo.GetComponent<AutomateMissionResultInfo> ().Init (_UID, _CTime, _DTime, _SquadID, _ResultID);
				
				_AutomateMissionResultInfo.SetActive (true);
				break;
			}	
		}
	}

	public void Init (int uid, long ctime, int dtime, int squadid, int resultid)
	{
		_UID = uid;
		_CTime = ctime;
		
		_DTime = dtime;

		_SquadID = squadid;
		_ResultID = resultid;

		_Time_txt.gameObject.SetActive (true);

		_Level_Title.SetActive (true);

		_Return_Title.SetActive (true);
		
		_Waiting_Title.SetActive (false);
	}

	public void SetDispatchInfoObject (string charspritename, int level, long time, int Mlevel)
	{
		//이제 보이는것이 보냄
		this.gameObject.SetActive (true);

		string SpriteName = string.Empty;

		// A level outside these three cases leaves SpriteName empty.
		switch ((Zombie.MISSION_LEVEL)Mlevel) 
		{
			case Zombie.MISSION_LEVEL.EASY_:
				SpriteName = "easy_chip";
				break;
			case Zombie.MISSION_LEVEL.NORMAL_:
				SpriteName = "normal_chip";
				break;
			case Zombie.MISSION_LEVEL.HARD_:
				SpriteName = "hard_chip";
				break;
		}

		this.GetComponent<UISprite> ().spriteName = SpriteName;
		this.GetComponent<UIButton> ().normalSprite = SpriteName;
		this.GetComponent<UIButton> ().hoverSprite = SpriteName;
		this.GetComponent<UIButton> ().pressedSprite = SpriteName;

		_CharSprite.spriteName = charspritename + "_char_on";
		_Level_txt.text = level.ToString ();

		//디스패치 리스트에 이 객체가 생성되면
		//여기서 시간을 계산함.
		SetRemainTime ();

	}

	public void OnComplete ()
	{
		// The flag is cleared before the requests go out, so a second click cannot send the result
		// twice.
		if (_IsComplete)
		{
			_IsComplete = false;

			Debug.Log ("Complete Mission");
			//보낼 답장 처리
			MonoSingleton<NordeRenProtocol>.instance.SendAutomateMissionResult (_ResultID, _SquadID, out MonoSingleton<Zombie>.instance.randomreward);
			
			MonoSingleton<NordeRenProtocol>.instance.SendStateInfoPerChar (_SquadID, 0);
					
			//정보는 받는것
			//화면 Open
			ShowAutomateMissionResultInfoObj ();
		}
		else
		{
			Debug.Log ("Not Complete Mission");
		}
	}

	public void SetRemainTime ()
	{
		// The DateTime(long) constructor reads _CTime as ticks.
		System.DateTime StartTime = new System.DateTime (_CTime);

		System.DateTime EndTime = System.DateTime.Now;

		DateTimeManager.ZDiffTime GetDifTime = MonoSingleton<DateTimeManager>.instance.GetTimeLag (StartTime, EndTime);
		
		Debug.Log (GetDifTime.Day.ToString () + "일" + GetDifTime.Hour.ToString () + "시간" + GetDifTime.Minute.ToString () + "분" + GetDifTime.Second.ToString () + "초" + GetDifTime.Millisecond.ToString () + "밀리초");
		
		// Elapsed time since the start, in seconds.
		float Time = MonoSingleton<DateTimeManager>.instance.GetZDiffTimeToFloat (GetDifTime);
		
		Debug.Log (Time.ToString () + "초");

		// Example: if _DTime is 600 and 450 seconds have passed, _RemainTime becomes 150. If 700
		// have passed, the mission is complete at once.
		if (Time >= _DTime)
		{
			_IsComplete = true;
		}
		else
		{
			_IsComplete = false;
			_RemainTime = _DTime - Time;
		}
	}
}
