/*
 * Moves a transform in world space from from to to as the tween factor advances. The Begin
 * overloads take the target before the start, and they differ in callback, easing method and
 * delay.
 */
using UnityEngine;

/// <summary>
/// Tween the object's position.
/// </summary>

[AddComponentMenu("NGUI/Tween/Position")]
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	Transform mTrans;

	/// <summary>
	/// Cache the transform.
	/// </summary>

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Current position.
	/// </summary>

	public Vector3 position { get { return cachedTransform.position; } set { cachedTransform.position = value; } }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { cachedTransform.position = from * (1f - factor) + to * factor; }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	static public TweenPosition Begin (GameObject go, float duration, Vector3 pos, Vector3 from)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		// The fourth argument is the start and the third is the target.
		comp.from = from;
		comp.to = pos;

		// A zero or negative duration places the object at pos immediately and disables the
		// component.
		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	static public TweenPosition Begin (GameObject go, float duration, Vector3 pos, Vector3 from,UITweener.OnFinished del, UITweener.Method method = UITweener.Method.Linear)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = from;
		comp.to = pos;
		comp.onFinished = del;
		comp.method = method;

		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	/// <summary>
	/// Here delay comes before duration, and because both are floats, swapping them still compiles.
	/// </summary>
	static public TweenPosition Begin (GameObject go, float delay,float duration, Vector3 pos, Vector3 from,UITweener.OnFinished del, UITweener.Method method)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.delay = delay;
		comp.from = from;
		comp.to = pos;
		comp.onFinished = del;
		comp.method = method;
		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
