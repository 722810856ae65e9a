/*
 * A machine holder that fills snapped containers. MoveToHolder straightens the object and tweens
 * it so its ObjectBottom center sits at the holder, then starts EnableParticles. EnableParticles
 * runs the emission and a sound, optionally with a scale animation. It steps a LiquidContainer's
 * level for about a hundred frames and stops early if the object leaves. StartParticles plays the
 * same effect without a container for 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class WaterMashineSnapperHolder : SnapperHolder
{
    public bool m_Animate;
    public CustomSoundType m_AnimationSound;
    public CustomSoundType m_FillSound;
    public ParticleSystem m_Particle;
    public TweenScale m_Tween;

    protected override void Start()
    {
        base.Start();
        ParticleSystem.EmissionModule emission = m_Particle.emission;
        emission.enabled = false;
    }

    protected override void OnTriggerEnter2D(Collider2D c)
    {
        // A holding flag left set with no snapped object remaining is cleared first, so the base
        // handler can accept a new object.
        if (m_HoldingObject && m_SnapObject == null)
        {
            m_HoldingObject = false;
        }
        base.OnTriggerEnter2D(c);
    }

    protected override void MoveToHolder(GameObject g, Vector3 offset = new Vector3(), bool fast = false)
    {

        Vector3 vector3 = g.GetComponent<ObjectBottom>().m_Center;


        // With the holder at (2, 1, 0), m_Center at (0, -0.5, 0) and no offset, the target is (2,
        // 1.5, -0.1). The object's bottom lands on the holder, 0.1 nearer in z.
        Vector3 vec = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 0.1f) - vector3 + offset;
        TweenRotation.Begin(g, 0.2f, new Vector3(0, 0, 0)); ;
        TweenPosition.Begin(g, 0.3f, vec, g.transform.position, delegate
        {
                StartCoroutine(EnableParticles(g));
        }, UITweener.Method.EaseInOut);
        // The object is parented at once, while its tweens are still running.
        g.transform.SetParent(this.transform);
    }

    public void StartParticles()
    {
        StartCoroutine(EnableParticles(null));
    }

    IEnumerator EnableParticles(GameObject g)
    {

        GameObject tempSound = null;

        if (m_Animate)
        {
            m_Tween.Reset();
            m_Tween.enabled = true;
            // CreateAudioShot returns an object that this routine destroys when filling stops.
            tempSound = App._Instance.m_Sounds.CreateAudioShot(m_AnimationSound);
        }
        else
        {
            tempSound = App._Instance.m_Sounds.CreateAudioShot(m_FillSound);
        }       
        ParticleSystem.EmissionModule em = m_Particle.emission;
        em.enabled = true;      
        if (g != null)
        {
            // When the filled object is first picked up, it moves under the floor object for
            // m_Floor.
            g.GetComponent<InteractableObject>().AddEvent(ActionType.Down, this.gameObject, delegate
            {
                g.transform.SetParent(App._Instance.m_Camera.m_FloorObjects[m_Floor].transform);
            }, 5f);

            LiquidContainer glass = g.GetComponent<LiquidContainer>();
            ParticleSystem.MainModule main = m_Particle.main;
            glass.SetColor(main.startColor.color);

            for (float f = 0; f <= 1; f += 0.01f)
            {
                if (m_SnapObject != null)
                {
                    glass.SetWaterLevel(0.01f);
                    yield return null;
                }
                else
                {
                    // When the object is removed mid-fill, setting f to 1 lets the next increment
                    // reach 1.01 and end the loop after one more frame.
                    em.enabled = false;
                    if (tempSound != null)
                    {
                        Destroy(tempSound);
                    }
                    f = 1;
                    yield return null;
                }
            }
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }
        // A sound already destroyed in the loop reads as null here, so it is not destroyed twice.
        if (tempSound != null)
        {
            Destroy(tempSound);
        }
        em.enabled = false;
        Debug.Log("end ");
    }
}
