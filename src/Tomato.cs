/*
 * Squeezable tomato: press tilts it to m_Angle degrees in 0.2 seconds and starts emission from its
 * child named Particle. Release tilts it back to zero and stops the emission.
 */
using UnityEngine;

public class Tomato : GravityObject {

	protected ParticleSystem m_Particles;
	public float m_Angle = 35;

	protected override void Start()
	{
		base.Start();
		// A child named Particle is required; emission stays off until the first press.
		m_Particles = transform.Find("Particle").GetComponent<ParticleSystem>();
		ParticleSystem.EmissionModule m = m_Particles.emission;
		m.enabled = false;
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		TweenRotation.Begin(gameObject, 0.2f, new Vector3(0, 0,  m_Angle));
		ParticleSystem.EmissionModule m = m_Particles.emission;
		m.enabled = true;
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
		TweenRotation.Begin(gameObject, 0.2f, new Vector3(0, 0, 0));
		ParticleSystem.EmissionModule m = m_Particles.emission;
		m.enabled = false;
	}
}
