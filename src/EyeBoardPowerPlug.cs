/*
 * A plug that plays an on or off clip on each release and asks the EyeBoardToggle on the same
 * object to switch state after 0.1 seconds.
 */
using UnityEngine;

public class EyeBoardPowerPlug : InteractableObject
{
    public AudioClip m_SoundOn;
    public AudioClip m_SoundOff;
    private AudioSource m_Audio;

    /// <summary>
    /// Starts true, so the first release turns the board off.
    /// </summary>
    private bool m_On = true;

    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        if (!m_On)
        {
            m_Audio.clip = m_SoundOn;
            m_Audio.Play();
            GetComponent<EyeBoardToggle>().DelayedToggle(1, 0.1f);
        }
        else
        {
            m_Audio.clip = m_SoundOff;
            m_Audio.Play();
            GetComponent<EyeBoardToggle>().DelayedToggle(0, 0.1f);
        }

        m_On = !m_On;
    }
}
