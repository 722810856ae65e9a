/*
 * A click toggles the wind particles and the audio together. The particle system's isPlaying is
 * the only state kept, so the sound always follows the wind.
 */
using UnityEngine;

public class HandDryer : InteractableObject
{
    private AudioSource m_Audio;

    public ParticleSystem m_Wind;

    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }

    public override void ActionClick(Vector3 mousePosition)
    {
        if (!m_Wind.isPlaying)
        {
            // PLAY
            m_Wind.Play();
            m_Audio.Play();
        }
        else
        {
            // STOP
            m_Wind.Stop();
            m_Audio.Stop();
        }


    }
}
