/*
 * Drives the lobby screen, which shows the player's currencies and the characters placed in four
 * slots, all read from `MonoSingleton<UserDataMgr>.instance.userGameInfo`. `Start` hides the slot
 * selection markers and fills the labels and slot pictures. `OnRecvSlotSelectOn` stores a chosen
 * character ID and shows the markers. A click on one of the four slot handlers then moves that
 * character into the clicked slot, swapping it with the slot's previous occupant. When logged in,
 * that click queues request 10017 with the new arrangement; otherwise it passes the name
 * `"OnRecvSlotInfo"` to `Zombie.SendProtocalMSG`. In both cases it then clears the selection.
 */
using UnityEngine;
using LitJson;

public class LobbyMenu : MonoBehaviour
{
  /// <summary>
  /// Currency labels, written as plain decimal text by `OnRecvUserMoney`.
  /// </summary>
  public UILabel _userGold;
  public UILabel _userBucks;
  public UILabel _userFood;
  public UILabel _userEnergy;
  
  // 0 is Slot1, 1 is Slot2, 2 is Slot3, 3 is Slot4
  public UISprite[] _slotPic = new UISprite[4];
  /// <summary>
  /// Selection markers; the methods here always show or hide all four together, never one alone.
  /// </summary>
  public GameObject[] _slotSel = new GameObject[4];
  /// <summary>
  /// Character ID picked for placement, or -1 when none is picked; while it is -1, every slot click
  /// does nothing.
  /// </summary>
  private int _curCharID = -1;
  
	// Use this for initialization
	void Start ()
  {
    // Starts the screen with no selection visible, matching `_curCharID`'s initial -1.
    foreach(GameObject go in _slotSel)
    {
      go.SetActive(false);
    }
    
    OnRecvSlotInfo();
    OnRecvUserMoney();
	}
  
	// Update is called once per frame
	void Update ()
  {
    // Each Escape press activates the exit dialog again; if it is already active, this has no
    // further effect.
    if(Input.GetKeyDown(KeyCode.Escape))
    {
      GameExitUI.instance.gameObject.SetActive(true);
    }
	}
  
  /// <summary>
  /// For each slot, `GetSlotIndex` gives a player index, or -1 when the slot is empty. A filled
  /// slot whose player has `_charID` 3 shows sprite "char_3", and an empty slot shows "char_lock".
  /// All four `_slotPic` entries must be assigned.
  /// </summary>
  private void OnRecvSlotInfo()
  {
    for(int i = 0; i < 4; i++)
    {
      int idx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(i);

      if(idx != -1)
      {
        _slotPic[i].spriteName = "char_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._charID.ToString();
      }
      else
      {
        _slotPic[i].spriteName = "char_lock";
      }
    }
  }
  
  /// <summary>
  /// Copies gold, bucks, canned food and energy from `userGameInfo` into the four labels.
  /// </summary>
  private void OnRecvUserMoney()
  {
    _userGold.text   = MonoSingleton<UserDataMgr>.instance.userGameInfo.gold.ToString();
    _userBucks.text  = MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks.ToString();
    _userFood.text   = MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood.ToString();
    _userEnergy.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.energy.ToString();
    
  }

  /// <summary>
  /// `nCharID` is a character ID, not a slot or player index; the slot handlers convert it with
  /// `GetPlayerIndex`.
  /// </summary>
  private void OnRecvSlotSelectOn(int nCharID)
  {
    foreach(GameObject go in _slotSel)
    {
      go.SetActive(true);
    }
    _curCharID = nCharID;
  }
  
  /// <summary>
  /// Resetting to -1 makes further slot clicks do nothing until a new character is selected.
  /// </summary>
  private void OnRecvSlotSelectOff()
  {
    foreach(GameObject go in _slotSel)
    {
      go.SetActive(false);
    }
    _curCharID = -1;
  }
  
  /// <summary>
  /// Places the selected character into slot 0, swapping the arrangement locally before any server
  /// request, then always ends the selection.
  /// </summary>
  private void OnClickSlot1()
  {
    if(_curCharID != -1)
    {
      // Player index currently in slot 0, or -1 if the slot is empty; it goes to the chosen
      // character's old slot.
      int nOldIdx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(0);
      // Slots store player indices, so the chosen character ID is converted before comparing or
      // storing.
      int nCurIdx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);
      
      int nFindIdx = -1;
      
      // Finds whether the chosen player already sits in a slot. The first match wins and -1 means
      // not placed. If the match is slot 0 itself, the swap below writes the same index back, so
      // nothing changes.
      for(int i=0; i<4; i++)
      {
        if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(i) == nCurIdx)
        {
          nFindIdx = i;
          break;
        }
      }
      
      // Offline, the change always applies. Online, it applies only with at least 10 canned food:
      // 10 applies, 9 does not.
      bool bApply = !MonoSingleton<NordeRenProtocol>.instance.IsLogin || MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood >= 10;
      if(bApply)
        MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(0, nCurIdx);

      // Example: slots hold players [5, 2, -1, 7] and player 7 is chosen. `nOldIdx` is 5 and
      // `nFindIdx` is 3, giving [7, 2, -1, 5]. If the chosen player was in no slot, the old
      // occupant simply leaves the slots.
      if(bApply && nFindIdx != -1)
      {
        MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(nFindIdx, nOldIdx);
      }
      
      if(MonoSingleton<NordeRenProtocol>.instance.IsLogin)
      {
        // Same threshold as `bApply`, so the request is built only when the local swap above was
        // applied.
        if(MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood >= 10)
        {
          // Slots with no player are sent as -1.
          int nChar0 = -1;
          int nChar1 = -1;
          int nChar2 = -1;
          int nChar3 = -1;
          
          // Reads the slots after the swap, so the request carries the new arrangement, converted
          // back from player indices to character IDs.
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(0) >= 0)
          {
            nChar0 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(0))._charID;
          }
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(1) >= 0)
          {
            nChar1 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(1))._charID;
          }
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(2) >= 0)
          {
            nChar2 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(2))._charID;
          }
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(3) >= 0)
          {
            nChar3 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(3))._charID;
          }

          // Doubled braces produce literal JSON braces in `string.Format`. `UserID` is quoted and
          // the slots are bare numbers, e.g. `{"Command":10017, "UserID":"abc", "SLOT0":12,
          // "SLOT1":-1, "SLOT2":3, "SLOT3":-1 }`.
          string strProtocol = string.Format("{{\"Command\":10017, \"UserID\":\"{0}\", \"SLOT0\":{1}, \"SLOT1\":{2}, \"SLOT2\":{3}, \"SLOT3\":{4} }}"
                                             , MonoSingleton<UserDataMgr>.instance.userInfo.userID
                                             , nChar0
                                             , nChar1
                                             , nChar2
                                             , nChar3);
          // The request is only queued here; the local slots already hold the new order before any
          // reply.
          MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(strProtocol);
        }
        else
        {
          // Below 10 canned food, the slots stay unchanged and the notice gets the description
          // from text table entry 70005.
          NoticeUI.instance.msgBtn = CSVLoader<GameTextTable>.instance.GetData()[70005].desc;
        }
      }
      else
      {
        // Offline path: the slots were already changed locally, and the name of this class's slot
        // refresh method is handed to `Zombie`.
        Zombie.SendProtocalMSG("OnRecvSlotInfo");
      }
      // Runs on every path, including a refused change, so the markers hide and `_curCharID`
      // returns to -1.
      OnRecvSlotSelectOff();
    }
  }
  
  /// <summary>
  /// Same steps as `OnClickSlot1`, but the target slot is index 1.
  /// </summary>
  private void OnClickSlot2()
  {
    if(_curCharID != -1)
    {
      // Occupant of slot 1 that moves to the chosen character's previous slot.
      int nOldIdx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(1);
      int nCurIdx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);

      int nFindIdx = -1;
      
      for(int i=0; i<4; i++)
      {
        if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(i) == nCurIdx)
        {
          nFindIdx = i;
          break;
        }
      }
      
      // Same rule as slot 1: offline always, online only with 10 or more canned food.
      bool bApply = !MonoSingleton<NordeRenProtocol>.instance.IsLogin || MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood >= 10;
      if(bApply)
        MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(1, nCurIdx);

      if(bApply && nFindIdx != -1)
      {
        // Completes the swap only when the chosen player was already in a slot.
        MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(nFindIdx, nOldIdx);
      }
      
      if(MonoSingleton<NordeRenProtocol>.instance.IsLogin)
      {
        if(MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood >= 10)
        {
          int nChar0 = -1;
          int nChar1 = -1;
          int nChar2 = -1;
          int nChar3 = -1;
          
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(0) >= 0)
          {
            nChar0 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(0))._charID;
          }
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(1) >= 0)
          {
            nChar1 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(1))._charID;
          }
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(2) >= 0)
          {
            nChar2 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(2))._charID;
          }
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(3) >= 0)
          {
            nChar3 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(3))._charID;
          }

          // Builds the same request as the other slot handlers from all four slots after the
          // change.
          string strProtocol = string.Format("{{\"Command\":10017, \"UserID\":\"{0}\", \"SLOT0\":{1}, \"SLOT1\":{2}, \"SLOT2\":{3}, \"SLOT3\":{4} }}"
                                             , MonoSingleton<UserDataMgr>.instance.userInfo.userID
                                             , nChar0
                                             , nChar1
                                             , nChar2
                                             , nChar3);
          MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(strProtocol);
        }
        else
        {
          // Same text entry 70005 as the other handlers when food is short.
          NoticeUI.instance.msgBtn = CSVLoader<GameTextTable>.instance.GetData()[70005].desc;
        }
      }
      else
      {
        Zombie.SendProtocalMSG("OnRecvSlotInfo");
      }
      // Clears the selection whether or not the change was applied.
      OnRecvSlotSelectOff();
    }
  }
  
  /// <summary>
  /// Same steps as `OnClickSlot1`, but the target slot is index 2.
  /// </summary>
  private void OnClickSlot3()
  {
    if(_curCharID != -1)
    {
      // Occupant of slot 2, possibly -1, that takes the chosen player's old slot.
      int nOldIdx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(2);
      int nCurIdx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);

      int nFindIdx = -1;
      
      for(int i=0; i<4; i++)
      {
        if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(i) == nCurIdx)
        {
          nFindIdx = i;
          break;
        }
      }
      
      // Identical gate: offline, or online with at least 10 canned food.
      bool bApply = !MonoSingleton<NordeRenProtocol>.instance.IsLogin || MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood >= 10;
      if(bApply)
        MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(2, nCurIdx);

      if(bApply && nFindIdx != -1)
      {
        // Moves the previous slot-2 occupant into the slot the chosen player left.
        MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(nFindIdx, nOldIdx);
      }
      
      if(MonoSingleton<NordeRenProtocol>.instance.IsLogin)
      {
        if(MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood >= 10)
        {
          int nChar0 = -1;
          int nChar1 = -1;
          int nChar2 = -1;
          int nChar3 = -1;
          
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(0) >= 0)
          {
            nChar0 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(0))._charID;
          }
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(1) >= 0)
          {
            nChar1 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(1))._charID;
          }
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(2) >= 0)
          {
            nChar2 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(2))._charID;
          }
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(3) >= 0)
          {
            nChar3 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(3))._charID;
          }

          string strProtocol = string.Format("{{\"Command\":10017, \"UserID\":\"{0}\", \"SLOT0\":{1}, \"SLOT1\":{2}, \"SLOT2\":{3}, \"SLOT3\":{4} }}"
                                             , MonoSingleton<UserDataMgr>.instance.userInfo.userID
                                             , nChar0
                                             , nChar1
                                             , nChar2
                                             , nChar3);
          // Queues the request only; the local change is already in place.
          MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(strProtocol);
        }
        else
        {
          NoticeUI.instance.msgBtn = CSVLoader<GameTextTable>.instance.GetData()[70005].desc;
        }
      }
      else
      {
        Zombie.SendProtocalMSG("OnRecvSlotInfo");
      }
      // Ends the selection on every path.
      OnRecvSlotSelectOff();
    }
  }
  
  /// <summary>
  /// Same steps as `OnClickSlot1`, but the target slot is index 3.
  /// </summary>
  private void OnClickSlot4()
  {
    if(_curCharID != -1)
    {
      // Occupant of slot 3 that swaps with the chosen player's old slot.
      int nOldIdx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(3);
      int nCurIdx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);
      
      int nFindIdx = -1;
      
      for(int i=0; i<4; i++)
      {
        if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(i) == nCurIdx)
        {
          nFindIdx = i;
          break;
        }
      }
      
      // Same gate as the other three handlers.
      bool bApply = !MonoSingleton<NordeRenProtocol>.instance.IsLogin || MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood >= 10;
      if(bApply)
        MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(3, nCurIdx);

      if(bApply && nFindIdx != -1)
      {
        // Skipped when the chosen player was in no slot; then the old slot-3 occupant leaves the
        // slots.
        MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(nFindIdx, nOldIdx);
      }
      
      if(MonoSingleton<NordeRenProtocol>.instance.IsLogin)
      {
        if(MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood >= 10)
        {
          int nChar0 = -1;
          int nChar1 = -1;
          int nChar2 = -1;
          int nChar3 = -1;
          
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(0) >= 0)
          {
            nChar0 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(0))._charID;
          }
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(1) >= 0)
          {
            nChar1 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(1))._charID;
          }
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(2) >= 0)
          {
            nChar2 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(2))._charID;
          }
          if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(3) >= 0)
          {
            nChar3 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(3))._charID;
          }

          string strProtocol = string.Format("{{\"Command\":10017, \"UserID\":\"{0}\", \"SLOT0\":{1}, \"SLOT1\":{2}, \"SLOT2\":{3}, \"SLOT3\":{4} }}"
                                             , MonoSingleton<UserDataMgr>.instance.userInfo.userID
                                             , nChar0
                                             , nChar1
                                             , nChar2
                                             , nChar3);
          // Request 10017 carries the full four-slot arrangement, not just slot 3.
          MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(strProtocol);
        }
        else
        {
          NoticeUI.instance.msgBtn = CSVLoader<GameTextTable>.instance.GetData()[70005].desc;
        }
      }
      else
      {
        Zombie.SendProtocalMSG("OnRecvSlotInfo");
      }
      // Hides the markers and resets `_curCharID` to -1 on every path.
      OnRecvSlotSelectOff();
    }
  }
}
