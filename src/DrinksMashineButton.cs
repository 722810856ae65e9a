/*
 * A click starts the particle emission and a sound object from the shared sound manager. After one
 * second the coroutine destroys the sound and stops the emission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrinksMashineButton : InteractableObject
{
    public ParticleSystem m_Particle;

    public CustomSoundType m_SoundRun;

    public override void ActionClick(Vector3 mousePosition)
    {
        base.ActionClick(mousePosition);
        StartCoroutine(EnableParticles());
    }

    IEnumerator EnableParticles()
    {
        ParticleSystem.EmissionModule em = m_Particle.emission;
        em.enabled = true;
        GameObject tempSound = App._Instance.m_Sounds.CreateAudioShot(m_SoundRun);
        yield return new WaitForSeconds(1);
        GameObject.Destroy(tempSound);
        em.enabled = false;
    }
}
