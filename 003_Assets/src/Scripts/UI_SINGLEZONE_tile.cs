/*
 * Drives one tile button on a scrollable mission map. InitButton or ResetButton sets the tile's
 * mission data and look, and ClickButton starts a coroutine that slides the tile up or down in
 * local Y and reports the click to the UI_MAPZONE_TEST singleton. When an assigned tile finishes
 * rising, it copies its mission fields into the Zombie singleton and opens the mission brief.
 * Dragging on any tile pans the FullMap transform within fixed bounds. Start must run first on map
 * tiles, because the movement coroutines and OnDrag use the transforms it caches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UI_SINGLEZONE_tile : MonoBehaviour 
{

	/// <summary>
	/// Groups tiles into areas: FindAroundTile only returns tiles whose area equals this one, and
	/// it skips tiles whose area is NONE_.
	/// </summary>
	public UI_MAPZONE_TEST.BTN_AREA _BtnArea = UI_MAPZONE_TEST.BTN_AREA.NONE_;
	private	Transform			_transform;
	/// <summary>
	/// The height, in local units, that a raised tile sits above its rest height.
	/// </summary>
	private	float				_UpPosY			= 40f;
	/// <summary>
	/// The rise or fall in units per second. At about 60 fps, deltaTime is about 0.0167, so each
	/// step moves about 13.3 units and a 40-unit rise takes three steps.
	/// </summary>
	private	float				_UpDownSpeed	= 800f;
	/// <summary>
	/// The scale applied to the drag delta before it moves the whole map.
	/// </summary>
	private	float				_MapMoveSpeed	= 0.8f;

	/// <summary>
	/// The rest height, read from the local Y in Start. Both coroutines snap to this value or to it
	/// plus _UpPosY.
	/// </summary>
	private float				_IdlePosY;
	
	private int					_UID			= -1;

	private Transform			_CameraTransform;
	private Transform			_TotalMapTrans;
	/// <summary>
	/// The pan limits used by OnDrag: x is the maximum map x, y the minimum map x, z the maximum
	/// map y, and w the minimum map y.
	/// </summary>
	private Vector4				_LimitCube		= new Vector4(-250f, -1750f, 1950f, 250f);


	/// <summary>
	/// This tile's index, passed to ToggleButton. FindAroundTile skips any tile with the same
	/// value, which is how a tile leaves itself out.
	/// </summary>
	public int					_TotalNul		= -1;
	/// <summary>
	/// Published as the current mission tile, and the value that FindAroundTile returns for a
	/// chosen neighbour.
	/// </summary>
	public int					_TileNum		= -1;
	public UISprite				_MainSprite;
	public UISprite				_ClickedSprite;
	public GameObject			_NewSprite;
	/// <summary>
	/// Set by InitButton and cleared by ResetButton. ClickButton uses it to choose between a plain
	/// rise and a rise that publishes the mission.
	/// </summary>
	public bool					_IsAssign		= false;

	
	/// <summary>
	/// Starts as DOWN_, so the first click raises the tile.
	/// </summary>
	public BTN_STATE			_BtnState		= BTN_STATE.DOWN_;

	private Zombie.MISSION_LEVEL	_Level			= Zombie.MISSION_LEVEL.NONE;

	private int					_MapID			= -1;

	private int					_TypeID			= -1;

	private System.Random		_seed;

	/// <summary>
	/// When false, Start deactivates the tile at once, and FindAroundTile never picks it.
	/// </summary>
	public bool					_IsMap			= true;

	public enum BTN_STATE
	{
		NONE_ = 0,
		UP_,
		DOWN_,
	}


	public int UID
	{
		get
		{
			return _UID;
		}
		set
		{
			_UID = value;
		}
	}

	public Zombie.MISSION_LEVEL Level
	{
		get
		{
			return _Level;
		}
		set
		{
			_Level = value;
		}
	}

	public int MapID
	{
		get
		{
			return _MapID;
		}
		set
		{
			_MapID = value;
		}
	}

	public int TypeID
	{
		get
		{
			return _TypeID;
		}
		set
		{
			_TypeID = value;
		}
	}

	// Use this for initialization
	void Start () 
	{
		if(!_IsMap)
		{
			gameObject.SetActive(false);
			return;
		}	
		else
		{
			_transform			= transform;
			_IdlePosY			= transform.localPosition.y;

			// GameObject.Find returns null when no active object has this name, so the scene needs
			// an active MapTile_Camera and FullMap.
			GameObject _CamObj						= GameObject.Find("MapTile_Camera");
			_CameraTransform						= _CamObj.transform;

			GameObject _TotalTransform				= GameObject.Find("FullMap");
			_TotalMapTrans							= _TotalTransform.transform;
		}
	}

	/// <summary>
	/// Puts the tile back to an unassigned default look. The UIButton normal, hover and pressed
	/// sprites are all overwritten, so hovering or pressing cannot bring back the old level sprite.
	/// </summary>
	public void ResetButton()
	{
		if(!_IsMap)
		{
			_BtnArea = UI_MAPZONE_TEST.BTN_AREA.NONE_;
		}
		_Level = Zombie.MISSION_LEVEL.NONE;
		_MapID = -1;
		_TypeID = -1;
		_MainSprite.spriteName = "block_default";
		_MainSprite.gameObject.GetComponent<UIButton>().normalSprite	= "block_default";
		_MainSprite.gameObject.GetComponent<UIButton>().hoverSprite		= "block_default";
		_MainSprite.gameObject.GetComponent<UIButton>().pressedSprite	= "block_default";
		_ClickedSprite.spriteName = string.Empty;
		_IsAssign = false;
	}

	/// <summary>
	/// The level arrives as an int and is cast straight to MISSION_LEVEL.
	/// </summary>
	public void InitButton(int uid, int level, int mapID, int typeID)
	{
		_IsAssign = true;
		_UID = uid;
		_Level = (Zombie.MISSION_LEVEL)level;
		_MapID = mapID;
		_TypeID = typeID;

		string				buttonName = string.Empty;
		string				ClickName = string.Empty;
		// A level outside these four cases leaves both sprite names empty.
		switch (_Level)
		{
			case Zombie.MISSION_LEVEL.NONE :
				buttonName = "block_default";
				ClickName = string.Empty;
			break;

			case Zombie.MISSION_LEVEL.EASY_:
				buttonName = "block1_easy";				
				ClickName = "block1_easy_sel";
			break;

			case Zombie.MISSION_LEVEL.NORMAL_:
				buttonName = "block2_normal";
				ClickName = "block2_normal_sel";
			break;

			case Zombie.MISSION_LEVEL.HARD_ :
				buttonName = "block3_hard";
				ClickName = "block3_hard_sel";
			break;
		}

		_MainSprite.spriteName = buttonName;
		_MainSprite.gameObject.GetComponent<UIButton>().normalSprite	= buttonName;
		_MainSprite.gameObject.GetComponent<UIButton>().hoverSprite		= buttonName;
		_MainSprite.gameObject.GetComponent<UIButton>().pressedSprite	= buttonName;
		
		_ClickedSprite.spriteName = ClickName;
	}
	
	/// <summary>
	/// In both branches, a tile that is UP_ is lowered and a tile that is NONE_ or DOWN_ is raised.
	/// Only an assigned tile rises through ButtonUp, which publishes mission data.
	/// </summary>
	public void ClickButton()
	{
		if(!_IsAssign)
		{
			switch(_BtnState)
			{
				case BTN_STATE.NONE_ :
					StartCoroutine(NoneButtonUp());
				break;
				
				case BTN_STATE.UP_ :
					StartCoroutine(ButtonDown());
				break;

				case BTN_STATE.DOWN_ :
					StartCoroutine(NoneButtonUp());
				break;
			}

			// Called as soon as the coroutine starts, not when the animation ends.
			MonoSingleton<UI_MAPZONE_TEST>.instance.ToggleButton(_TotalNul);
		}
		else
		{
			switch(_BtnState)
			{
				case BTN_STATE.NONE_ :
					StartCoroutine(ButtonUp());
				break;
				
				case BTN_STATE.UP_ :
					StartCoroutine(ButtonDown());
				break;

				case BTN_STATE.DOWN_ :
					StartCoroutine(ButtonUp());
				break;
			}

			MonoSingleton<UI_MAPZONE_TEST>.instance.ToggleButton(_TotalNul);
		}
	}

	// 버튼 위로 올라가는 함수
	IEnumerator NoneButtonUp()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.01f);
			// The state changes on the first step, so a second click during the rise lowers the
			// tile instead of raising it again.
			_BtnState = BTN_STATE.UP_;
			var temp_pos = _transform.localPosition;
			temp_pos.y += Time.deltaTime * _UpDownSpeed;
			_transform.localPosition = temp_pos;

			// One step can overshoot the top, so the position is snapped to exactly _IdlePosY +
			// _UpPosY.
			if(_transform.localPosition.y >= _IdlePosY + _UpPosY)
			{
				temp_pos					= _transform.localPosition;
				temp_pos.y					= _IdlePosY + _UpPosY;
				_transform.localPosition	= temp_pos;

				break;
			}

		}

		yield return null;
	}

	
	// 버튼 위로 올라가는 함수
	IEnumerator ButtonUp()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.01f);
			_BtnState = BTN_STATE.UP_;
			var temp_pos = _transform.localPosition;
			temp_pos.y += Time.deltaTime * _UpDownSpeed;
			_transform.localPosition = temp_pos;

			if(_transform.localPosition.y >= _IdlePosY + _UpPosY)
			{
				Debug.Log("oooooooooooooooooooooooooooooooooooooooooooo" + _UID.ToString());
				Debug.Log("oooooooooooooooooooooooooooooooooooooooooooo" + _Level.ToString());
				Debug.Log("oooooooooooooooooooooooooooooooooooooooooooo" + _MapID.ToString());
				Debug.Log("oooooooooooooooooooooooooooooooooooooooooooo" + _TypeID.ToString());
				
				temp_pos					= _transform.localPosition;
				temp_pos.y					= _IdlePosY + _UpPosY;
				_transform.localPosition	= temp_pos;
				
				if(_ClickedSprite != null)
				{
					_ClickedSprite.gameObject.SetActive(true);
				}
				
				// The selected sprite stays visible for half a second before the mission brief
				// opens.
				yield return new WaitForSeconds(0.5f);
				
				// 선택된 미션 정보 셋팅 시작
				MonoSingleton<Zombie>.instance._CurMissionTileBtnArea = _BtnArea;
				MonoSingleton<Zombie>.instance._CurMissionTileNum = _TileNum;
				MonoSingleton<Zombie>.instance._CurMissionLevel = _Level;
				MonoSingleton<Zombie>.instance._CurMissionMapID = _MapID;
				MonoSingleton<Zombie>.instance._CurMissionTypeID = _TypeID;
				// The five Zombie fields are written before SetMissionBriefTileInfo and
				// ShowMissionBriefInfo are called. The UID is written after them.
				MonoSingleton<UI_MAPZONE_TEST>.instance.SetMissionBriefTileInfo();

				MonoSingleton<UI_MAPZONE_TEST>.instance.ShowMissionBriefInfo();

				MonoSingleton<Zombie>.instance.CurMissionObjectUID	= _UID;
				break;
			}
		}
		yield return null;
	}

	// 버튼이 내려가는 함수
	public IEnumerator ButtonDown()
	{
		while(true)
		{

			if(_ClickedSprite != null)
			{
				_ClickedSprite.gameObject.SetActive(false);
			}

			yield return new WaitForSeconds(0.01f);
			_BtnState = BTN_STATE.DOWN_;
			var temp_pos = _transform.localPosition;
			temp_pos.y -= Time.deltaTime * _UpDownSpeed;
			_transform.localPosition = temp_pos;

			if(_transform.localPosition.y <= _IdlePosY)
			{
				temp_pos					= _transform.localPosition;
				temp_pos.y					= _IdlePosY;
				_transform.localPosition	= temp_pos;

				break;
			}

		}

		yield return null;
	}


	/// <summary>
	/// Pans FullMap by the drag scaled by 0.8, then clamps it. For example, with map x at -255, a
	/// drag of +10 gives -247, which is clamped to -250.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		if(enabled)
		{
			Vector3		_TempPos		= _TotalMapTrans.localPosition;

			_TempPos.x					+= delta.x * _MapMoveSpeed;
			_TempPos.y					+= delta.y * _MapMoveSpeed;

			if(_TempPos.x >= _LimitCube.x)				_TempPos.x	= _LimitCube.x;
			if(_TempPos.x <= _LimitCube.y)				_TempPos.x	= _LimitCube.y;

			if(_TempPos.y >= _LimitCube.z)				_TempPos.y	= _LimitCube.z;
			if(_TempPos.y <= _LimitCube.w)				_TempPos.y	= _LimitCube.w;

			_TotalMapTrans.localPosition = _TempPos;
		}
	}


	/// <summary>
	/// Collects the other assigned-free map tiles in the same area whose world XY position lies
	/// within 0.5 of this tile. It returns the tile number of one picked at random, or -1 if there
	/// are none.
	/// </summary>
	public int FindAroundTile()
	{
		int												_RetVal				= -1;
		int												_count				= 0;

		// This can run before Start has cached the transform, so the transform is fetched here if
		// needed.
		if(_transform == null)
		{
			_transform									= transform;
		}
		Vector3											_TilePosition		= _transform.position;

		GameObject[]									_TotalObj			= GameObject.FindGameObjectsWithTag("MapTile");
		List<int>										_AroundIndexList	= new List<int>();

		for(int i = 0; i < _TotalObj.Length; i++)
		{
			// Skips this tile, assigned tiles, tiles with no area or in another area, and non-map
			// tiles.
			if(_TotalNul == _TotalObj[i].GetComponent<UI_SINGLEZONE_tile>()._TotalNul || _TotalObj[i].GetComponent<UI_SINGLEZONE_tile>()._IsAssign 
			  	|| _TotalObj[i].GetComponent<UI_SINGLEZONE_tile>()._BtnArea == UI_MAPZONE_TEST.BTN_AREA.NONE_ || !_TotalObj[i].GetComponent<UI_SINGLEZONE_tile>()._IsMap 
			  		|| _BtnArea != _TotalObj[i].GetComponent<UI_SINGLEZONE_tile>()._BtnArea)
			{
				continue;
			}

			Vector2 _v1 = new Vector2(_TilePosition.x, _TilePosition.y);
			Vector2	_v2 = new Vector2(_TotalObj[i].transform.position.x, _TotalObj[i].transform.position.y);
			
			float _Dist = 0f;
			
			_Dist = Vector2.Distance(_v1, _v2);
			
			if (_Dist < 0.5f)
			{
				_AroundIndexList.Add(_TotalObj[i].GetComponent<UI_SINGLEZONE_tile>()._TileNum);

				_count++;
			}
		}

		if(_AroundIndexList.Count != 0)
		{
			_seed = new System.Random();
			
			// The upper bound of Next is exclusive, so every index in the list can be picked.
			int _randomIndex = _seed.Next(0, _AroundIndexList.Count);
			_RetVal = _AroundIndexList[_randomIndex];
		}
		
		return _RetVal;		
	}
}
