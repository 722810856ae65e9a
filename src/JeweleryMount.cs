/*
 * A mount that briefly turns on a child particle emitter each time its visual is applied. The
 * emission starts off and stays on for 0.3 seconds.
 */
using System.Collections;
using UnityEngine;

public class JeweleryMount : MountRefactor {

	private ParticleSystem.EmissionModule m_Particle;

	protected override void Start()
	{
		m_Particle = transform.Find("Particle").GetComponent<ParticleSystem>().emission;
		m_Particle.enabled = false;

		base.Start ();
	}

	public override void ApplyMountVisual(CharacterTrigger ct)
	{
		base.ApplyMountVisual (ct);

		StartCoroutine(PlayParticles());
	}

	IEnumerator PlayParticles()
	{
		m_Particle.enabled = true;
		yield return new WaitForSeconds(0.3f);
		m_Particle.enabled = false;
	}
}
