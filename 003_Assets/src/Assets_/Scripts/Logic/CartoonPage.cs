/*
 * Plays a list of page objects one after another, revealing each with tweens set up from its
 * PageData, and then notifies the parent. Awake adds tweens to each page according to its effect
 * mode and hides the page; an intro page instead gets five tweens and stays active. Each tween's
 * finish callback names OnPageFinish, which activates and rewinds the next page that has both a
 * PageData and a UITweener, so the pages chain. After the last page, OnFinish waits one second and
 * sends OnNextPage to the parent. OnClickSkip either jumps all pages to their end state or, once
 * finished, sends OnClickNextPage at once.
 */
using UnityEngine;
using System.Collections;




public class CartoonPage : MonoBehaviour 
{
    /// <summary>
    /// Pages in play order; only those with a PageData get tweens.
    /// </summary>
    public GameObject[] arrPage;
    /// <summary>
    /// Applied to a page's tweens only when its PageData.useCurve is true.
    /// </summary>
    public AnimationCurve animationCurve;

	/// <summary>
	/// Once true, late OnPageFinish callbacks are ignored and OnClickSkip switches to advancing the
	/// parent.
	/// </summary>
	bool _isFinished = false;
	/// <summary>
	/// The page OnNextWork fades out; set by an intro page here and by each OnPageFinish step.
	/// </summary>
	GameObject _CurrentPage = null;


	/// <summary>
	/// Index of the last started page; -1 makes the first search begin at 0.
	/// </summary>
	int _currentPage = -1;


	void Awake()
	{
		foreach( GameObject g in arrPage)
		{
			// Objects without PageData get no tween and are skipped later by OnPageFinish.
			if(g.GetComponent<PageData>() != null)
			{
				switch(g.GetComponent<PageData>().eMode)
				{
                    case  PageData.E_PAGE_EFFECT.E_FADE_IN:
                        TweenAlpha _comp1 = g.AddComponent<TweenAlpha>();
                        if (g.GetComponent<PageData>().useCurve == true)
                        {
                            _comp1.animationCurve = animationCurve;
                        }
                        _comp1.from = 0;
                        _comp1.to = 1;
                        _comp1.eventReceiver = gameObject;
                        // The finish callback makes the end of this tween start the next page.
                        _comp1.callWhenFinished = "OnPageFinish";
                        _comp1.duration = g.GetComponent<PageData>().time;
                        _comp1.delay = g.GetComponent<PageData>().delay;
                        // Hidden until OnPageFinish shows it, so the tween is seen from its start.
                        g.SetActive(false);
                        break;
				case PageData.E_PAGE_EFFECT.E_MOVE_LEFT:
                    TweenPosition _comp2 = g.AddComponent<TweenPosition>();
                    if (g.GetComponent<PageData>().useCurve == true)
                    {
                        _comp2.animationCurve = animationCurve;
                    }

                    // Slides in from 1000 units left of its authored position: a page placed at
                    // (0,0) starts at (-1000,0).
                    _comp2.from = g.transform.localPosition + new Vector3(-1000.0f, 0);
                    _comp2.to = g.transform.localPosition;
                    _comp2.eventReceiver = gameObject;
                    _comp2.callWhenFinished = "OnPageFinish";
                    _comp2.duration = g.GetComponent<PageData>().time;
                    _comp2.delay = g.GetComponent<PageData>().delay;
                    g.SetActive(false);
					break;
				case PageData.E_PAGE_EFFECT.E_MOVE_RIGHT:
                    TweenPosition _comp3 = g.AddComponent<TweenPosition>();
                    if (g.GetComponent<PageData>().useCurve == true)
                    {
                        _comp3.animationCurve = animationCurve;
                    }
                    _comp3.from = g.transform.localPosition + new Vector3(1000.0f, 0.0f);
                    _comp3.to = g.transform.localPosition;
                    _comp3.eventReceiver = gameObject;
                    _comp3.callWhenFinished = "OnPageFinish";
                    _comp3.duration = g.GetComponent<PageData>().time;
                    _comp3.delay = g.GetComponent<PageData>().delay;
                    g.SetActive(false);
					break;
				case PageData.E_PAGE_EFFECT.E_MOVE_UP:
                    TweenPosition _comp4 = g.AddComponent<TweenPosition>();
                    if (g.GetComponent<PageData>().useCurve == true)
                    {
                        _comp4.animationCurve = animationCurve;
                    }
                    _comp4.from = g.transform.localPosition + new Vector3(0.0f, 1000.0f);
                    _comp4.to = g.transform.localPosition;
                    _comp4.eventReceiver = gameObject;
                    _comp4.callWhenFinished = "OnPageFinish";
                    _comp4.duration = g.GetComponent<PageData>().time;
                    _comp4.delay = g.GetComponent<PageData>().delay;
                    g.SetActive(false);
					break;
				case PageData.E_PAGE_EFFECT.E_MOVE_DOWN:
                    TweenPosition _comp5 = g.AddComponent<TweenPosition>();
                    if (g.GetComponent<PageData>().useCurve == true)
                    {
                        _comp5.animationCurve = animationCurve;
                    }
                    _comp5.from = g.transform.localPosition + new Vector3(0.0f, -1000.0f);
                    _comp5.to = g.transform.localPosition;
                    _comp5.eventReceiver = gameObject;
                    _comp5.callWhenFinished = "OnPageFinish";
                    _comp5.duration = g.GetComponent<PageData>().time;
                    _comp5.delay = g.GetComponent<PageData>().delay;
                    g.SetActive(false);
					break;
				case PageData.E_PAGE_EFFECT.E_SCALE:
                    TweenScale _comp6 = g.AddComponent<TweenScale>();
                    if (g.GetComponent<PageData>().useCurve == true)
                    {
                        _comp6.animationCurve = animationCurve;
                    }
                    // Grows from zero scale up to the authored scale.
                    _comp6.from = new Vector3(0.0f, 0.0f, 0.0f);
                    _comp6.to = g.transform.localScale;
                    _comp6.eventReceiver = gameObject;
                    _comp6.callWhenFinished = "OnPageFinish";
                    _comp6.duration = g.GetComponent<PageData>().time;
                    _comp6.delay = g.GetComponent<PageData>().delay;
                    g.SetActive(false);
					break;
				// The Y-position tween has equal from and to, so it acts only as a timer of
				// playtime seconds whose end calls OnNextWork. The other four tweens run at the
				// same time without callbacks, and this page is not hidden.
				case PageData.E_PAGE_EFFECT.E_INTRO:

                    // Positon-y
                    TweenPositionY _comp7 = g.AddComponent<TweenPositionY>();
                    if (g.GetComponent<PageData>().useCurve == true)
                    {
                        _comp7.animationCurve = animationCurve;
                    }
                    _comp7.from = g.transform.localPosition;
                    _comp7.to = g.transform.localPosition;
                    _comp7.eventReceiver = gameObject;
                    _comp7.callWhenFinished = "OnNextWork";
                    _comp7.duration = g.GetComponent<PageData>().playtime;
                    _comp7.delay = 0;

                    // alpha fade in
                    TweenAlpha _comp8 = g.AddComponent<TweenAlpha>();
                    if (g.GetComponent<PageData>().useCurve == true)
                    {
                        _comp8.animationCurve = animationCurve;
                    }
                    _comp8.from = 0.0f;
                    _comp8.to = 1.0f;
                    _comp8.duration = g.GetComponent<PageData>().fadein_duration;
                    _comp8.delay = 0;

                    // scale
                    TweenScale _comp9 = g.AddComponent<TweenScale>();
                    if (g.GetComponent<PageData>().useCurve == true)
                    {
                        _comp9.animationCurve = animationCurve;
                    }
                    Vector3 _scaleFrom = g.transform.localScale;
                    // With localScale (1,1,1), scale_from 0.8 and scale_to 1.2, the page scales
                    // from 0.8 to 1.2 over scale_duration.
                    _scaleFrom *= g.GetComponent<PageData>().scale_from;
                    Vector3 _scaleTo = g.transform.localScale;
                    _scaleTo *= g.GetComponent<PageData>().scale_to;
                    _comp9.from = _scaleFrom;
                    _comp9.to = _scaleTo;
                    _comp9.duration = g.GetComponent<PageData>().scale_duration;
                    _comp9.delay = 0;

                    // position
                    TweenPosition _comp10 = g.AddComponent<TweenPosition>();
                    if (g.GetComponent<PageData>().useCurve == true)
                    {
                        _comp10.animationCurve = animationCurve;
                    }
                    Vector3 _positionFrom = g.transform.localPosition;
                    // Offsets are added to the authored position: at (0,0), an x_from of -50 and
                    // an x_to of 50 pan from -50 to 50.
                    _positionFrom.x += g.GetComponent<PageData>().position_pos_x_from;
                    _positionFrom.y += g.GetComponent<PageData>().position_pos_y_from;
                    _comp10.from = _positionFrom;
                    Vector3 _positionTo = g.transform.localPosition;
                    _positionTo.x += g.GetComponent<PageData>().position_pos_x_to;
                    _positionTo.y += g.GetComponent<PageData>().position_pos_y_to;
                    _comp10.to = _positionTo;
                    _comp10.duration = g.GetComponent<PageData>().position_duration;
                    _comp10.delay = 0;

                    // rotation
                    TweenRotation _comp11 = g.AddComponent<TweenRotation>();
                    if (g.GetComponent<PageData>().useCurve == true)
                    {
                        _comp11.animationCurve = animationCurve;
                    }
                    Vector3 _rotationTo = g.transform.localEulerAngles;
                    // Turns about z by rotation_rot degrees from the current angles.
                    _rotationTo.z += g.GetComponent<PageData>().rotation_rot;
                    _comp11.from = g.transform.localEulerAngles;
                    _comp11.to = _rotationTo;
                    _comp11.duration = g.GetComponent<PageData>().rotation_duration;
                    _comp11.delay = 0;

                    // With several intro pages, the last one in the array is kept here until
                    // OnPageFinish replaces it.
                    _CurrentPage = g;
					break;
				}
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
		// Starts the chain with _currentPage at -1, so the first eligible page is shown.
		OnPageFinish();
	}
	
	/// <summary>
	/// Runs when the intro timer ends. It adds a 1 to 0 fade over fadeout_duration, and the end of
	/// that fade calls OnPageFinish to move on.
	/// </summary>
	void OnNextWork()
	{
		if(_CurrentPage != null)
		{
			TweenAlpha _comp = _CurrentPage.AddComponent<TweenAlpha>();
			if(_CurrentPage.GetComponent<PageData>().useCurve == true)
			{
				_comp.animationCurve = animationCurve;
			}
			_comp.from = 1;
			_comp.to = 0;
			_comp.eventReceiver = gameObject;
			_comp.callWhenFinished = "OnPageFinish";
			_comp.duration = _CurrentPage.GetComponent<PageData>().fadeout_duration;
			_comp.delay = 0;
		}
    }

	void OnPageFinish()
	{
		if(_isFinished)
			return;

		if(_currentPage < arrPage.Length)
		{
			// The search starts after the current page. With three pages where page 1 lacks
			// PageData, page 2 follows page 0.
			for(int ii = _currentPage + 1; ii < arrPage.Length; ii++)
			{
                if (arrPage[ii].GetComponent<PageData>() != null && arrPage[ii].GetComponent<UITweener>() != null)
                {
					_currentPage = ii;
					_CurrentPage = arrPage[ii];
					
					arrPage[ii].SetActive(true);
					// Only the first UITweener found on the page is rewound, and that tween's
					// callback drives the next step.
					arrPage[ii].GetComponent<UITweener>().Reset();
					return;
                }
			}

			// No eligible page is left after the current one.
			OnFinish();
		}
        else
        {
            OnFinish();
        }
	}

	void OnFinish()
	{
		_isFinished = true;
		// The wait lets the last page be seen, and OnClickSkip can cancel it.
		StartCoroutine(NextPage());
	}

    IEnumerator NextPage()
    {
		yield return new WaitForSeconds(1);
		// Sent to the parent, so the page set must have one.
		transform.parent.SendMessage("OnNextPage");
	}

    #region 스킵 버튼 눌렀을시 함수 처리
    /// <summary>
    /// A first press samples each animated page's first tweener at its end and disables it, so no
    /// callbacks follow, then finishes. A second press skips the remaining wait.
    /// </summary>
    void OnClickSkip()
    {
        if (!_isFinished)
        {
            for (int ii = 0; ii < arrPage.Length; ii++)
            {
                if (arrPage[ii].GetComponent<PageData>() != null && arrPage[ii].GetComponent<UITweener>() != null)
                {
                    arrPage[ii].SetActive(true);
                    arrPage[ii].GetComponent<UITweener>().Sample(1.0f, false);
                    arrPage[ii].GetComponent<UITweener>().enabled = false;
                }
            }
            OnFinish();

        }
        else
        {
            // Cancels the pending NextPage so the parent does not also receive OnNextPage.
            StopAllCoroutines();

            transform.parent.SendMessage("OnClickNextPage");
        }
    }
    #endregion
}
