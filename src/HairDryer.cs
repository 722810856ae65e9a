/*
 * A hood dryer that lowers onto a chair when clicked and rises on the next click. Lowering by
 * click arms the tween's onFinished to start MakeAfro. If the chair holds a character, MakeAfro
 * runs particles for 1.5 seconds and swaps the character's hair for a random "Afro" style in the
 * old color. It then raises the dryer again and plays an expression. makingAfro blocks clicks
 * while that runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HairDryer : InteractableObject
{
    public CustomSoundType m_Sound;
    public ExpressionType m_Emotion;

    private Vector3 m_RaisedPosition;
    public Vector3 m_LoweredPosition;
    private TweenLocalPosition m_Tween;
    public ChairDryer m_Chair = null;
    private ParticleSystem.EmissionModule m_Particle;
    private ParticleSystem.EmissionModule m_Particle2;
    private bool m_IsRaised = true;
    private bool makingAfro;

    protected override void Start()
    {
        base.Start();

        m_Tween = GetComponent<TweenLocalPosition>();
        m_RaisedPosition = transform.localPosition;

        m_Particle = transform.Find("Particle").GetComponent<ParticleSystem>().emission;
        m_Particle2 = transform.Find("Particle2").GetComponent<ParticleSystem>().emission;
    }

    public override void ActionClick(Vector3 mousePosition)
    {
        if (makingAfro)
            return;

        base.ActionClick(mousePosition);

        m_IsRaised = !m_IsRaised;
        TogglePosition(m_IsRaised);
    }

    private void TogglePosition(bool raised, bool afterAfro = false)
    {
        // The tween always runs between the two stored positions, not from the current one.
        m_Tween.from = raised ? m_LoweredPosition : m_RaisedPosition;
        m_Tween.to = raised ? m_RaisedPosition : m_LoweredPosition;
        m_Tween.Reset();

        // Only a click-driven lowering arms MakeAfro; any other move clears onFinished.
        if (!raised && !afterAfro)
        {
            if (m_Chair.m_Character)
                App._Instance.m_Sounds.PlayOneShot(m_Sound);

            m_Tween.onFinished = () => { StartCoroutine(MakeAfro()); };
        }
        else
            m_Tween.onFinished = null;

        m_Tween.enabled = true;
    }

    private IEnumerator MakeAfro()
    {
        // With no character seated nothing happens, and the dryer stays lowered until clicked
        // again.
        if (m_Chair.m_Character != null)
        {
            makingAfro = true;
            m_Particle.enabled = true;
            m_Particle2.enabled = true;

            yield return new WaitForSeconds(1.5f);

            // Checked again because the character can leave the chair during the wait.
            if (m_Chair.m_Character != null)
            {
                //Change RANDOM hair
                var hair = m_Chair.m_Character.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Hair");

                List<Transform> afro = new List<Transform>();

                Color c = Color.black;

                foreach (Transform t in hair)
                {
                    // c ends as the color of the last active hair child, and every active child is
                    // hidden, including any afro already shown.
                    if (t.gameObject.activeSelf)
                    {
                        c = t.GetComponent<SpriteRenderer>().color;
                        t.gameObject.SetActive(false);
                    }

                    if (t.name.Contains("Afro"))
                        afro.Add(t);
                }

                // Integer Random.Range excludes the max, so three afro children give index 0, 1 or
                // 2.
                Transform hairStyle = afro[Random.Range(0, afro.Count)];

                hairStyle.gameObject.SetActive(true);
                hairStyle.GetComponent<SpriteRenderer>().color = c;

                foreach (Transform t in hairStyle)
                {
                    t.GetComponent<SpriteRenderer>().color = c;
                }
            }

            m_IsRaised = !m_IsRaised;
            TogglePosition(m_IsRaised, true);

            m_Particle.enabled = false;
            m_Particle2.enabled = false;

            if (m_Chair.m_Character != null)
                m_Chair.m_Character.PlayFacialExpression(m_Emotion);

            makingAfro = false;
        }

        yield return null;
    }
}
