/*
 * Each press flips m_Toggle, plays the on or off clip to match, and runs the UITweener forward
 * when the toggle is true and in reverse when it is false. The starting value set in the inspector
 * decides what the first press does.
 */
using UnityEngine;

public class GlassDoorSound : InteractableObject
{
    public bool m_Toggle;
    private AudioSource m_Audio;
    public AudioClip m_SoundOn;
    public AudioClip m_SoundOff;

    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_Toggle = !m_Toggle;

        m_Audio.clip = m_Toggle ? m_SoundOn : m_SoundOff;

        m_Audio.Play();

        GetComponent<UITweener>().Play(m_Toggle);
    }
}
