/*
 * Turns touches in one screen region into an attack joystick. init sizes the joystick from its own
 * UISprite, scales it by screen width over defaultWidth and picks the touch zone. Update latches
 * one finger id, turns its position into _position relative to the joystick centre (length clamped
 * to 1), moves the bar sprite, and sets _IsAttackPress on each AI_BASE of the players MainLogic
 * returns. OnPress feeds _IsAttackable, which Update turns into a single SquadAttack per press and
 * a SquadReady on every frame without a press.
 */
using System;
using UnityEngine;


public class AttackStickInput : MonoBehaviour
{
    public Vector2 _position;                  // [readonly] normalized position of the joystick

    Rect _touchZone;                           // (x, y) defines the top-left corner of the rect.  
                                               //  (width, height) defines its dimensions from top to bottom, left to right.
    float _deadZone = 0;                       // control when position is output
    bool _normalize = false;                   // normalize output after the dead-zone?
  
    UISprite _backTex;                          // button optional texture
    public UISprite _barTex;                          // button optional texture
    Rect _defaultRect;                         // Default position / extents of the whole joystick
    Vector2 _guiTouchOffset;                   // Offset to apply to touch input

    int _lastFingerId = -1;                    // Finger last used for this joystick ; -1 = no finger
    private Camera _camera;

    public bool _touchPad = true;

    public int defaultWidth = 1334;
    public int defaultHeight = 750;

    /// <summary>
    /// Bar travel in local UI units: a quarter of the sprite width, taken before the screen scaling
    /// so it matches localPosition offsets.
    /// </summary>
    private float _fBarLength;
    private float _fScreenWidth;
    private float _fScreenHeight;

    private bool _IsAttackable = false;
    private bool _IsAttacking = false;

    private GameObject[] _Players = null;
    void Awake()
    {
    }

    void init()
    {
        _Players = MonoSingleton<MainLogic>.instance.GetPlayers();

        _fScreenWidth = Screen.width;
        _fScreenHeight = Screen.height;

		_backTex = GetComponent<UISprite>();
		// Rect centred on the local position, in local UI units until scaled below; a 200-wide
		// sprite at x = -500 gives x = -600, width 200.
		_defaultRect  = new Rect(transform.localPosition.x - _backTex.localSize.x * 0.5f, transform.localPosition.y - _backTex.localSize.y * 0.5f, _backTex.localSize.x, _backTex.localSize.y);
        _fBarLength = _defaultRect.width * 0.5f * 0.5f;

        // Ratio from the 1334-wide layout to pixels; on a 667-pixel-wide screen normal = 0.5, so
        // the rect above becomes x = -300, width 100.
        float normal = _fScreenWidth / defaultWidth;


        _defaultRect.x *= normal;
        _defaultRect.y *= normal;
        _defaultRect.width *= normal;
        _defaultRect.height *= normal;


        float Width = _fScreenWidth;
        float Height = _fScreenHeight;
        if (_touchPad == true)
        {
            GameObject uiCamera = GameObject.FindGameObjectWithTag("UI_CAMERA");
            if (uiCamera)
            {
                _camera = uiCamera.camera;
            }

            _touchZone = _defaultRect;
            // A joystick left of the local origin claims the left half of the screen, any other
            // the right half, in pixel coordinates as Touch.position uses.
            if (_defaultRect.x < 0)
            {
                _touchZone.x = 0;
                _touchZone.y = 0;
                _touchZone.width = Width * 0.5f;
                _touchZone.height = Height;
            }
            else
            {
                _touchZone.x = Width * 0.5f;
                _touchZone.y = 0;
                _touchZone.width = Width * 0.5f;
                _touchZone.height = Height;
            }

            // Half the scaled size, the divisor that maps a touch offset to about -1..1 around the
            // centre.
            _guiTouchOffset.x = _defaultRect.width * 0.5f;
            _guiTouchOffset.y = _defaultRect.height * 0.5f;

            // Touchpad sprites start hidden and fade in only when a finger is latched.
            _backTex.alpha = 0;
            if(_barTex)
            {
                _barTex.alpha = 0;
            }
        }
        else
        {
            _guiTouchOffset.x = _defaultRect.width * 0.5f;
            _guiTouchOffset.y = _defaultRect.height * 0.5f;

            // The rect is relative to the screen centre, so adding half the screen turns it into
            // pixel coordinates.
            _touchZone = _defaultRect;
            _touchZone.x += Width * 0.5f;
            _touchZone.y += Height * 0.5f;
        }
    }

    void Start()
    {
        init();
    }

    public void ResetJoystick()
    {
        // Release the finger control and set the joystick back to the default position

        _lastFingerId = -1;
        _position = Vector2.zero;

        if(_touchPad)
        {
            // Fades both sprites to invisible over half a second.
            TweenAlpha.Begin(_backTex.gameObject, 0.5f, 0.0f);
            if (_barTex) TweenAlpha.Begin(_barTex.gameObject, 0.5f, 0.0f);
        }
        else
        {
            // Fixed mode keeps the sprites visible and only recentres the bar on the joystick.
            if (_barTex) _barTex.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        }

    }

    bool IsFingerDown()
    {
        return (_lastFingerId != -1);
    }

    /// <summary>
    /// Releases only when the given id is the one this joystick holds; other ids are ignored.
    /// </summary>
    void LatchedFinger(int fingerId)
    {
        // If another joystick has latched this finger, then we must release it
        if (_lastFingerId == fingerId)
        {
            ResetJoystick();
        }
    }

    void OnDisable()
    {
        ResetJoystick();
    }

    private void OnPress(bool isPressed)
    {
        // Only records the press state; Update turns it into squad commands.
        _IsAttackable = isPressed;
    }

    private void SquadAttack()
    {
        if (_Players == null)
        {
            _Players = MonoSingleton<MainLogic>.instance.GetPlayers();
        }

        if (_Players != null)
        {

            // Null entries are skipped; every non-null player is expected to carry an AI_BASE.
            for (int i = 0; i < _Players.Length; i++)
            {
                if (_Players[i] != null)
                    _Players[i].GetComponent<AI_BASE>()._IsAttackPress = true;
            }
        }
    }

    private void SquadReady()
    {
        if (_Players == null)
        {
            _Players = MonoSingleton<MainLogic>.instance.GetPlayers();
        }

        if (_Players != null)
        {
            for (int i = 0; i < _Players.Length; i++)
            {
                if (_Players[i] != null)
                    _Players[i].GetComponent<AI_BASE>()._IsAttackPress = false;
            }
        }
    }

    private void Update()
    {
        // SquadAttack runs once per press, while SquadReady runs every frame the press is off,
        // clearing the flag before the touch loop below may set it again.
        if (_IsAttackable)
        {
            if (!_IsAttacking)
            {
                SquadAttack();
                _IsAttacking = true;
            }
        }
        else
        {
            SquadReady();
            _IsAttacking = false;
        }
        
        int count = Input.touchCount;
        // With no touches, a held finger must have lifted, so the joystick is released.
        if (count == 0)
        {
            if (_lastFingerId != -1)
            {
                ResetJoystick();
            }
            return;
        }
       
        for (int ii = 0; ii < count; ii++)
        {
			Touch touch = Input.GetTouch(ii);
			// A touch outside the zone still counts when it is the latched finger, so dragging out
			// of the zone keeps control.
			if (_touchZone.Contains(touch.position) == false && _lastFingerId != touch.fingerId)
			{
				continue; // Ignore fingers outside the rect
			}

            // Latch the finger if this is a new touch
            if ((_lastFingerId == -1 || _lastFingerId != touch.fingerId))
            {
                if (_touchPad == true)
                {
                    if(_camera)
                    {
                        Ray ray = _camera.ScreenPointToRay(touch.position);
                        
                        RaycastHit hit;
                        // A touch that hits a collider on the 2DGUI layer belongs to another
                        // control, so the joystick releases and skips the remaining touches this
                        // frame.
                        int layerMask = 1 << LayerMask.NameToLayer("2DGUI");
                        
                        if(Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                        {
                            ResetJoystick();
                            return;
                        }
                    }

                    TweenAlpha.Begin(_backTex.gameObject, 0.5f, 0.5f);
                    if (_barTex) TweenAlpha.Begin(_barTex.gameObject, 0.5f, 0.5f);
                }

                _lastFingerId = touch.fingerId;
            }

            if(_lastFingerId == touch.fingerId)
            {
                // Override the tracked finger's position
	            if (_touchPad == true)
                {
	                // Pixel offset from the centre divided by half the size: centre x -300 on a
	                // 667-wide screen lies at 33.5 pixels, so a touch at 83.5 with half width 50
	                // gives x = 1.
	                _position.x = (touch.position.x - (_defaultRect.center.x + _fScreenWidth * 0.5f)) / _guiTouchOffset.x;
	                _position.y = (touch.position.y - (_defaultRect.center.y + _fScreenHeight * 0.5f)) / _guiTouchOffset.y;
	            }
                else
                {
                    _position.x = (touch.position.x - (_defaultRect.center.x + _fScreenWidth * 0.5f)) / _guiTouchOffset.x;
                    _position.y = (touch.position.y - (_defaultRect.center.y + _fScreenHeight * 0.5f)) / _guiTouchOffset.y;
                }

                // Sets the attack flag every frame the finger is tracked, overriding the
                // SquadReady at the top of Update.
                SquadAttack();
                // Detect the finger being released and remove it from the log
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    SquadReady();
                    ResetJoystick();
                }
            }
        }
        float magnitude = _position.magnitude;
        // Clamps to the unit circle: (2, 0) becomes (1, 0); with _deadZone 0 and _normalize false
        // only this clamp takes effect.
        if (magnitude < _deadZone)
            _position = Vector2.zero;
        else if (magnitude > 1)
            _position = _position / magnitude;
        else if (_normalize)
            _position = (_position / magnitude) * Mathf.InverseLerp(magnitude, _deadZone, 1);

        if (_touchPad)
        {
			// Multiplying by defaultWidth over the screen width undoes the scaling from init,
			// returning the joystick to its centre in local units; both axes use the width ratio,
			// as init did.
			transform.localPosition = new Vector3(_defaultRect.center.x * defaultWidth / _fScreenWidth, _defaultRect.center.y * defaultWidth / _fScreenWidth, transform.position.z);
            // Full deflection moves the bar by _fBarLength, a quarter of the sprite width, from
            // the joystick centre.
            if (_barTex) _barTex.transform.localPosition = new Vector3(transform.localPosition.x + _position.x * _fBarLength, transform.localPosition.y + _position.y * _fBarLength, transform.localPosition.z);
        }
        else
        {
            if (_barTex) _barTex.transform.localPosition = new Vector3(transform.localPosition.x + _position.x * _fBarLength, transform.localPosition.y + _position.y * _fBarLength, transform.localPosition.z);
        }
    }
}
