/*
 * A washroom door toggled by each press. Each press resizes the door's collider and flips m_Open.
 * It enables the floor and trash colliders only while the door is open and plays the rotation
 * forward or backward. When the door closes, every collider on the object on the toilet seat is
 * disabled and cached; opening re-enables those cached colliders.
 */
using UnityEngine;

public class WCDoor : InteractableObject 
{
    /// <summary>
    /// Its inspector value sets the starting state; the first press flips it.
    /// </summary>
    public bool m_Open;

    public BoxCollider2D m_Collider;
    public TweenRotation m_RotateTween;
    
    public Collider2D m_WCFloor;
    public SnapperToiletSeat m_WCSeat;
    public BoxCollider2D m_WCTrash;
    
    public AudioClip m_SoundOpen;
    public AudioClip m_SoundClose;

    private AudioSource m_Audio;

    private Collider2D[] m_CollRef;

    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        // The collider is sized for the state being entered: open gets offset (-0.26,-0.34) and
        // size 0.55x3.9 (the door turned edge-on at its hinge), closed gets offset (1.10,0) and
        // size 2.2x3.2 (the whole door, covering the washroom).
        m_Collider.offset = m_Open ? new Vector2(1.10f, 0) : new Vector2(-0.26f, -0.34f);
        m_Collider.size = m_Open ? new Vector2(2.2f, 3.2f) : new Vector2(0.55f, 3.9f);
        m_Open = !m_Open;
        m_WCFloor.enabled = m_Open;
        m_WCTrash.enabled = m_Open;
        // Plays forward when opening and in reverse when closing.
        m_RotateTween.Play(m_Open);
        
        if (!m_Open)
        {
            m_Audio.clip = m_SoundClose;
            // The close sound is delayed 0.4 s, presumably to line up with the door swinging shut.
            m_Audio.PlayDelayed(0.40f);
            if (m_WCSeat.m_HoldingObject)
            {
                // Cached so the matching open can re-enable exactly these colliders.
                m_CollRef = m_WCSeat.m_SnapObject.GetComponentsInChildren<Collider2D>();
                foreach (Collider2D c in m_CollRef)
                {
                    c.enabled = false;
                }
            }
        }
        else if (m_Open)
        {
            m_Audio.clip = m_SoundOpen;
            m_Audio.Play();
            if (m_WCSeat.m_HoldingObject)
            {
                for (int c = 0; c < m_CollRef.Length; c++)
                {
                    m_CollRef[c].enabled = true;
                    // Entries are nulled after use; the array is rebuilt on the next close.
                    m_CollRef[c] = null;
                }
            }
        }
    }
}
