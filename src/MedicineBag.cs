/*
 * Snaps in only pressed InMedicineBagPosition items that it does not already contain and that are
 * not its own parent. Each item tweens to the bag over 0.4 seconds, takes its rotation offset and
 * is parented to the bag, and the snap sound plays when the move tween ends.
 */
using UnityEngine;

public class MedicineBag : SnapperHolder {
	
	protected override void OnTriggerEnter2D(Collider2D c)
	{
		InMedicineBagPosition imp = c.GetComponent <InMedicineBagPosition> ();
		if (imp == null)
			return;

		if (!imp.m_Pressed)
			return;

		if (HasChild (imp.transform))
			return;

		if (transform.parent == c.transform)
			return;

		AddSnappEvent (imp);
	}
	
	protected override void MoveToHolder(GameObject g, Vector3 offset = default(Vector3),bool fast = false)
	{
		Vector3 offsetPos = transform.position - g.GetComponent<ObjectBottom> ().m_Center + offset;
		TweenPosition.Begin (
			g, 
			0.4f, 
			offsetPos, 
			g.transform.position, 
			new UITweener.OnFinished(PlaySnapSound), 
			UITweener.Method.EaseInOut
		);

		TweenRotation.Begin (g,0.4f, g.GetComponent<InMedicineBagPosition>().m_RotateOffset);

		g.transform.SetParent(transform);
	}
}
