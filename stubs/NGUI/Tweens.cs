// Stand-in for NGUI's tweens (UITweener, TweenAlpha/Position/Rotation/Scale, SpringPosition): a running tween reaches its end state on its next Update, then reports it is finished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public AnimationCurve animationCurve = new AnimationCurve();
	public float delay, duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public Transform cachedTransform => transform;

	/// <summary>
	/// This stub ignores delay, duration and animationCurve; NGUI waits out the delay, then samples
	/// the curve over the duration.
	/// </summary>
	void Update()
	{
		Sample(1f, true);
		enabled = false;
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	public void Sample(float factor, bool isFinished) => OnUpdate(factor, isFinished);
	protected abstract void OnUpdate(float factor, bool isFinished);
	public void Reset() => Sample(0f, false);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	float mAlpha = 1f;
	UIRect Rect => GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>();
	public float value
	{
		get { UIRect r = Rect; return r != null ? r.alpha : mAlpha; }
		set { UIRect r = Rect; if (r != null) r.alpha = value; mAlpha = value; }
	}
	protected override void OnUpdate(float factor, bool isFinished) => value = from + (to - from) * factor;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float factor, bool isFinished) => cachedTransform.localPosition = Vector3.Lerp(from, to, factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float factor, bool isFinished) => cachedTransform.localScale = Vector3.Lerp(from, to, factor);
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float factor, bool isFinished) =>
		cachedTransform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
}

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public GameObject eventReceiver;
	public string callWhenFinished;

	void Update()
	{
		transform.localPosition = target;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}
}
