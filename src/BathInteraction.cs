/*
 * Two bath holders that take part only while their paired holder m_Other is empty. While it holds
 * something, snapping and snap delegation are skipped, and so is releasing in the baby variant.
 * Snapping sprays a water effect at the parent's EffectPos child. The baby variant turns the wet
 * particle on at release, and the animated variant turns it off on snap and back on at release.
 */
using UnityEngine;

public class BabyBathSnapperHolder : BabySnapperHolder
{
    public SnapperHolder m_Other;

    public override void OnSnapped(Snapper g)
    {
        if (m_Other != null)
            if(m_Other.m_HoldingObject)
                return;

        base.OnSnapped(g);
        App._Instance.m_Particles.CreateParticle(ParticleType.WaterEffect, transform.parent.Find("EffectPos").position, 2.0f);
    }

    public override void OnReleased(Snapper g)
    {
        if (m_Other != null)
            if (m_Other.m_HoldingObject)
                return;

        base.OnReleased(g);
        // ParticleSystem.EmissionModule is a struct that refers to the live system, so setting
        // enabled on this local copy changes the particles.
        var emission = g.transform.Find("WetParticle").GetComponent<ParticleSystem>().emission;
        emission.enabled = true;
    }

    protected override void SnapDelegate(Snapper go, bool init = false)
    {
        if (m_Other != null)
            if (m_Other.m_HoldingObject)
                return;

        base.SnapDelegate(go, init);
    }
}

public class BathAnimationSnapperHolder : AnimationSnapper
{
    public SnapperHolder m_Other;

    public override void OnSnapped(Snapper g)
    {
        if (m_Other != null)
            if (m_Other.m_HoldingObject)
                return;

        base.OnSnapped(g);
        var emission = g.transform.Find("Body1/WetParticle").GetComponent<ParticleSystem>().emission;
        emission.enabled = false;

        App._Instance.m_Particles.CreateParticle(ParticleType.WaterEffect, transform.parent.Find("EffectPos").position, 2.0f);
    }

    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);
        var emission = g.transform.Find("Body1/WetParticle").GetComponent<ParticleSystem>().emission;
        emission.enabled = true;
    }

    protected override void SnapDelegate(Snapper go, bool init = false)
    {
        if (m_Other != null)
            if (m_Other.m_HoldingObject)
                return;

        base.SnapDelegate(go, init);
    }
}
