using UnityEngine;

/// <summary>
/// Tween the object's position.
/// </summary>

[AddComponentMenu("NGUI/Tween/PositionX")]
public class TweenPositionX : UITweener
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

	public float positiony { get { return cachedTransform.position.y; } set { cachedTransform.position = new Vector3(cachedTransform.position.x, value,cachedTransform.position.z); } }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished)
	{
		// Only x is tweened. y and z are read fresh each update, so other movement on those axes
		// is kept.
		Vector3 temp = new Vector3(from * (1f - factor) + to * factor, cachedTransform.position.y, cachedTransform.position.z);
		cachedTransform.position = temp;
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	static public TweenPositionX Begin (GameObject go, float duration, float from, float to, bool destroyafter, UITweener.Method method, UITweener.OnFinished finished)
	{
		TweenPositionX comp = UITweener.Begin<TweenPositionX>(go, duration);

		comp.from = from;
		comp.to = to;
		comp.method = method;
		// Runs the caller's callback, if any, then, if destroyafter, destroys the first TweenPositionX
		// found on go.
		comp.onFinished = () => { if(finished != null) finished(); if(destroyafter) Destroy(go.GetComponent<TweenPositionX>());};

		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
