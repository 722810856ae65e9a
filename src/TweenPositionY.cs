/*
 * Tweens an object's world y while tying its depth to m_Zorder. Each update sends the interpolated
 * position through GetOrderedPosition and then replaces its z with FinalZ. Begin fixes FinalZ
 * once, from the end position. TweenPositionY_NoOrder tweens localPosition.y alone, with no
 * ordering.
 */
using UnityEngine;

/// <summary>
/// Tween the object's position.
/// </summary>

[AddComponentMenu("NGUI/Tween/PositionY")]
public class TweenPositionY : UITweener
{
	public float from;
	public float to;
    /// <summary>
    /// Passed to GetOrderedPosition as its floor argument.
    /// </summary>
    public int floor=0;
	Transform mTrans;

    /// <summary>
    /// Begin adds this to the ordered z of the end point when it computes FinalZ.
    /// </summary>
    public float groundZ;
    /// <summary>
    /// Applied on every update, so z stays constant through the tween whatever GetOrderedPosition
    /// returns.
    /// </summary>
    public float FinalZ;

	/// <summary>
	/// Cache the transform.
	/// </summary>

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Current position.
	/// </summary>

	public float positiony { get { return cachedTransform.position.y; } set { cachedTransform.position = new Vector3(cachedTransform.position.x, value,cachedTransform.position.z); } }

	/// <summary>
	/// Tween the value.
	/// </summary>
	protected override void OnUpdate (float factor, bool isFinished)
	{
		Vector3 temp = new Vector3(cachedTransform.position.x, from * (1f - factor) + to * factor, cachedTransform.position.z);
        // The z of this ordered result is dropped in favour of FinalZ.
        Vector3 orderedPos = App._Instance.m_Zorder.GetOrderedPosition(temp, ZLayer.Idle,floor);
        orderedPos.z = FinalZ;
        cachedTransform.position = orderedPos;
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	static public TweenPositionY Begin (GameObject go, float duration, float from, float to,float groundZ, bool destroyafter, UITweener.Method method, UITweener.OnFinished finished, int floor=0)
	{
		TweenPositionY comp = UITweener.Begin<TweenPositionY>(go, duration);
        // With ignoreTimeScale off, the tween runs on scaled game time.
        comp.ignoreTimeScale = false;
		comp.from = from;
		comp.to = to;
		comp.method = method;
        comp.floor = floor;
        comp.groundZ = groundZ;
        // Needs an OrderedObject on go, or this throws. It orders the point (x, to, 0) and adds
        // groundZ; an ordered z of 5 with groundZ -0.5, for example, gives FinalZ 4.5.
        comp.FinalZ = (go.GetComponent<OrderedObject>().GetOrderedPosition(new Vector3(go.transform.position.x, to, 0), ZLayer.Idle, floor) + new Vector3(0, 0, groundZ)).z;
		// With destroyafter the component removes itself after the caller's callback, so that Begin
		// leaves no TweenPositionY behind.
		comp.onFinished = () => { if(finished != null) finished(); if(destroyafter) Destroy(go.GetComponent<TweenPositionY>());};

		// A zero or negative duration snaps to the end value and disables the component.
		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>
    static public TweenPositionY Begin(GameObject go, float duration, float from, float to, float groundZ, bool destroyafter, UITweener.Method method, UITweener.OnFinished finished, UITweener.OnFinished maxValue = null, int floor = 0)
	{
        TweenPositionY comp = UITweener.Begin<TweenPositionY>(go, duration);
        comp.ignoreTimeScale = false;
        comp.from = from;
        comp.to = to;
        comp.method = method;
        comp.floor = floor;
        comp.groundZ = groundZ;
        comp.FinalZ = (go.GetComponent<OrderedObject>().GetOrderedPosition(new Vector3(go.transform.position.x, to, 0), ZLayer.Idle, floor) + new Vector3(0, 0, groundZ)).z;
        comp.onFinished = () => { if (finished != null) finished(); if (destroyafter) Destroy(go.GetComponent<TweenPositionY>()); };
        // Also stores an optional second callback in onMaxValue; otherwise it matches the first
        // overload.
        comp.onMaxValue = maxValue;

		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

/// <summary>
/// Uses the same component menu entry as TweenPositionY; it has no Begin and is set up through its
/// fields.
/// </summary>
[AddComponentMenu("NGUI/Tween/PositionY")]
public class TweenPositionY_NoOrder : UITweener
{
	public float from;
	public float to;
	Transform mTrans;
	/// <summary>
	/// Cache the transform.
	/// </summary>
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	
	/// <summary>
	/// Current position.
	/// </summary>
	public float positiony { get { return cachedTransform.localPosition.y; } set { cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, value,cachedTransform.localPosition.z); } }
	/// <summary>
	/// Tween the value.
	/// </summary>
	protected override void OnUpdate (float factor, bool isFinished)
	{
		// Writes only localPosition.y, leaving x and z as they are; going from 0 to 10 at factor
		// 0.3 gives 3.
		positiony = from * (1f - factor) + to * factor;
	}
}
