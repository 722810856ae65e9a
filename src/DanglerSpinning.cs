/*
 * Spins the dangler while it is dragged, with speed taken from horizontal mouse motion, then after
 * release eases it toward a slow idle spin in the same direction.
 */
using UnityEngine;
using System.Collections;

public class DanglerSpinning : InteractableObject {

	public float m_MaxSpeed = 12;
	private float m_CurrentSpeed;
	private float m_TargetSpeed;
	public Animator m_Animator;

	public override void ActionStay(Vector3 mousePosition)
	{
		// Cancels a slow-down still running from the last release, so it cannot overwrite the
		// speed set by the drag.
		StopAllCoroutines();
		base.ActionStay(mousePosition);
		// Example: a Mouse X of 3 gives -18, which the next line clamps to -12 with the default
		// m_MaxSpeed.
		m_CurrentSpeed = Input.GetAxis("Mouse X") * -6;
		m_CurrentSpeed = Mathf.Clamp(m_CurrentSpeed, m_MaxSpeed * -1, m_MaxSpeed);
		m_Animator.SetFloat("Speed", m_CurrentSpeed);
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
		// A positive speed settles at 1, and zero or a negative speed settles at -1.
		m_TargetSpeed = m_CurrentSpeed > 0 ? 1 : - 1;
		StartCoroutine(SlowDown());
	}

	IEnumerator SlowDown()
	{
		while (m_CurrentSpeed != m_TargetSpeed)
		{
			m_CurrentSpeed = Mathf.MoveTowards(m_CurrentSpeed, m_TargetSpeed, Time.deltaTime * 4);
			m_Animator.SetFloat("Speed", m_CurrentSpeed);
			yield return null;
		}
	}
}
