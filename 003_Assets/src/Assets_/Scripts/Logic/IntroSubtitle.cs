/*
 * Fades the subtitle in, then out, then destroys it. Each step is chained through the finish
 * callback of TweenAlpha.
 */
using UnityEngine;

public class IntroSubtitle : MonoBehaviour 
{
    public float fadeout_delay = 0.0f;
    public float fadein_delay = 0.5f;
	public AnimationCurve animationCurve;

	// Use this for initialization
	void Start () 
    {
        // A new tween is added for each step. With the default values it waits 0.5s, fades in over
        // 1s and fades out over 1s, so the subtitle is destroyed about 2.5s after Start.
        TweenAlpha _comp = gameObject.AddComponent<TweenAlpha>();
        _comp.animationCurve = animationCurve;
        _comp.from = 0.0f;
        _comp.to = 1.0f;
        _comp.duration = 1.0f;
        _comp.delay = fadein_delay;
        _comp.eventReceiver = gameObject;
        _comp.callWhenFinished = "OnFadeOut";
	}

    void OnFadeOut()
    {
        TweenAlpha _comp = gameObject.AddComponent<TweenAlpha>();
        _comp.animationCurve = animationCurve;
        _comp.from = 1.0f;
        _comp.to = 0.0f;
        _comp.duration = 1.0f;
        _comp.delay = fadeout_delay;
        _comp.eventReceiver = gameObject;
        _comp.callWhenFinished = "OnDeleteSubtitle";
    }

    void OnDeleteSubtitle()
    {
        Destroy(gameObject);
    }
}
