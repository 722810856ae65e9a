/*
 * Mounting shows m_MountObject and hides each of m_UnMountObjects; reset adds nothing to the base
 * behaviour, and MedKit's LayDown shows and hides them the other way round.
 */
using UnityEngine;

public class MedKitMount : ArmsUpMount {

	public GameObject m_MountObject;
	public GameObject[] m_UnMountObjects;

	public override void ApplyMountVisual(CharacterTrigger ct)
	{
		base.ApplyMountVisual (ct);

		m_MountObject.SetActive (true);

		foreach(GameObject g in m_UnMountObjects)
			g.SetActive (false);

	}

	public override void ResetVisual(CharacterTrigger ct)
	{
		base.ResetVisual (ct);
	}
}
