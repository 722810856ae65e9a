/*
 * Tilts an object and reshapes its bottom contact to suit the ground beneath it. CalculateRotation
 * casts a ray down from the bottom center and takes its targets from the m_Rotations entry whose
 * layer mask holds the hit layer. Update then eases the rotation, bottom center and bottom width
 * toward those targets each frame. Targets are recomputed on Start and whenever the inherited
 * ActionStay and ActionUp handlers run.
 */
using UnityEngine;
using System.Collections.Generic;

public class AngleDependingOnGround : GravityObject {

	private MountRefactor m_Mount;
	public Vector3 m_TargetAngle;
	private Vector3 m_TargetCenter;
	private float m_TargetWidth;

	public List<GroundTypeAndRotation> m_Rotations = new List<GroundTypeAndRotation>();
    
	protected override void Start()
    {
		base.Start();
		EnableOrder(true);
		CalculateRotation();

		m_Mount = GetComponent<MountRefactor>();
    }

	void Update() {
		
		// Easing pauses while mounted or held by an AnimationSnapper, which leaves the pose to
		// those components.
		if (m_Mount != null && m_Mount.m_IsMounted)
			return;
		
		if (GetComponent<AnimationSnapper>() != null && GetComponent<AnimationSnapper>().m_HoldingObject)
			return;

		// Rates are per second: 300 degrees for rotation, and 2 units for bottom center and width.
		transform.localRotation = Quaternion.RotateTowards(Quaternion.Euler(transform.localEulerAngles), Quaternion.Euler(m_TargetAngle), 300F * Time.deltaTime);
		m_Bottom.m_Center = Vector3.MoveTowards(m_Bottom.m_Center, m_TargetCenter, 2F * Time.deltaTime);
		m_Bottom.m_Width = Mathf.MoveTowards(m_Bottom.m_Width, m_TargetWidth, 2F * Time.deltaTime);
	}

	public override void ActionStay(Vector3 mousePosition) {
		base.ActionStay(mousePosition);
		CalculateRotation();
	}

	public override void ActionUp(Vector3 mousePosition) {
		base.ActionUp(mousePosition);
		CalculateRotation();
	}

	private void CalculateRotation() {

		// If nothing is hit within 100 units, hit.collider is null and the targets stay as they are.
		RaycastHit2D hit = Physics2D.Raycast(m_Bottom.GetCenterPoint(), -Vector2.up, 100F, m_Mask);

		for (int i = 0; i < m_Rotations.Count; i++) {

			// True only when the hit layer's bit is already set in the mask. The loop does not
			// break, so the last matching entry wins.
			if (hit.collider != null && m_Rotations[i].m_Mask == (m_Rotations[i].m_Mask | 1 << hit.collider.gameObject.layer)) {
				m_TargetAngle = m_Rotations[i].m_Angle;
				m_TargetCenter = m_Rotations[i].m_GroundCenter;
				m_TargetWidth = m_Rotations[i].m_GroundWidth;
			}
		}
	}
}

[System.Serializable]
public class GroundTypeAndRotation {
	public LayerMask m_Mask;
	public Vector3 m_Angle;
	public Vector3 m_GroundCenter;
	public float m_GroundWidth;
}
