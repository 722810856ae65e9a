/*
 * Plays the AudioSource only while the object is pressed, with volume following drag speed.
 * ActionDown enables the source and resets the reference position. Each held frame eases the
 * volume toward speed divided by 10, capped at 1. ActionUp disables the source.
 */
using UnityEngine;

public class LoopSoundWhileDragging : InteractableObject
{
    public AudioSource m_Audio;
    private Vector3 m_LastPosition;
    private float m_SoundVolume = 0;

    protected override void Start()
    {
        base.Start();
        if (m_Audio == null)
        {
            m_Audio = GetComponent<AudioSource>();
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        // The speed of a new drag is counted from where it starts.
        m_LastPosition = transform.position;

        if (m_Audio != null)
        {
            m_Audio.enabled = true;
        }
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        if (m_Audio != null)
        {
            Vector3 velocity = (transform.position - m_LastPosition) / Time.deltaTime;
            // Volume moves halfway toward its target each frame. At speed 6 the target is 0.6, so
            // a volume of 0 becomes 0.3 and then 0.45.
            m_SoundVolume = m_SoundVolume + ((Mathf.Min(velocity.magnitude / 10f, 1) - m_SoundVolume) * 0.5f);
            m_Audio.volume = m_SoundVolume;
            m_LastPosition = transform.position;
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        if (m_Audio != null)
        {
            m_Audio.enabled = false;
        }
    }
}
