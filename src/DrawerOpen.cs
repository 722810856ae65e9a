/*
 * A drawer toggled by clicks. Each click fires the animator's "Change" trigger, flips m_Open,
 * plays the matching clip, and leaves the inner holder collider enabled only while open.
 */
using UnityEngine;

public class DrawerOpen : InteractableObject
{
    public bool m_Open;
    public BoxCollider2D m_Collider;
    public PolygonCollider2D m_InnerHolder;
    public AudioClip m_SoundOn;
    public AudioClip m_SoundOff;
    private AudioSource m_Audio;

    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        // Fires the same trigger as a click when enabled while open, so the animation matches
        // m_Open.
        if (m_Open)
            GetComponent<Animator>().SetTrigger("Change");
    }

    public override void ActionClick(Vector3 mousePosition)
    {
        base.ActionClick(mousePosition);

        GetComponent<Animator>().SetTrigger("Change");

        m_Open = !m_Open;

        m_Audio.clip = m_Open ? m_SoundOn : m_SoundOff;
        m_Audio.Play();

        m_InnerHolder.enabled = m_Open;
    }

    private void HideContents()
    {
        if (!m_Open) return;
    }
}
