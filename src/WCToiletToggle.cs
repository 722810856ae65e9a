/*
 * A toilet lid toggled by each press. Each press fires the Animator's "Toggle" trigger, swaps the
 * collider between an open and a closed shape, and plays the matching sound. The seat snapper's
 * collider and the garbage object are active only while the lid is open.
 */
using UnityEngine;

public class WCToiletToggle : InteractableObject 
{
    public bool m_Open;

    public BoxCollider2D m_Collider;
    public Collider2D m_Snapper;
    public GameObject m_Garbage;

    public AudioClip m_SoundOpen;
    public AudioClip m_SoundClose;

    private AudioSource m_Audio;

    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        if(m_Open)
        {
            // Re-sends the trigger on re-enable so the animation agrees again with a lid that was
            // left open.
            GetComponent<Animator>().SetTrigger("Toggle");
        }
    }
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        GetComponent<Animator>().SetTrigger("Toggle");
        if (!m_Open)
        {
            m_Audio.clip = m_SoundOpen;
            m_Audio.Play();
            // Open shape: offset (-0.08, 0.24), size 0.76 by 1.34, covering the raised lid.
            m_Collider.offset = new Vector2(-0.08f, 0.24f);
            m_Collider.size = new Vector2(0.76f, 1.34f);
            m_Open = true;
        }
        else
        {
            m_Audio.clip = m_SoundClose;
            // The close sound waits 0.2 s after the trigger fires.
            m_Audio.PlayDelayed(0.2f);
            // Closed shape: offset (-0.1, -0.18), size 0.8 by 0.5, just the seat.
            m_Collider.offset = new Vector2(-0.1f, -0.18f);
            m_Collider.size = new Vector2(0.8f, 0.5f);
            m_Open = false;
        }
        m_Snapper.enabled = m_Open;
        m_Garbage.SetActive(m_Open);
    }
}
