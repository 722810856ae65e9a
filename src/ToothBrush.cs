/*
 * Simulates brushing. While the brush is held with toothpaste, its particles and audio run and the
 * volume follows how fast the brush moves. After about five seconds of brushing the paste fades
 * out. Toothpaste calls EnableToothPaste(true) to refill it, which fades the paste sprite back in.
 */
using UnityEngine;

public class ToothBrush : InteractableObject
{
    private GameObject m_Toothpaste;
    private bool m_HasToothpaste = true;
    private AudioSource m_Audio;
    private ParticleSystem.EmissionModule m_Particle;
    private float m_BrushTimer;
    private Vector3 m_LastPosition;
    private float m_SoundVolume;

    protected override void Start()
    {
        base.Start();

        m_Toothpaste = transform.Find("toothpaste").gameObject;
        m_Particle = transform.Find("ToothBrush_Particle").GetComponent<ParticleSystem>().emission;
        m_Audio = GetComponent<AudioSource>();


    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        if (m_HasToothpaste)
        {
            m_Particle.enabled = true;
            m_Audio.enabled = true;
        }
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);

        if (m_HasToothpaste)
        {
            var value = (transform.position - m_LastPosition) / Time.deltaTime;
            // A speed of 10 units per second or more gives full volume, and the volume closes half
            // the remaining gap each frame; for example, at volume 0.2 and speed 6 the target is
            // 0.6, giving 0.4.
            m_SoundVolume += (Mathf.Min(value.magnitude / 10.0f, 1.0f) - m_SoundVolume) * 0.5f;
            m_Audio.volume = m_SoundVolume;

            m_LastPosition = transform.position;

            // Once the timer passes 5 it stops counting, so the paste is cleared only on the frame
            // that crosses 5.
            if (m_BrushTimer > 5.0f)
                return;
            else
                m_BrushTimer += Time.deltaTime;

            if (m_BrushTimer > 5.0f)
                EnableToothPaste(false);
        }
        else
        {
            m_Particle.enabled = false;
            m_Audio.enabled = false;
            m_BrushTimer = 0.0f;
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        m_Particle.enabled = false;
        m_Audio.enabled = false;
        m_BrushTimer = 0.0f;
    }

    public bool EnableToothPaste(bool value)
    {
        if (m_HasToothpaste == value)
            return false;

        m_HasToothpaste = value;

        TweenSpriteColor.Begin(m_Toothpaste, 0.4f, (value == true) ? (Color.white) : (new Color(1.0f, 1.0f, 1.0f, 0.0f)));

        return true;
    }
}
