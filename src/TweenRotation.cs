/*
 * Turns an object's local rotation between two euler-angle poses: UITweener supplies the eased
 * factor and OnUpdate slerps between the poses' quaternions, so 'from' and 'to' only matter as
 * orientations.
 */
using UnityEngine;

/// <summary>
/// Tween the object's local rotation, given as euler angles.
/// </summary>

[AddComponentMenu("NGUI/Tween/Rotation")]
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public Quaternion rotation { get { return cachedTransform.localRotation; } set { cachedTransform.localRotation = value; } }

	protected override void OnUpdate (float factor, bool isFinished)
	{
		cachedTransform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}

	/// <summary>
	/// Start the tweening operation from the current rotation.
	/// </summary>
	static public TweenRotation Begin (GameObject go, float duration, Vector3 rot)
	{
		TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
		// The start is read from the rotation now, so a new Begin carries on from wherever a
		// running tween left the object.
		comp.from = comp.rotation.eulerAngles;
		comp.to = rot;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	static public TweenRotation Begin (GameObject go, float duration, Quaternion rot)
	{
		return Begin(go, duration, rot.eulerAngles);
	}
}
