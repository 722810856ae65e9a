/*
 * Fish that reacts to a press by playing its sound and firing the Animator's Hide trigger. It also
 * emits particles for m_ParticleTime seconds, and during that time the animator's Speed float is
 * lowered to 0.3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishMad : InteractableObject
{
    protected override void Start()
    {
        base.Start();
        m_Emitter = transform.Find("Particle").GetComponent<ParticleSystem>().emission;
        m_Audio = GetComponent<AudioSource>();
        if(m_Animator == null)
        {
            m_Animator = GetComponent<Animator>();
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        // Any earlier Emit is stopped first, so a repeated press restarts the full emission timer
        // instead of letting the old one switch the particles off early.
        StopAllCoroutines();
        StartCoroutine(Emit());
        m_Audio.Play();
        if (m_Animator)
        {
            m_Animator.SetTrigger("Hide");
        }
    }

    public float m_ParticleTime = 1f;
    ParticleSystem.EmissionModule m_Emitter;
    AudioSource m_Audio;

    public Animator m_Animator;
    IEnumerator Emit()
    {
        if (m_Animator)
        {
            m_Animator.SetFloat("Speed", 0.3f);
        }
        m_Emitter.enabled = true;
        yield return new WaitForSeconds(m_ParticleTime);
        m_Emitter.enabled = false;
        if (m_Animator)
        {
            m_Animator.SetFloat("Speed", 1f);
        }

    }
}
