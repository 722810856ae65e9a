/*
 * Clicking turns m_Target on or off and plays a light sound; m_Enabled starts false, so the first
 * click activates it.
 */
using UnityEngine;

public class ToggleLamp : InteractableObject {

	private bool m_Enabled;
	public GameObject m_Target;

	public override void ActionClick(Vector3 mousePosition)
	{
		base.ActionClick(mousePosition);
		m_Enabled = !m_Enabled;
		m_Target.SetActive(m_Enabled);
		if (m_Enabled)
		{
			App._Instance.m_Sounds.PlayOneShot(CustomSoundType.LightOn);
		}
		else
		{
			App._Instance.m_Sounds.PlayOneShot(CustomSoundType.LightOff);
		}
	}

}
