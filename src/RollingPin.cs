/*
 * Draggable pin whose child named Particle starts with emission off and is switched off again on
 * every release.
 */
using UnityEngine;

public class RollingPin : GravityObject {

	public bool m_InRollTrigger;
	public GameObject m_Trails;
	private ParticleSystem m_Particle;

	protected override void Start()
	{
		base.Start();
		m_Particle = transform.Find("Particle").GetComponent<ParticleSystem>();
		ParticleSystem.EmissionModule m = m_Particle.emission;
		m.enabled = false;
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
		ParticleSystem.EmissionModule m = m_Particle.emission;
		m.enabled = false;
	}
}
