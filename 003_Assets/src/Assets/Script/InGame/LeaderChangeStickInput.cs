/*
 * Turns a screen touch into a two-axis stick value in [-1, 1] and moves a bar sprite to show it.
 * Start calls init, which works in a virtual screen 1280 units wide. It takes the graphic's rect
 * from its local position and scale, and picks a touch zone: the left or right half of the screen
 * in touch-pad mode, otherwise the graphic's own rect. Update latches one finger id, turns its
 * offset from the rect centre into _position, limits the length to one and places the bar.
 * ResetJoystick clears the finger and position when touches stop, the finger lifts, a GUI element
 * is hit or the component is disabled.
 */
using UnityEngine;

public class LeaderChangeStickInput : MonoBehaviour
{
    #region Member Variables
	public bool _touchPad = true;										// whether the joystick is a TouchPad or Joystick type
	private int _lastFingerId = -1;										// finger index that is controlling the joystick	

	private Rect _touchZone;													// area of screen that the joystick will work
	private float _deadZone;													// control when position is output

	private bool _normalize;											// normalize output after the dead-zone?

	public Vector2 _position;		// [-1, 1] in x,y
	
	private UISprite _backTex;
	public UISprite _barTex;


    private Rect _defaultRect;					// Default position / extents of the joystick graphic	
    private Vector2 _guiTouchOffset;					// Offset to apply to touch input
    private Camera _camera = null;						// Camera
    /// <summary>
    /// Distance the bar sprite moves at full deflection: a quarter of the graphic's width, taken
    /// before the rect is rescaled.
    /// </summary>
    private float _fBarLength;

    /// <summary>
    /// Reference width; init scales the rect by 1280 / defaultWidth, so at the default of 1280 the
    /// rect is unchanged.
    /// </summary>
    public int defaultWidth = 1280;
    public int defaultHeight = 720;
	/// <summary>
	/// Virtual screen size: the width is fixed at 1280 and the height follows the device aspect, so
	/// 1920x1080 gives 720.
	/// </summary>
	private float _fScreenWidth, _fScreenHeight;
    #endregion
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void init()
    {
        _fScreenWidth = 1280;
        _fScreenHeight = ( ( float )Screen.height / (float)Screen.width ) * _fScreenWidth;
		_backTex = GetComponent< UISprite >();
			
        // Local position is the centre of the graphic, so half the scale is subtracted to get the
        // lower-left corner; a scale of 200 at x = -400 gives x = -500, width 200.
        _defaultRect = new Rect( gameObject.transform.localPosition.x - gameObject.transform.localScale.x * 0.5f ,
                                 gameObject.transform.localPosition.y - gameObject.transform.localScale.y * 0.5f ,
                                 gameObject.transform.localScale.x ,
                                 gameObject.transform.localScale.y );

		_fBarLength = _defaultRect.width * 0.5f * 0.5f;
		float fRate = _fScreenWidth / defaultWidth;
		_defaultRect.x *= fRate;
		_defaultRect.y *= fRate;
		_defaultRect.width *= fRate;
		_defaultRect.height *= fRate;

        float fWidth = _fScreenWidth;
        float fHeight = _fScreenHeight;
		
		if( _touchPad == true )
		{
            GameObject uiCameraObj = GameObject.FindGameObjectWithTag( "UI_CAMERA" );
            if ( uiCameraObj )
            {
                _camera = uiCameraObj.camera;
            }
			
			// In touch-pad mode the zone is the whole half of the screen the graphic sits on,
			// measured from the lower-left corner; a graphic left of centre (x < 0) claims the
			// left half.
			_touchZone = _defaultRect;
			
			// 좌우 판단
			if ( _defaultRect.x < 0 )
			{
				_touchZone.x = 0;
				_touchZone.y = 0;
				_touchZone.width = fWidth * 0.5f;
				_touchZone.height = fHeight;
			}
			else
			{
				_touchZone.x = fWidth * 0.5f;
				_touchZone.y = 0;
				_touchZone.width = fWidth * 0.5f;
				_touchZone.height = fHeight;	
			}

			// Half-extents used in Update as divisors, so a touch on the rect's edge gives 1 on
			// that axis.
			_guiTouchOffset.x = _defaultRect.width * 0.5f;
			_guiTouchOffset.y = _defaultRect.height * 0.5f;
			
			// The pad starts invisible and only fades in once a finger is latched.
			_backTex.alpha = 0f;
            if( _barTex )
			{
				_barTex.alpha = 0f;
			}
		}
		else
		{
			_guiTouchOffset.x = _defaultRect.width * 0.5f;
			_guiTouchOffset.y = _defaultRect.height * 0.5f;
			
			// Local coordinates are centred on the screen, so adding half the virtual screen size
			// moves the rect into touch coordinates whose origin is the lower-left corner.
			_touchZone = _defaultRect;
			_touchZone.x += fWidth * 0.5f;
			_touchZone.y += fHeight * 0.5f;
		}
    }
	
	void Start()
	{
		init();
	}
	
	public void ResetJoystick() 
	{
		_lastFingerId = -1;
		_position = Vector2.zero;
		
		if( _touchPad == true )
        {			
			// Fades both sprites to transparent over half a second; in stick mode the bar is
			// instead snapped back onto the graphic's centre.
			TweenAlpha.Begin( _backTex.gameObject , 0.5f, 0.0f );
			if( _barTex )
			{
				TweenAlpha.Begin( _barTex.gameObject, 0.5f, 0.0f );
			}
        }
        else
        {
            if( _barTex )
			{
				_barTex.transform.localPosition = new Vector3( gameObject.transform.localPosition.x,
                                                             gameObject.transform.localPosition.y,
                                                             gameObject.transform.localPosition.z );
			}
		}
	}

	bool IsFingerDown() {
		return (_lastFingerId != -1);
	}

	void LatchedFinger(int fingerId) {
		if (_lastFingerId == fingerId)
            ResetJoystick();
	}

    void OnDisable() 
	{
        ResetJoystick();
	}


	// Update is called once per frame
	void Update ()
    {
		int iCount = Input.touchCount;
		
		// With no touches at all a latched finger can only have lifted, so the stick is released.
		if ( iCount == 0 )
		{
			if( _lastFingerId != -1 )
			{
				ResetJoystick();
			}
			return;
		}

        for ( int i = 0; i < iCount; ++i )
		{
			Touch curTouch = Input.GetTouch( i );
			// Scales the pixel position into the 1280-wide virtual space that the zone and rect
			// use.
			Vector2 touchPos = curTouch.position * ( _fScreenWidth / ( float )Screen.width );
			
			// 존 밖이면 continue
			if ( _touchZone.Contains( touchPos ) == false &&
				 _lastFingerId != curTouch.fingerId )
			{
				// The latched finger is exempt, so it keeps steering after it slides out of the
				// zone.
				continue;
			}
			
			// 이전에 잡아둔거랑 다르거나 무잡아둔게 없다면...
			if ( _lastFingerId == -1 || _lastFingerId != curTouch.fingerId )
			{
                // A touch that is not the latched finger takes over the stick. In touch-pad mode
                // it is first cast against the 2DGUI layer; a hit releases the stick and skips the
                // frame's remaining touches.
                if( _touchPad == true )
                {
                    if ( _camera )
                    {
                        Ray ray = _camera.ScreenPointToRay( curTouch.position );
                        // 레이 계산
                        RaycastHit hit = new RaycastHit();
                        int p31LayerMask = 1 << LayerMask.NameToLayer("2DGUI");
                        if ( Physics.Raycast( ray, out hit, Mathf.Infinity, p31LayerMask ) )
                        {
							ResetJoystick();
                            return;
                        }
                    }
					
					// Fades the pad in to half opacity over half a second.
					TweenAlpha.Begin( _backTex.gameObject, 0.5f, 0.5f );
					if( _barTex )
					{
						TweenAlpha.Begin( _barTex.gameObject, 0.5f, 0.5f );
					}
                }
				_lastFingerId = curTouch.fingerId;
			}
			
			if( _lastFingerId == curTouch.fingerId )
			{
                if( _touchPad == true )
                {
                    // Offset from the rect centre in touch coordinates, divided by the
                    // half-extent: a centre at x = -400 becomes 240 on a 1280-wide screen, so with
                    // a half-width of 100 a touch at x = 340 gives 1.
                    _position.x = ( touchPos.x - (_defaultRect.center.x + _fScreenWidth *0.5f )) / _guiTouchOffset.x;
                    _position.y = ( touchPos.y - (_defaultRect.center.y + _fScreenHeight*0.5f) ) / _guiTouchOffset.y;
		        }
                else
                {
                    _position.x = ( touchPos.x - (_defaultRect.center.x + _fScreenWidth *0.5f )) / _guiTouchOffset.x;
                    _position.y = ( touchPos.y - (_defaultRect.center.y + _fScreenHeight*0.5f) ) / _guiTouchOffset.y;
                }
				// Checked after the position is written, so on release the reset leaves _position
				// at zero for the clamp and bar placement below.
				if( curTouch.phase == TouchPhase.Ended || curTouch.phase == TouchPhase.Canceled )
				{
					ResetJoystick();
				}
			}
		}
		
		float magnitude = _position.magnitude;

		// Lengths above one are scaled back to one while keeping the direction, so (3, 4) becomes
		// (0.6, 0.8).
		if( magnitude < _deadZone )
        {
            _position = Vector2.zero;
		}
        else if( magnitude > 1 )
        {
            _position = _position / magnitude;
		}
		else if( _normalize )
        {
			_position = _position / magnitude * Mathf.InverseLerp( magnitude , _deadZone , 1 );
		}

        if( _touchPad == true )
        {
            // The graphic is held at the rect centre and the bar is offset from it by _position
            // times _fBarLength, so with a 200-wide graphic full deflection moves the bar 50
            // units.
            gameObject.transform.localPosition = new Vector3( _defaultRect.center.x, _defaultRect.center.y, gameObject.transform.position.z );
            
			if( _barTex )
			{
				_barTex.transform.localPosition = new Vector3( gameObject.transform.localPosition.x + _position.x * _fBarLength,
                                                        gameObject.transform.localPosition.y + _position.y * _fBarLength,
                                                        gameObject.transform.localPosition.z );
			}
        }
        else
        {
            if( _barTex )
            {
                _barTex.transform.localPosition = new Vector3( gameObject.transform.localPosition.x + _position.x * _fBarLength,
                                                             gameObject.transform.localPosition.y + _position.y * _fBarLength,
                                                             gameObject.transform.localPosition.z );
            }
        }
	}
}
