/*
 * Enables an AudioSource on press and disables it on release, so it sounds only while the object
 * is held.
 */
using UnityEngine;

public class EnableAudioOnDown : InteractableObject
{
    public AudioSource m_Audio;

    float m_SoundVolume;

	// Use this for initialization
	protected override void Start ()
    {
        base.Start();

        // Falls back to an AudioSource on this GameObject; if there is none, both handlers leave
        // audio alone.
        if (m_Audio == null)
        {
            m_Audio = GetComponent<AudioSource>();
        }
	}

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        if (m_Audio != null)
        {
            m_Audio.enabled = true;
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
