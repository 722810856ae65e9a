/*
 * Each press toggles the door. It resizes the 2D collider to the open or closed shape, plays the
 * matching sound, enables the shelf colliders only while the door is open, and runs the rotation
 * tween forward or back.
 */
using UnityEngine;

public class FridgeDoor : InteractableObject
{
    public bool m_Open;

    public BoxCollider2D m_Collider;

    public TweenRotation m_RotateTween;

    public GameObject m_ShelfColliders;

    public AudioClip m_SoundOpen;
    public AudioClip m_SoundClose;
    AudioSource m_Audio;

    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        // Offset and size are chosen from the state before the toggle. The values used when m_Open
        // was true therefore give the closed shape, and the other values give the open shape.
        m_Collider.offset = m_Open ? new Vector2(-0.1f, 0.04f) : new Vector2(-1.45f, -0.5f);

        m_Collider.size = m_Open ? new Vector2(1.8f, 2.8f) : new Vector2(0.9f,3.1f);

        m_Open = !m_Open;

        if (m_Open)
        {
            m_Audio.clip = m_SoundOpen;
            m_Audio.Play();
        }
        else
        {
            m_Audio.clip = m_SoundClose;
            // The closing sound starts 0.4 seconds after the press.
            m_Audio.PlayDelayed(0.4f);
        }

        var myColExams = m_ShelfColliders.GetComponentsInChildren<Collider2D>();

        foreach (var e in myColExams)
        {
            e.enabled = m_Open;
        }

        m_RotateTween.Play(m_Open);
    }
}
