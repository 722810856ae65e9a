/*
 * Pen that erases notes by dragging. While pressed, it latches onto a collider that has a
 * DocSnapper or the Doc tag and, as it keeps moving over it, lowers the _Alpha float of the note's
 * Mask material. Its audio is enabled only while pressed, its volume follows the pen's speed, and
 * it is muted when the pen leaves the note.
 */
using UnityEngine;

public class Pen : InteractableObject
{
    private Material m_NoteMask;
    private Collider2D m_Note;
    private Vector3 m_LastPosition;
    private AudioSource m_Audio;
    private Vector3 m_LastPositionSound;
    private float m_SoundVolume;

    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        if (m_Note != null)
        {
            Vector3 vel = (transform.position - m_LastPositionSound) / Time.deltaTime;
            // The volume eases 10% toward speed/10, capped at 1, and is then clamped to 0.25. For
            // example, at 5 units per second from silence the target is 0.5 and the volume becomes
            // 0.05.
            m_SoundVolume = m_SoundVolume + (Mathf.Min(vel.magnitude / 10f, 1) - m_SoundVolume) * .1f;
            m_SoundVolume = Mathf.Clamp(m_SoundVolume, 0, 0.25f);
            m_Audio.volume = m_SoundVolume;
            m_LastPositionSound = transform.position;
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_Audio.enabled = true;
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        m_Audio.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (!m_Pressed)
        {
            return;
        }
        if (c.GetComponent<DocSnapper>() || c.CompareTag("Doc"))
        {
            m_Note = c;
            if (c.transform.Find("Mask"))
            {
                m_NoteMask = c.transform.Find("Mask").GetComponent<MeshRenderer>().material;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D c)
    {
        if (!m_Pressed)
        {
            return;
        }
        // Picks up a note that was already overlapping when the press started, because
        // OnTriggerEnter2D ignores contacts made while the pen is not pressed.
        if(m_Note ==null)
        {
            if (c.GetComponent<DocSnapper>() || c.CompareTag("Doc"))
            {
                m_Note = c;
                if (c.transform.Find("Mask"))
                {
                    m_NoteMask = c.transform.Find("Mask").GetComponent<MeshRenderer>().material;
                }
            }
        }
        if (c == m_Note)
        {
            // Erasing happens only after the pen has moved more than 0.05 units since the last
            // erase step.
            if(Vector3.Distance(m_LastPosition,transform.position) <= 0.05f)
            {
                return;
            }
            if (c.GetComponent<ObjectInstanceCreator>() != null)
            {
                // Template notes that have not yet been duplicated from their stack are not
                // erased.
                if (!c.GetComponent<ObjectInstanceCreator>().m_Dublicated)
                {
                    return;
                }
            }
            if (m_NoteMask)
            {
                // Each erase step lowers the alpha by 0.5 times the frame time.
                m_NoteMask.SetFloat("_Alpha", m_NoteMask.GetFloat("_Alpha") - Time.deltaTime * 0.5f);
            }
            m_LastPosition = transform.position;
        }
    }

    private void OnTriggerExit2D(Collider2D c)
    {
        if(c == m_Note)
        {
            m_Note = null;
            m_NoteMask = null;
            m_Audio.volume = 0;
        }
    }
}
