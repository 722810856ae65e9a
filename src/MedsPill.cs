/*
 * Drops the pill onto the current floor with gravity: it copies its floor, enables gravity and its
 * collider, reparents to the floor object, applies m_Scale, is released as if dropped, and turns
 * its rotation to zero over 0.1 seconds.
 */
using UnityEngine;

public class MedsPill : InteractableObject {

	public ConditionType m_HealType = ConditionType.Flu;
	public Vector3 m_Scale;

	private void Explode()
	{
		GetComponent<InteractableObject> ().m_Floor = m_Floor;
		GetComponent<GravityObject> ().EnableGravity (true);
		GetComponent<BoxCollider2D> ().enabled = true;

		transform.SetParent (App._Instance.m_Camera.GetCurrentFloorObject().transform);
		transform.localScale = m_Scale;

		GetComponent<GravityObject> ().ActionUp (Input.mousePosition);

		TweenRotation.Begin (gameObject, 0.1f, new Vector3(0, 0, 0));
	}
}
