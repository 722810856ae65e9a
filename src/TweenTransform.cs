using UnityEngine;

/// <summary>
/// Tween the object from where one transform is to where another is (position, rotation, scale).
/// 'from' may be the object itself: its pose is taken when the tween starts.
/// </summary>

[AddComponentMenu("NGUI/Tween/Transform")]
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	Vector3 mPos;
	Quaternion mRot;
	Vector3 mScale;
	bool mCached = false;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		if (!mCached)
		{
			mCached = true;
			mPos = from.position;
			mRot = from.rotation;
			mScale = from.localScale;
		}
		transform.position = Vector3.Lerp(mPos, to.position, factor);
		transform.rotation = Quaternion.Slerp(mRot, to.rotation, factor);
		transform.localScale = Vector3.Lerp(mScale, to.localScale, factor);
	}

	static public TweenTransform Begin (GameObject go, float duration, Transform from, Transform to)
	{
		TweenTransform comp = UITweener.Begin<TweenTransform>(go, duration);
		comp.from = from;
		comp.to = to;
		comp.mCached = false;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
