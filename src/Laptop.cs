/*
 * Laptop that is opened and closed by clicking. Each click flips m_Open, plays the matching clip,
 * runs the lid rotation tween forward or backward, and switches the typing effects. Those effects
 * are the keyboard animation state on m_SittingCharacter, the particles and the looping audio, and
 * they are applied only when a character is assigned.
 */
using UnityEngine;

public class Laptop : InteractableObject
{
    public Character m_SittingCharacter;
    public bool m_Open;
    public TweenRotation m_RotateTween;
    public AudioClip m_SoundOpen;
    public AudioClip m_SoundClose;
    public ParticleSystem m_Particle;
    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }

    AudioSource m_Audio;

    public override void ActionClick(Vector3 mousePosition)
    {
        base.ActionClick(mousePosition);
        m_Open = !m_Open;
        App._Instance.m_Sounds.PlayOneShot(m_Open ? m_SoundOpen : m_SoundClose);
        m_RotateTween.Play(m_Open);
        EnableParticles(m_Open);
    }

    public void EnableParticles(bool value)
    {
        // A request to switch the effects on is ignored while the lid is closed; a request to
        // switch them off always goes through.
        if(!m_Open && value)
        {
            return;
        }
        if(m_SittingCharacter == null)
        {
            return;
        }
        if (m_SittingCharacter != null)
        {
            m_SittingCharacter.SetAnimatorState("Keyboard", value);
        }
        m_SittingCharacter.m_LockedAnimation = value;
        var em = m_Particle.emission;
        em.enabled = value;
        if (value)
        {
            m_Audio.Play();
        }
        else
        {
            m_Audio.Stop();
        }
    }
}
