using UnityEngine;

/// <summary>
/// Base class for all tweening operations: after 'delay', the factor runs from 0 to 1 over
/// 'duration' (1 to 0 when played backwards), eased by 'method' and 'animationCurve', and is handed
/// to OnUpdate. At the end the tween calls onFinished, tells eventReceiver and disables itself.
/// </summary>

public abstract class UITweener : MonoBehaviour
{
	public delegate void OnFinished ();

	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
	}

	/// <summary>
	/// Tweening method used.
	/// </summary>

	public Method method = Method.Linear;

	/// <summary>
	/// Applied to the eased factor; the default is a straight line, which leaves it unchanged.
	/// </summary>

	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));

	/// <summary>
	/// Whether the tween runs on real time rather than Time.timeScale'd time.
	/// </summary>

	public bool ignoreTimeScale = true;

	/// <summary>
	/// Seconds waited before the tween starts moving.
	/// </summary>

	public float delay = 0f;

	/// <summary>
	/// Seconds the tween takes.
	/// </summary>

	public float duration = 1f;

	/// <summary>
	/// Called when the tween ends.
	/// </summary>

	public OnFinished onFinished;

	/// <summary>
	/// Called once a run, when the tweened value first reaches its top (the first impact of a bounce).
	/// </summary>

	public OnFinished onMaxValue;

	/// <summary>
	/// Object that is sent the 'callWhenFinished' message when the tween ends.
	/// </summary>

	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted = false;
	float mStartTime = 0f;
	float mFactor = 0f;
	bool mForward = true;
	bool mMaxReached = false;
	float mLastValue = 0f;

	/// <summary>
	/// Current tween factor, 0-1 range.
	/// </summary>

	public float tweenFactor { get { return mFactor; } }

	void Update ()
	{
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		float step = duration > 0f ? delta / duration : 1000f;
		mFactor += mForward ? step : -step;

		if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (onFinished != null) onFinished();
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else Sample(mFactor, false);
	}

	/// <summary>
	/// Eases the factor and hands it to OnUpdate.
	/// </summary>

	public void Sample (float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);

		if (method == Method.EaseIn) val = val * val;
		else if (method == Method.EaseOut) val = 1f - (1f - val) * (1f - val);
		else if (method == Method.EaseInOut) val = val * val * (3f - 2f * val);
		else if (method == Method.BounceIn) val = Bounce(val);

		if (animationCurve != null) val = animationCurve.Evaluate(val);

		OnUpdate(val, isFinished);

		// The top is reached when the value gets to 1 or starts coming back down from it.
		if (mForward && !mMaxReached && (val >= 1f || val < mLastValue))
		{
			mMaxReached = true;
			if (onMaxValue != null) onMaxValue();
		}
		mLastValue = val;
	}

	/// <summary>
	/// A fall that hits 1 at about a third of the way, then bounces three times, lower each time.
	/// </summary>

	static float Bounce (float t)
	{
		const float k = 7.5625f, d = 2.75f;
		if (t < 1f / d) return k * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
		t -= 2.625f / d;
		return k * t * t + 0.984375f;
	}

	/// <summary>
	/// Plays the tween forward from where it is.
	/// </summary>

	public void Play () { Play(true); }

	/// <summary>
	/// Plays the tween forward or backward from where it is.
	/// </summary>

	public void Play (bool forward)
	{
		mForward = forward;
		if (forward && mFactor <= 0f) { mMaxReached = false; mLastValue = 0f; }
		enabled = true;
	}

	/// <summary>
	/// Puts the tween back to its start (the delay waits again) and samples it there.
	/// </summary>

	public void Reset ()
	{
		mStarted = false;
		mMaxReached = false;
		mFactor = mForward ? 0f : 1f;
		mLastValue = mFactor;
		Sample(mFactor, false);
	}

	/// <summary>
	/// Actual tweening logic goes here.
	/// </summary>

	protected abstract void OnUpdate (float factor, bool isFinished);

	/// <summary>
	/// Starts the tweening operation on the object, adding the component if it is missing: a fresh
	/// forward run with no delay, linear, and no callbacks.
	/// </summary>

	static public T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mForward = true;
		comp.mMaxReached = false;
		comp.mLastValue = 0f;
		comp.duration = duration;
		comp.delay = 0f;
		comp.method = Method.Linear;
		comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
		comp.onFinished = null;
		comp.onMaxValue = null;
		comp.eventReceiver = null;
		comp.enabled = true;
		return comp;
	}
}
