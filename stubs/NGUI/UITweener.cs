// Stands in for the NGUI UI library's timing and tweens: IgnoreTimeScale (time that runs on while the game
// is paused), the UITweener base and TweenAlpha, TweenPosition, TweenScale, and the project's own
// TweenUniformScale. A tween started with Begin moves its value from where it is to the target over the
// given duration, on the engine's frames in real (unscaled) time, and then stops.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mLastTime;

	void OnEnable()
	{
		mLastTime = Time.realtimeSinceStartup;
	}

	/// <summary>The real time since the last call, or since the script was enabled.</summary>
	protected float UpdateRealTimeDelta()
	{
		float time = Time.realtimeSinceStartup;
		float delta = Mathf.Max(0f, time - mLastTime);
		mLastTime = time;
		return delta;
	}
}

public abstract class UITweener : IgnoreTimeScale
{
	public enum Method
	{
		Linear,
		EaseInOut
	}

	public Method method = Method.Linear;
	public float duration = 1f;

	/// <summary>How far the tween has run, from 0 to 1.</summary>
	[SerializeField] float mFactor;

	void Update()
	{
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + UpdateRealTimeDelta() / duration) : 1f;
		float t = method == Method.EaseInOut ? (1f - Mathf.Cos(mFactor * Mathf.PI)) * 0.5f : mFactor;
		OnUpdate(t);
		if (mFactor >= 1f)
			enabled = false;
	}

	/// <summary>Sets the value for t from 0 (start) to 1 (target).</summary>
	protected abstract void OnUpdate(float t);

	/// <summary>The object's tween of this kind (added when missing), restarted over the duration.</summary>
	protected static T Restart<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
			tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.mFactor = 0f;
		tween.enabled = true;
		return tween;
	}
}

/// <summary>Fades the alpha of the widget on its object.</summary>
public class TweenAlpha : UITweener
{
	[SerializeField] float mFrom;
	[SerializeField] float mTo;

	protected override void OnUpdate(float t)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.alpha = Mathf.Lerp(mFrom, mTo, t);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Restart<TweenAlpha>(go, duration);
		UIWidget widget = go.GetComponent<UIWidget>();
		tween.mFrom = widget != null ? widget.alpha : alpha;
		tween.mTo = alpha;
		return tween;
	}
}

/// <summary>Moves its object's local position.</summary>
public class TweenPosition : UITweener
{
	[SerializeField] Vector3 mFrom;
	[SerializeField] Vector3 mTo;

	protected override void OnUpdate(float t)
	{
		transform.localPosition = Vector3.Lerp(mFrom, mTo, t);
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Restart<TweenPosition>(go, duration);
		tween.mFrom = go.transform.localPosition;
		tween.mTo = pos;
		return tween;
	}
}

/// <summary>Scales its object.</summary>
public class TweenScale : UITweener
{
	[SerializeField] Vector3 mFrom;
	[SerializeField] Vector3 mTo;

	protected override void OnUpdate(float t)
	{
		transform.localScale = Vector3.Lerp(mFrom, mTo, t);
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Restart<TweenScale>(go, duration);
		tween.mFrom = go.transform.localScale;
		tween.mTo = scale;
		return tween;
	}
}

/// <summary>Scales its object by the same amount on every axis, starting from its x scale.</summary>
public class TweenUniformScale : UITweener
{
	[SerializeField] float mFrom;
	[SerializeField] float mTo;

	protected override void OnUpdate(float t)
	{
		float s = Mathf.Lerp(mFrom, mTo, t);
		transform.localScale = new Vector3(s, s, s);
	}

	public static TweenUniformScale Begin(GameObject go, float duration, float scale)
	{
		TweenUniformScale tween = Restart<TweenUniformScale>(go, duration);
		tween.mFrom = go.transform.localScale.x;
		tween.mTo = scale;
		return tween;
	}
}
