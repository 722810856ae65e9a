/*
 * A held object that tilts to m_Angle degrees and plays its "Particle" child system while pressed,
 * then tilts back to 0 and stops the particles on release.
 */
using UnityEngine;

public class DrippingObject : InteractableObject {

    protected ParticleSystem m_Particles;
    public float m_Angle = 35f;

    protected override void Start() {
        base.Start();
        m_Particles = transform.Find("Particle").GetComponent<ParticleSystem>();
    }

    public override void ActionDown(Vector3 mousePosition) {
        base.ActionDown(mousePosition);
        TweenRotation.Begin(gameObject, 0.2f, new Vector3(0f, 0f, m_Angle));
        // Looks up the particle system again if it is not cached yet.
        if (!m_Particles)
            m_Particles = transform.Find("Particle").GetComponent<ParticleSystem>();
        m_Particles.Play();
    }

    public override void ActionUp(Vector3 mousePosition) {
        base.ActionUp(mousePosition);
        TweenRotation.Begin(gameObject, 0.2f, new Vector3(0f, 0f, 0f));
        if (!m_Particles)
            m_Particles = transform.Find("Particle").GetComponent<ParticleSystem>();
        m_Particles.Stop();
    }


}
