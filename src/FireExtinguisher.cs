/*
 * Drives a draggable extinguisher built on GravityObject. Pressing starts its audio, tilts the tip
 * to -45 degrees with a rotation tween and turns on the spray particles, and releasing undoes all
 * three. If it is released while m_InTrigger is set by FireExtinguisherHolder, a position tween
 * carries it back to the position saved in Start.
 */
using UnityEngine;
public class FireExtinguisher : GravityObject
{
    /// <summary>
    /// Set and cleared by FireExtinguisherHolder's trigger callbacks; ActionUp sends the
    /// extinguisher home only when it is true.
    /// </summary>
    public bool m_InTrigger;
    protected override void Start()
    {
        m_StartPosition = transform.position;
        m_Particles = transform.Find("Fire_Tip/Particles").GetComponent<ParticleSystem>();
        m_TweenRotation = transform.Find("Fire_Tip").GetComponent<TweenRotation>();
        m_TweenReturn = GetComponent<TweenPosition>();
        var em = m_Particles.emission;
        em.enabled = false;
        // The start position is captured before base.Start runs and written back afterwards, so
        // the object begins exactly where it was placed.
        base.Start();
        transform.position = m_StartPosition;
    }
    public override void ActionDown(Vector3 mousePosition)
    {
        GetComponent<AudioSource>().Play();
        EnableTweenRotation(true);
        var em = m_Particles.emission;
        em.enabled = true;
        base.ActionDown(mousePosition);
    }
    public override void ActionUp(Vector3 mousePosition)
    {
        GetComponent<AudioSource>().Stop();
        EnableTweenRotation(false);
        var em = m_Particles.emission;
        em.enabled = false;
        base.ActionUp(mousePosition);
        if (m_InTrigger)
        {
            EnableTweenReturn();
        }
    }

    private Vector3 m_StartPosition;
    private ParticleSystem m_Particles;
    private TweenRotation m_TweenRotation;

    private void EnableTweenRotation(bool open)
    {
        // Opening tweens the z rotation from 0 to -45 and closing tweens it from -45 to 0; Reset
        // restarts the tween from its new from value.
        m_TweenRotation.from = new Vector3(0, 0, open ? 0 : -45);
        m_TweenRotation.to = new Vector3(0, 0, open ? -45 : 0);
        m_TweenRotation.Reset();
        m_TweenRotation.enabled = true;
    }
    private TweenPosition m_TweenReturn;

    private void EnableTweenReturn()
    {
        // The tween starts from wherever the extinguisher was dropped.
        m_TweenReturn.from = transform.position;
        m_TweenReturn.to = m_StartPosition;
        m_TweenReturn.Reset();
        m_TweenReturn.enabled = true;
    }
}
