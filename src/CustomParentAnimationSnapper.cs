/*
 * Snaps an object to the holder: it tweens the object's bottom center to just in front of the
 * holder, sets its character animator state, and reparents it under m_SnapParent.
 */
using UnityEngine;

public class CustomParentAnimationSnapper : AnimationSnapper {

	public Transform m_SnapParent;

	protected override void MoveToHolder(GameObject g, Vector3 offset = default(Vector3), bool fast = false)
	{
		Vector3 pos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f) - g.GetComponent<ObjectBottom>().m_Center + offset;
		TweenPosition.Begin(g, 0.4f, pos, g.transform.position, PlaySnapSound, UITweener.Method.EaseInOut);
		g.GetComponent<Character>().SetAnimatorState(GetStateName(true), true);
		g.transform.SetParent(m_SnapParent);
	}
}
