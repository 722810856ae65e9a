/*
 * Plays a mount sound on an AudioSource when the shaker is mounted, and again when the object is
 * re-enabled while still mounted. The sound stops when the object is released by the pointer or
 * its visual is reset.
 */
using UnityEngine;

public class ShakerMount : AnimatingMirrorMount
{
    AudioSource m_Source;
    public AudioClip m_MountSound;

    void OnEnable()
    {
        // Volume and pitch are set back to 1 here because other code may have changed them while
        // the object was inactive.
        if (m_IsMounted)
        {
            m_Source.volume = 1;
            m_Source.pitch = 1;
            m_Source.clip = m_MountSound;
            m_Source.Play();
        }
    }

    protected override void Start()
    {
        base.Start();
        m_Source = GetComponent<AudioSource>();
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);

        m_Source.volume = 1;
        m_Source.clip = m_MountSound;
        m_Source.Play();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        // The sound is stopped before the base release logic runs.
        m_Source.Stop();
        base.ActionUp(mousePosition);
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);
        m_Source.Stop();
    }
}
