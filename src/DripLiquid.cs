/*
 * This liquid container drips while it is held. Emission runs only while it still has liquid, and
 * it stops when the container is released or emptied.
 */
using UnityEngine;

public class DripLiquid : LiquidContainer {
    public ParticleSystem m_Dripping;
    public bool m_IsDripping = false;
    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        // m_IsDripping mirrors the emission state, so emission is toggled only when the level
        // crosses between empty and non-empty during a drag, not on every frame.
        if (m_IsDripping && m_Value <= 0)
        {
            var em = m_Dripping.emission;
            em.enabled = false;
            m_IsDripping = false;
        }
        else if(!m_IsDripping && m_Value > 0)
        {
            var em = m_Dripping.emission;
            em.enabled = true;
            m_IsDripping = true;
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if (m_Value > 0)
        {
            var em = m_Dripping.emission;
            em.enabled = true;
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        var em = m_Dripping.emission;
        em.enabled = false;
    }
}
