/*
 * Drives a stage-selection screen. arrStage holds the stage panels of the chosen difficulty and is
 * swapped for one of four per-difficulty arrays by the OnSelect handlers, and _curStage indexes
 * the one panel shown. The next and previous handlers step that index with wrap-around. Each
 * frame, Update checks the mission from Zombie.instance against the shown panel's mission range,
 * enables the start button and fills the reward labels from the CSV tables. Clicking the stage
 * sets LoadingScene's next scene and runs it.
 */
using UnityEngine;
using Jalvalio;

public class UIStageMGR : MonoSingleton<UIStageMGR>
{
    /// <summary>
    /// Awake iterates this, so it must be assigned in the inspector; the OnSelect handlers later
    /// replace it with arrStage0 to arrStage3.
    /// </summary>
    public UIStageMission[] arrStage;
    public UIStageMission[] arrStage0;
    public UIStageMission[] arrStage1;
    public UIStageMission[] arrStage2;
    public UIStageMission[] arrStage3;

    /// <summary>
    /// Indexes arrStage and is kept within 0 to _stageCount - 1, where _stageCount follows the
    /// length of the current arrStage.
    /// </summary>
    int _curStage;
    int _stageCount;
    int _currentMission;

    public UILabel expLabel;
    public UILabel moneyLabel;
    public UILabel weponLabel;
    public UILabel partsLabel;
    public UILabel talismanLabel;
    public UILabel itemLabel;

	public UILabel txt_missionName;
	public UILabel txt_backBtn;
	public UILabel txt_weapon;
	public UILabel txt_parts;
	public UILabel txt_pendant;
	public UILabel txt_item;
	public UILabel txt_exp;
	public UILabel txt_bucks;
	public UILabel txt_stage1;
	public UILabel txt_stage2;
	public UILabel txt_stage3;
	public UILabel txt_stage4;
	public UILabel txt_esayMode;
	public UILabel txt_normalMode;
	public UILabel txt_hardMode;
	public UILabel txt_veryhardMode;
	public UILabel txt_missionInfo;

	public UIImageButton startBtn;

	bool succed;

	public UILabel _mission_Easy_Title;
	public UILabel _missionInfo_Easy;
	public UILabel _missionGoal_Easy;
    public UILabel _missionType_Easy;
	public UILabel _mission_Normal_Title;
	public UILabel _missionInfo_Normal;
	public UILabel _missionGoal_Normal;
    public UILabel _missionType_Normal;
	public UILabel _mission_Hard_Title;
	public UILabel _missionInfo_Hard;
	public UILabel _missionGoal_Hard;
    public UILabel _missionType_Hard;
	public UILabel _missionRoulette_Title;

    /// <summary>
    /// Hides every panel of the starting array and counts them, so no panel shows until a selection
    /// or a next or previous click activates one.
    /// </summary>
    void Awake()
    {
        foreach (UIStageMission obj in arrStage)
        {
            obj.gameObject.SetActive( false );
            _stageCount++;
        }
    }

    void OnEnable()
    {
    }

	/// <summary>
	/// Shows the first panel in arrStage0 whose mission range contains the current mission and
	/// stores its index in _curStage; if none matches, all stay hidden and _curStage keeps its old
	/// value. arrStage itself is not switched here.
	/// </summary>
	void SetEasyStage()
	{
		foreach (UIStageMission obj in arrStage0)
		{
			obj.gameObject.SetActive( true );
			int minMission = obj.minMission;
			int maxMission = obj.maxMission;
			obj.gameObject.SetActive(false);
		}
		int index = 0;

		foreach( UIStageMission obj in arrStage0 )
		{
			// Both bounds are inclusive: a panel with minMission 1 and maxMission 10 matches
			// missions 1 through 10.
			if( obj.minMission <= Zombie.instance.GetMission() && obj.maxMission >= Zombie.instance.GetMission() )
			{
				obj.gameObject.SetActive(true);
				_curStage = index;
				succed = true;
				break;
			}
			index++;
		}
	}

	/// <summary>
	/// Same search as SetEasyStage, over arrStage1.
	/// </summary>
	void SetNormalStage()
	{
		foreach (UIStageMission obj in arrStage1)
		{
			obj.gameObject.SetActive( true );
			int minMission = obj.minMission;
			int maxMission = obj.maxMission;
			obj.gameObject.SetActive(false);
		}
		int index = 0;
		
		foreach( UIStageMission obj in arrStage1 )
		{
			if( obj.minMission <= Zombie.instance.GetMission() && obj.maxMission >= Zombie.instance.GetMission() )
			{
				obj.gameObject.SetActive(true);
				_curStage = index;
				succed = true;
				break;
			}
			index++;
		}
	}

	/// <summary>
	/// Same search as SetEasyStage, over arrStage2.
	/// </summary>
	void SetHardStage()
	{
		foreach (UIStageMission obj in arrStage2)
		{
			obj.gameObject.SetActive( true );
			int minMission = obj.minMission;
			int maxMission = obj.maxMission;
			obj.gameObject.SetActive(false);
		}
		int index = 0;
		
		foreach( UIStageMission obj in arrStage2 )
		{
			if( obj.minMission <= Zombie.instance.GetMission() && obj.maxMission >= Zombie.instance.GetMission() )
			{
				obj.gameObject.SetActive(true);
				_curStage = index;
				succed = true;
				break;
			}
			index++;
		}
	}

	/// <summary>
	/// Same search as SetEasyStage, over arrStage3.
	/// </summary>
	void SetVeryHardStage()
	{
		foreach (UIStageMission obj in arrStage3)
		{
			obj.gameObject.SetActive( true );
			int minMission = obj.minMission;
			int maxMission = obj.maxMission;
			obj.gameObject.SetActive(false);
		}
		int index = 0;
		
		foreach( UIStageMission obj in arrStage3 )
		{
			if( obj.minMission <= Zombie.instance.GetMission() && obj.maxMission >= Zombie.instance.GetMission() )
			{
				obj.gameObject.SetActive(true);
				_curStage = index;
				succed = true;
				break;
			}
			index++;
		}
	}

    /// <summary>
    /// Runs every frame. The start button is enabled only when the current mission exists in
    /// MissionTable and lies inside the shown panel's range.
    /// </summary>
    void Update()
    {
		if( CSVLoader<MissionTable>.instance.GetData().ContainsKey( Zombie.instance.GetMission() ) )
        {
			// A panel browsed to with next or previous that does not contain the current mission
			// leaves start disabled and the labels at their last values.
			if( arrStage[_curStage].minMission <= Zombie.instance.GetMission() && arrStage[_curStage].maxMission >= Zombie.instance.GetMission() )
			{
				_currentMission = Zombie.instance.GetMission();

	            // Resetting to "0" first makes a mission with no MissionReward row show zeros
	            // rather than an earlier mission's rewards.
	            expLabel.text = "0";
    	        moneyLabel.text = "0";
        	    weponLabel.text = "0";
            	partsLabel.text = "0";
            	talismanLabel.text = "0";
	            itemLabel.text = "0";
				startBtn.isEnabled = true;

            if (CSVLoader<MissionReward>.instance.GetData().ContainsKey(_currentMission))
            {
                expLabel.text = CSVLoader<MissionReward>.instance.GetData()[_currentMission].exp.ToString();
                moneyLabel.text = CSVLoader<MissionReward>.instance.GetData()[_currentMission].money.ToString();

                int weponCnt = 0;
                int partsCnt = 0;
                int talismanCnt = 0;
                int itemCnt = 0;

                // A reward row has five item slots, and ids of 0 or less are empty. Each slot's
                // MissionDrop entry has five type slots, each counted by category and summed over
                // all slots; e.g. one drop listing two WEAPON and one ITEM gives weapon 2 and item
                // 1.
                for (int i = 0; i < 5; ++i)
                {
					if( CSVLoader<MissionReward>.instance.GetData()[_currentMission].items[i] > 0 )
					{
	                	if (CSVLoader<MissionDrop>.instance.GetData().ContainsKey(CSVLoader<MissionReward>.instance.GetData()[_currentMission].items[i]))
    	                {
        	                for (int j = 0; j < 5; ++j)
            	            {
                	            // Types other than these four add to no label.
                	            switch ((MissionDrop.eDropItemType)CSVLoader<MissionDrop>.instance.GetData()[CSVLoader<MissionReward>.instance.GetData()[_currentMission].items[i]].dropItemType[j])
                    	        {
                        	        case MissionDrop.eDropItemType.WEAPON:
                            	        weponCnt++;
                                	    break;
	                                case MissionDrop.eDropItemType.PARTS:
										partsCnt++;
        	                            break;
                	                case MissionDrop.eDropItemType.PENDANT:
                    	                talismanCnt++;
                                	    break;
	                                case MissionDrop.eDropItemType.ITEM:
										itemCnt++;

                                    	break;
                                	}
                            	}
                        	}
    	                }
					}

                weponLabel.text = weponCnt.ToString();
                partsLabel.text = partsCnt.ToString();
                talismanLabel.text = talismanCnt.ToString();
                itemLabel.text = itemCnt.ToString();
            }
			}
			else
			{
				startBtn.isEnabled = false;
			}
        }
		else
		{
			startBtn.isEnabled = false;
		}
    }

    void OnClickNextMission()
    {
        // Wraps past the end: with _stageCount 4, index 3 becomes 0.
        _curStage++;
        if (_curStage >= _stageCount)
        {
            _curStage = 0;
        }
        foreach (UIStageMission obj in arrStage)
        {
            obj.gameObject.SetActive( false );
        }
        arrStage[_curStage].gameObject.SetActive( true );
    }

    void OnClickPreMission()
    {
        // Wraps below zero: with _stageCount 4, index 0 becomes 3.
        _curStage--;
        if (_curStage < 0)
        {
            _curStage = _stageCount - 1;
        }
        foreach (UIStageMission obj in arrStage)
        {
            obj.gameObject.SetActive( false );
        }
        arrStage[_curStage].gameObject.SetActive( true );
    }

    void OnClickStage(GameObject obj)
    {
		Zombie.Log("Adventure Click -----------------");
		LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].mapID].prefabPath;
		LoadingScene.instance.nextScene = "game_Test";
		// run uses the last value written to nextScene, which here is "game_Test".
		LoadingScene.instance.run(false);
    }

	/// <summary>
	/// Hides the old array's panels before swapping, so panels of the previous difficulty do not
	/// stay visible.
	/// </summary>
	void OnSelectEasy()
	{
		foreach (UIStageMission obj in arrStage)
		{
			obj.gameObject.SetActive( false );
		}
		arrStage = arrStage0;
		_stageCount = arrStage.Length;
		// Keeps the index in range when the new array is shorter: index 5 with three panels
		// becomes 2.
		if( _curStage >= _stageCount ) _curStage = _stageCount - 1;
		arrStage[_curStage].gameObject.SetActive( true );
	}

	void OnSelectNormal()
	{
		foreach (UIStageMission obj in arrStage)
		{
			obj.gameObject.SetActive( false );
		}
		arrStage = arrStage1;
		_stageCount = arrStage.Length;
		if( _curStage >= _stageCount ) _curStage = _stageCount - 1;
		arrStage[_curStage].gameObject.SetActive( true );
	}

	void OnSelectHard()
	{
		foreach (UIStageMission obj in arrStage)
		{
			obj.gameObject.SetActive( false );
		}
		arrStage = arrStage2;
		_stageCount = arrStage.Length;
		if( _curStage >= _stageCount ) _curStage = _stageCount - 1;
		arrStage[_curStage].gameObject.SetActive( true );
	}

	void OnSelectVeryHard()
	{
		foreach (UIStageMission obj in arrStage)
		{
			obj.gameObject.SetActive( false );
		}
		arrStage = arrStage3;
		_stageCount = arrStage.Length;
		if( _curStage >= _stageCount ) _curStage = _stageCount - 1;
		arrStage[_curStage].gameObject.SetActive( true );
	}

	void TextSet()
	{
	}

	/// <summary>
	/// Maps 1 to 4 to fixed map-name texts; any other number returns an empty string.
	/// </summary>
	string SetMapTheme(int num)
	{
		string mapValue = string.Empty;

		switch( num )
		{
		case 1:
			mapValue = "네바다";
			break;
		case 2:
			mapValue = "골든브릿지";
			break;
		case 3:
			mapValue = "LA";
			break;
		case 4:
			mapValue = "샌디에고";
			break;

		}

		return mapValue;
	}

	/// <summary>
	/// Maps 0 to 3 to fixed mission-type texts, with 0 and 3 returning the same text; other numbers
	/// return an empty string.
	/// </summary>
	string SetMissionType(int num)
	{
		string mapValue = string.Empty;
		
		switch( num )
		{
		case 0:
			mapValue = "섬멸";
			break;
		case 1:
			mapValue = "탈출";
			break;
		case 2:
			mapValue = "탐색";
			break;
		case 3:
			mapValue = "섬멸";
			break;
			
		}
		
		return mapValue;
	}

	void SetRoulette()
	{
	}
}
