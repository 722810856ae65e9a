/*
 * Emits particles only while the object is held: emission turns on at press and off at release,
 * using the assigned system or else one on this object.
 */
using UnityEngine;

public class EmitParticlesOnDown : InteractableObject {

	public ParticleSystem m_Particles;
	private ParticleSystem.EmissionModule m_Emmision;

	protected override void Start()
	{
		base.Start();
		if(m_Particles == null)
		{
			m_Particles = GetComponent<ParticleSystem>();
		}
		// If no system is found, the handlers skip emission.
		if(m_Particles != null)
		{
			m_Emmision = m_Particles.emission;
		}
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		if(m_Particles != null)
		{
			m_Emmision.enabled = true;
		}
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
		if(m_Particles != null)
		{
			m_Emmision.enabled = false;
		}
	}
}
