/*
 * Runs the map-search intro screen. Enabling it hides the dispatch menu and shows the stand,
 * earth, background and search button. StartSerchMap fades those sprites out and starts a movie
 * partway through the fade. After fixed waits it closes and then reopens two spring-driven doors
 * and stops the movie, and opening the doors reveals the dispatch menu.
 */
using UnityEngine;
using System.Collections;

public class UI_MAPZONE_SERCH : MonoBehaviour
{
    public GameObject _UIMapZoneObj;
    public GameObject _MovieBlock;
    public GameObject _MovieTexture;
    public GameObject _EasyMovieManager;
    public bool m_bFinish = false;
    bool _IsMoviePlay;
    public GameObject _Stand;

    //----------------- Dispatch Info -------
    public UISprite _EarthSprite_ani;
    public UISprite _BackGround;
    public UISprite _Btn_Serch;


    /// <summary>
    /// Shared fade alpha for the three sprites, restored to 1 once the fade ends so the next search
    /// starts fully opaque.
    /// </summary>
    float _SpriteAlpha = 1;


    // 문 연출
    public GameObject _LeftDoor;
    public GameObject _RightDoor;
    bool _IsDoorState = true; // true = close, false = open


    // 디스패치 메뉴
    public GameObject _DispatchMenu;

    void OnEnable()
    {
        _DispatchMenu.SetActive(false);

        _Stand.SetActive(true);
        _EarthSprite_ani.gameObject.SetActive(true);
        _BackGround.gameObject.SetActive(true);
        _Btn_Serch.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        if (_DispatchMenu != null)
        {
            _DispatchMenu.SetActive(true);
        }
    }

    void Start()
    {
        // 시작할때 화면에 붙여주자.
        _Stand.SetActive(true);
        // The player's end event only sets m_bFinish.
        _EasyMovieManager.GetComponent<MediaPlayerCtrl>().OnEnd += OnEnd;
    }

    void OnEnd()
    {
        m_bFinish = true;
    }

    public void StartSerchMap()
    {
        // The mission-time coroutine starts only when this is not a rescan.
        if (!Zombie.instance._IsRescan)
        {
            StartCoroutine(Zombie.instance.SetMissionTime());
        }
        // 인트로 연출을 한다.  
        StartCoroutine(ShowMovieTexture());
        _UIMapZoneObj.GetComponent<UI_MAPZONE_TEST>().StartSerchMap();
    }

    IEnumerator ShowMovieTexture()
    {
        _MovieBlock.SetActive(true);
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            // Each pass subtracts one frame's deltaTime; at 60 fps that is about 0.017, so alpha
            // reaches 0.8 after about 12 passes and 0 after about 60.
            _SpriteAlpha -= Time.deltaTime;

            _EarthSprite_ani.alpha = _SpriteAlpha;
            _BackGround.alpha = _SpriteAlpha;	
            _Btn_Serch.alpha = _SpriteAlpha;
			
            // The movie starts while the sprites are still mostly visible, so it overlaps the rest
            // of the fade.
            if (_SpriteAlpha <= 0.8f && !_IsMoviePlay)
            {

                _IsMoviePlay = false;
                _EasyMovieManager.SetActive(true);
                _EasyMovieManager.GetComponent<MediaPlayerCtrl>().Play();
                m_bFinish = false;

            }

            // Alpha is set back to 1 before the stand is hidden, so the widgets are opaque the
            // next time they are shown.
            if (_SpriteAlpha <= 0)
            {
                _SpriteAlpha = 1;
                _EarthSprite_ani.alpha = _SpriteAlpha;
                _BackGround.alpha = _SpriteAlpha;
                _Btn_Serch.alpha = _SpriteAlpha;
                _Stand.SetActive(false);
                break;
            }

        }

        // Fixed timeline: the doors close 17 s after the fade, and the movie is stopped behind
        // them 3 s later before they reopen.
        yield return new WaitForSeconds(17);
        OnDoorClose();
        yield return new WaitForSeconds(3);
        _EasyMovieManager.GetComponent<MediaPlayerCtrl>().Stop();
        _EasyMovieManager.SetActive(false);
        _MovieBlock.SetActive(false);
        OnDoorOpen();
        yield return null;
    }

    public void OnDoorClose()
    {
        // On the first run this returns at once, because _IsDoorState starts as closed.
        if (_IsDoorState) return;

        _LeftDoor.GetComponent<SpringPosition>().enabled = true;
        _RightDoor.GetComponent<SpringPosition>().enabled = true;

        _LeftDoor.GetComponent<SpringPosition>().target.x = -160;
        _RightDoor.GetComponent<SpringPosition>().target.x = 250;

        _IsDoorState = true;
    }

    public void OnDoorOpen()
    {
        if (!_IsDoorState) return;

        _LeftDoor.GetComponent<SpringPosition>().enabled = true;
        _RightDoor.GetComponent<SpringPosition>().enabled = true;

        _LeftDoor.GetComponent<SpringPosition>().target.x = -864;
        _RightDoor.GetComponent<SpringPosition>().target.x = 954;

        _IsDoorState = false;

        // The dispatch menu appears only once the doors open; OnDisable also shows it.
        _DispatchMenu.SetActive(true);
    }
}
