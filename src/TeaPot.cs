/*
 * Pours while held. Press tilts the pot to 36 degrees and starts its particles. Each held frame
 * casts a short ray down from the spout particles and colors and fills any FillableWater it hits.
 * Release tilts the pot back and stops the emission.
 */
using UnityEngine;

public class TeaPot : GravityObject {

	public Color m_Color;
	private ParticleSystem m_Particles;
	public LayerMask m_MaskWater;

	protected override void Start()
	{
		base.Start();
		m_Particles = transform.Find("Particle").GetComponent<ParticleSystem>();
		ParticleSystem.EmissionModule m = m_Particles.emission;
		m.enabled = false;
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		TweenRotation.Begin(gameObject, 0.2f, new Vector3(0, 0, 36));
		ParticleSystem.EmissionModule m = m_Particles.emission;
		m.enabled = true;
	}

	public override void ActionStay(Vector3 mousePosition)
	{
		base.ActionStay(mousePosition);
		// The ray starts 0.1 below the particle origin, reaches 0.5 down and tests only
		// m_MaskWater layers. SetWaterLevel is given the frame time.
		RaycastHit2D r = Physics2D.Raycast(m_Particles.transform.position + Vector3.up * -0.1f, Vector3.up * -1, 0.5f, m_MaskWater);
		Debug.DrawRay(m_Particles.transform.position + Vector3.up * -0.1f, Vector3.up * -1);
		if (r.collider != null)
		{
			FillableWater f = r.collider.GetComponent<FillableWater>();
			if (f != null)
			{
				f.SetColor(m_Color);
				f.SetWaterLevel(Time.deltaTime);
			}
		}
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
		TweenRotation.Begin(gameObject, 0.2f, new Vector3(0, 0, 0));
		ParticleSystem.EmissionModule m = m_Particles.emission;
		m.enabled = false;
	}

}
