/*
 * Moves a transform's localPosition along a straight line from from to to as UITweener's factor
 * advances. Each Begin overload gets the component through UITweener.Begin and fills in the
 * endpoints, easing method, callback or delay. Each one also snaps to the end when the duration is
 * zero or less.
 */
using UnityEngine;

/// <summary>
/// Tween the object's local position.
/// </summary>

[AddComponentMenu("NGUI/Tween/Local Position")]

public class TweenLocalPosition : UITweener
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
	
	public Vector3 position { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }
	
	/// <summary>
	/// Tween the value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished) { cachedTransform.localPosition = from * (1f - factor) + to * factor; }
	
	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	
	static public TweenLocalPosition Begin (GameObject go, float duration, Vector3 pos)
	{
		TweenLocalPosition comp = UITweener.Begin<TweenLocalPosition>(go, duration);
		// Starts from where the object sits now; going from (0,0,0) to (2,4,0) at factor 0.25
		// gives (0.5,1,0).
		comp.from = comp.position;
		comp.to = pos;
		
		// A zero or negative duration places the object at pos at once instead of tweening, then
		// disables the component.
		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
	static public TweenLocalPosition Begin (GameObject go, float duration, Vector3 pos, UITweener.Method method)
	{
		TweenLocalPosition comp = UITweener.Begin<TweenLocalPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		comp.method = method;

		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
	static public TweenLocalPosition Begin (GameObject go, float duration, Vector3 pos,UITweener.OnFinished del, UITweener.Method method)
	{
		TweenLocalPosition comp = UITweener.Begin<TweenLocalPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		comp.method = method;
		// Assigning replaces whatever onFinished already held rather than adding to it.
		comp.onFinished = del;
		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	/// <summary>
	/// Takes an explicit start, so the motion begins at from and not at the current position.
	/// </summary>
	static public TweenLocalPosition Begin (GameObject go, float duration, Vector3 from,Vector3 pos,UITweener.OnFinished del, UITweener.Method method)
	{
		TweenLocalPosition comp = UITweener.Begin<TweenLocalPosition>(go, duration);
		comp.from = from;
		comp.to = pos;
		comp.method = method;
		comp.onFinished = del;
		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	/// <summary>
	/// Here delay comes before the endpoints, unlike the other overloads, and the callback and
	/// method default to none and Linear.
	/// </summary>
	static public TweenLocalPosition Begin (GameObject go, float duration,float delay, Vector3 from,Vector3 pos,UITweener.OnFinished del = null, UITweener.Method method = UITweener.Method.Linear)
	{
		TweenLocalPosition comp = UITweener.Begin<TweenLocalPosition>(go, duration);
		comp.from = from;
		comp.to = pos;
		comp.method = method;
		comp.onFinished = del;
		comp.delay = delay;
		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
