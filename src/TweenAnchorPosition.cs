using UnityEngine;

/// <summary>
/// Tween the object's anchored position.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Anchor Position")]
public class TweenAnchorPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	RectTransform mTrans;

	/// <summary>
	/// Cache the transform.
	/// </summary>

	public RectTransform cachedTransform { get { if (mTrans == null) mTrans = transform.GetComponent<RectTransform>(); return mTrans; } }

	/// <summary>
	/// Current anchored position.
	/// </summary>

	public Vector3 position { get { return cachedTransform.anchoredPosition3D; } set { cachedTransform.anchoredPosition3D = value; } }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished)
	{
		// Linear blend: factor 0 gives from and 1 gives to. From (0,0,0) to (100,0,0) at factor
		// 0.25 gives (25,0,0).
		cachedTransform.anchoredPosition3D = from * (1f - factor) + to * factor;
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenAnchorPosition Begin(GameObject go, float duration, Vector3 start, Vector3 end, float delay)
	{
        // Unlike the other Begin helpers, this one does not jump to the end when duration is zero
        // or negative.
        TweenAnchorPosition comp = UITweener.Begin<TweenAnchorPosition>(go, duration);
        comp.from = start;
        comp.to = end;
        comp.delay = delay;
        return comp;
	}
}
