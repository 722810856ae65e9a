/*
 * A snappable item that records its starting local rotation and restores it on release, undoing
 * any rotation applied while snapped.
 */
using UnityEngine;

public class InMedKitPosition : Snapper {
	
	private Vector3 m_InitRotation;
	public Vector3 m_RotateOffset;

	protected override void Start() {
		base.Start ();

		m_InitRotation = transform.localEulerAngles;
	}

	public override void OnReleased(SnapperHolder sh)
	{
		base.OnReleased (sh);

		transform.localEulerAngles = m_InitRotation;
	}
}
