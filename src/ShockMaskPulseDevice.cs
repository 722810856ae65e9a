/*
 * Draggable device that is kept within m_Radius of two centers and can change floor only when
 * neither mount is attached.
 */
using UnityEngine;

public class ShockMaskPulseDevice : GravityObject {

	public MountRefactor m_BreathMask;
	public MountRefactor m_HeartBeatClip;
	public Transform m_CenterObj2;

	protected override Vector3 GetRadiusLimitPosition(Vector3 v)
	{
		if (m_LimitRadius)
		{
			Vector3 center = m_CenterObj.transform.position;
			center.z = v.z;
			Vector3 dir = v - center;
			// The second clamp runs last, so the result is always inside the second circle but may
			// leave the first.
			v = center + Vector3.ClampMagnitude(dir, m_Radius);

			center = m_CenterObj2.transform.position;
			center.z = v.z;
			dir = v - center;
			v = center + Vector3.ClampMagnitude(dir, m_Radius);
		}
		return v;
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		m_CanChangeFloor = !(m_BreathMask.m_IsMounted || m_HeartBeatClip.m_IsMounted);
	}
}
