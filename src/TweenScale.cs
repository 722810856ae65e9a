/*
 * Grows or shrinks an object's local scale between two vectors, blending them linearly by the
 * factor UITweener hands to OnUpdate. Every Begin overload resets the tween through the first one,
 * which starts from the current scale, and then sets its own start, callback, delay, easing or
 * curve.
 */
using UnityEngine;

/// <summary>
/// Tween the object's local scale.
/// </summary>

[AddComponentMenu("NGUI/Tween/Scale")]
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public Vector3 scale { get { return cachedTransform.localScale; } set { cachedTransform.localScale = value; } }

	/// <summary>
	/// At factor 0.25 from (1,1,1) to (3,3,3), the scale is 0.75 + 0.75 = 1.5 on each axis.
	/// </summary>
	protected override void OnUpdate (float factor, bool isFinished) { cachedTransform.localScale = from * (1f - factor) + to * factor; }

	/// <summary>
	/// Start the tweening operation from the current scale.
	/// </summary>
	static public TweenScale Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	static public TweenScale Begin (GameObject go, float duration, Vector3 scale, UITweener.OnFinished del)
	{
		TweenScale comp = Begin(go, duration, scale);
		comp.onFinished = del;
		return comp;
	}

	static public TweenScale Begin (GameObject go, float duration, Vector3 from, Vector3 to, UITweener.OnFinished del)
	{
		TweenScale comp = Begin(go, duration, to);
		comp.from = from;
		comp.onFinished = del;
		// Sampling at 0 puts the object at the given start at once, so its old scale does not show
		// until the first Update.
		comp.Sample(0f, false);
		return comp;
	}

	static public TweenScale Begin (GameObject go, float duration, Vector3 from, Vector3 to, float delay, UITweener.Method method)
	{
		TweenScale comp = Begin(go, duration, to);
		comp.from = from;
		comp.delay = delay;
		comp.method = method;
		return comp;
	}

	/// <summary>
	/// Like TweenPosition.Begin, the target comes before the start here; the curve shapes the growth.
	/// </summary>
	static public TweenScale Begin (GameObject go, float duration, Vector3 scale, Vector3 from, AnimationCurve curve)
	{
		TweenScale comp = Begin(go, duration, scale);
		comp.from = from;
		comp.animationCurve = curve;
		comp.Sample(0f, false);
		return comp;
	}
}
