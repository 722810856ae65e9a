/*
 * Splashes the bath when pressed, unless a child snap holder is already holding something: it
 * plays its audio after 0.1 seconds and spawns a water effect at the press point, with z set 0.5
 * below the bath's own z.
 */
using UnityEngine;

public class BabyBathInteraction : InteractableObject
{
    private SnapperHolder[] m_OtherCs;

    protected override void Start()
    {
        base.Start();
        m_OtherCs = GetComponentsInChildren<SnapperHolder>();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        foreach (var v in m_OtherCs)
        {
            if ((this != v) && v.m_HoldingObject)
                return;
        }

        GetComponent<AudioSource>().PlayDelayed(0.1f);

        var effectPos = Camera.main.ScreenToWorldPoint(mousePosition);
        effectPos.z = transform.position.z - 0.5f;
        App._Instance.m_Particles.CreateParticle(ParticleType.WaterEffect, effectPos, 2.0f);
    }
}
