/*
 * A light switch that toggles on each click. Turning it on shows the on sprite, hides m_Darkness
 * and plays m_SoundOn. Turning it off does the reverse. The inspector value of m_On decides which
 * way the first click goes, so the sprites and darkness should start matching it.
 */
using UnityEngine;

public class WCLight : InteractableObject 
{
    public bool m_On;

    public GameObject m_spriteOn;
    public GameObject m_spriteOff;
    public GameObject m_Darkness;

    public AudioClip m_SoundOn;
    public AudioClip m_SoundOff;

    private AudioSource m_Audio;

    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }
    public override void ActionClick(Vector3 mousePosition)
    {
        base.ActionClick(mousePosition);
        if (!m_On)
        {
            m_spriteOn.SetActive(true);
            m_spriteOff.SetActive(false);
            m_Audio.clip = m_SoundOn;
            m_Audio.Play();
            m_Darkness.SetActive(false);
            m_On = true;
        }
        else
        {
            m_Audio.clip = m_SoundOff;
            m_Audio.Play();
            m_spriteOn.SetActive(false);
            m_spriteOff.SetActive(true);
            m_Darkness.SetActive(true);
            m_On = false;
        }
    }
}
