/*
 * Octopus that, on press, plays whichever of its three optional particle systems are assigned,
 * fires the Hide trigger, plays its own audio and plays a Bubbles one-shot through the app's sound
 * player.
 */
using UnityEngine;

public class FishOctopus : InteractableObject
{
    public ParticleSystem m_Emitter;
    public ParticleSystem m_Emitter2;
    public ParticleSystem m_Emitter3;

    protected override void Start()
    {
        base.Start();
        m_Animator = GetComponent<Animator>();
    }

    Animator m_Animator;
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if (m_Emitter)
        {
            m_Emitter.Play();
        }
        if (m_Emitter2)
        {
            m_Emitter2.Play();
        }
        if (m_Emitter3)
        {
            m_Emitter3.Play();
        }
        m_Animator.SetTrigger("Hide");
        GetComponent<AudioSource>().Play();
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.Bubbles, 0.5f);
    }
}
