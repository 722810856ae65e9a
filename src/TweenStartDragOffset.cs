using UnityEngine;

/// <summary>
/// Tween the offset between the finger and a dragged MovingObject, so a picked object eases into
/// its pick position instead of jumping.
/// </summary>

[AddComponentMenu("NGUI/Tween/Start Drag Offset")]
public class TweenStartDragOffset : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		GetComponent<MovingObject>().m_StartDragOffset = from * (1f - factor) + to * factor;
	}

	static public TweenStartDragOffset Begin (GameObject go, float duration, Vector3 from, Vector3 to)
	{
		TweenStartDragOffset comp = UITweener.Begin<TweenStartDragOffset>(go, duration);
		comp.from = from;
		comp.to = to;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
