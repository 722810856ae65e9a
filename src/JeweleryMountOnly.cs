/*
 * Mounts only onto a target named m_TargetName whose SnapperHolder, if it has one, is free. While
 * mounted it marks that holder as occupied and clears the flag on reset.
 */
using UnityEngine;

public class JeweleryMountOnly : MountOnly {

	public string m_TargetName;

	protected override void Start()
	{
		base.Start ();

		// A mount already set when the scene starts gets its visual and holder flag straight away.
		if (m_CurrentMount != null)
		{
			ApplyMountVisual();
		}
	}

	/// <summary>
	/// Rejects the target unless this item is pressed, not yet mounted, not already a target, named
	/// exactly m_TargetName, and not on an occupied holder.
	/// </summary>
	protected override bool CanAddToTarget(GameObject g)
	{
		if(!m_Pressed)
			return false;

		if(m_IsMounted)
			return false;

		if(m_Targets.Contains(g))
			return false;

		if(g.name != m_TargetName)
			return false;

		if(g.GetComponent<SnapperHolder>() && g.GetComponent<SnapperHolder>().m_HoldingObject)
			return false;

		return true;
	}

	public override void ApplyMountVisual ()
	{
		base.ApplyMountVisual ();
		SnapperHolder sh = m_CurrentMount.GetComponent<SnapperHolder> ();

		App._Instance.m_Sounds.PlayOneShot (CustomSoundType.SnapSound);

		if (sh)
		{
			sh.m_HoldingObject = true;
		}
	}

	public override void ResetVisual ()
	{
		base.ResetVisual ();

		SnapperHolder sh = m_CurrentMount.GetComponent<SnapperHolder> ();

		if (sh)
		{
			sh.m_HoldingObject = false;
		}
	}
}
