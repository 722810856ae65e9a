/*
 * A water dispenser operated by clicks. Each click either fills a glass already under the spout or
 * makes a new cup from the "GlassReference" child. The new cup slides into place under the
 * dispenser and starts filling when its slide ends. Filling runs the "Particle" emission tinted
 * m_Color. It steps the glass's water level over about a hundred frames, then makes the glass
 * draggable and stops the emission.
 */
using UnityEngine;
using System.Collections;

public class WaterDispenser : InteractableObject 
{
    public Color m_Color;

    private GameObject m_CoffeCupReference;

    private ParticleSystem m_Particle;
    public LayerMask m_MaskWater;

    protected override void Start()
    {
		m_Particle = this.transform.Find("Particle").GetComponent<ParticleSystem>();
        ParticleSystem.EmissionModule emission = m_Particle.emission;
        emission.enabled = false;
        m_CoffeCupReference = transform.Find("GlassReference").gameObject;
        base.Start();
    }

    public override void ActionClick(Vector3 mousePosition)
    {
        StartCoroutine(CreateCup());
        base.ActionClick(mousePosition);
    }

    IEnumerator CreateCup()
    {
        // Waits before the raycast, so the check runs after the click frame.
        yield return new WaitForSeconds(0);
        // Casts 0.5 units straight down from 0.1 below the spout, against the m_MaskWater layers
        // only.
        RaycastHit2D hit = Physics2D.Raycast(m_Particle.transform.position + Vector3.up * -0.1f, Vector3.up * -1, 0.5f, m_MaskWater);
        Debug.DrawRay(m_Particle.transform.position + Vector3.up * -0.1f, Vector3.up * -1);
        if (hit.collider != null)
        {
            FillableWater fw = hit.collider.GetComponent<FillableWater>();
            if (fw != null)
            {
                StartCoroutine(EnableParticles(hit.collider.gameObject));
                // A glass already under the spout is filled instead of a new cup.
                yield break;
            }
        }

        GameObject g = Instantiate(m_CoffeCupReference, m_CoffeCupReference.transform.position, Quaternion.identity);
        // The first press of the new cup moves it out of the dispenser and under the current
        // floor's object, so it stops following the dispenser.
        g.GetComponent<InteractableObject>().AddEvent(ActionType.Down,this.gameObject, delegate
        {
            g.transform.SetParent(App._Instance.m_Camera.m_FloorObjects[App._Instance.m_Camera.m_CurrentFloor].transform);
        }, 5f);
        g.transform.SetParent(this.transform);
        // The cup's slide into place finishes by starting the fill, so filling never begins
        // mid-slide.
        g.GetComponent<TweenLocalPosition>().onFinished = delegate
        {
            StartCoroutine(EnableParticles(g));
        };

        g.SetActive(true);
    }

    IEnumerator EnableParticles(GameObject g)
    {
        yield return new WaitForSeconds(0.4f);
        ParticleSystem.EmissionModule emission = m_Particle.emission;
        emission.enabled = true;
        // The object passed in must carry a FillWaterToGlass (the new cup, or the FillableWater
        // found under the spout), or this throws.
        FillWaterToGlass glass = g.GetComponent<FillWaterToGlass>();
        ParticleSystem.MainModule main = m_Particle.main;
        main.startColor = m_Color;
        glass.SetColor(main.startColor.color);
        // f runs from 0 in 0.01 steps, so the loop lasts about a hundred frames with one
        // SetWaterLevel(0.01f) call per frame.
        for (float f = 0; f <= 1; f += 0.01f)
        {
            glass.SetWaterLevel(0.01f);
            yield return null;
        }
        // The glass needs a GravityObject; dragging is turned on only after the fill loop ends.
        glass.GetComponent<GravityObject>().m_CanDrag = true;
        emission.enabled = false;
    }
}
