using UnityEngine;

/// <summary>
/// A lightbox that takes X-ray photos. A photo dropped on it while held is pinned inside it and
/// made translucent, and picking it up again unpins it. Clicking the board toggles its screen
/// between lit and dimmed, with an on or off sound.
/// </summary>
public class XrayBoard : InteractableObject
{
    /// <summary>
    /// Number of snaps so far; it only grows and sets each new photo's depth.
    /// </summary>
    int m_SnappCount;
    public float m_minDistance = 1;
    public float m_TransitionSpeed = 0.4f;
    public CustomSoundType m_SnapSound = CustomSoundType.SnapSound;

    BoxCollider2D m_Collider;
    /// <summary>
    /// Countdown in seconds of physics time for retrying the snap registration.
    /// </summary>
    float m_Timer;

    AudioSource m_Audio;
    public bool m_On;

    public GameObject m_XScreen;

    public AudioClip m_SoundOn;
    public AudioClip m_SoundOff;

    protected override void Start()
    {
        base.Start();

        m_Collider = GetComponent<BoxCollider2D>();
        m_Audio = GetComponent<AudioSource>();
    }

    protected virtual void OnTriggerEnter2D(Collider2D c)
    {
        XRayPhoto go = c.GetComponent<XRayPhoto>();

        if (go == null) return;
        // Only a photo that is being held can register a snap.
        if (!go.m_Pressed) return;

        AddSnappEvent(go);
    }

    protected virtual void OnTriggerStay2D(Collider2D c)
    {
        // Re-registers the snap every 0.7 seconds while a photo overlaps, covering a photo that
        // was picked up after it entered.
        if (m_Timer < 0)
        {
            OnTriggerEnter2D(c);
            m_Timer = 0.7f;
        }
        else
        {
            m_Timer -= Time.fixedDeltaTime;
        }
    }

    protected virtual void OnTriggerExit2D(Collider2D c)
    {
        XRayPhoto go = c.GetComponent<XRayPhoto>();

        if (go == null) return;
        if (!go.m_Pressed) return;

        RemoveSnapDelegate(go);
    }

    protected virtual void AddSnappEvent(XRayPhoto go)
    {
        // Registers the snap to run when the photo is released within m_minDistance of this board.
        go.AddEvent(ActionType.Up, gameObject, delegate () { SnapDelegate(go); }, m_minDistance);
    }

    protected virtual void RemoveSnapDelegate(GravityObject go)
    {
        // Clears both the pending snap and any pending unpin that this board added to the photo.
        go.RemoveEvent(ActionType.Up, gameObject);
        go.RemoveEvent(ActionType.Down, gameObject);
    }

    protected virtual void ReleaseSnap(GravityObject go)
    {
        go.GetComponent<XRayPhoto>().SetTransparent(false);
        // Unpins the photo back onto the current floor and turns its gravity and ordering on
        // again.
        go.transform.SetParent(App._Instance.GetCurrentFloorObject().transform);
        go.EnableOrder(true);
        go.EnableGravity(true);
    }

    protected virtual void SnapDelegate(GravityObject go)
    {
        go.GetComponent<XRayPhoto>().SetTransparent(true);

        // Gravity and ordering are turned off so they do not pull the photo out of the board while
        // it tweens into place.
        go.EnableGravity(false);
        go.EnableOrder(false);

        MoveToHolder(go.gameObject);

        // Removes all release handlers so the photo does not snap again. Picking it up then unpins
        // it and runs the overlap registration again.
        go.RemoveAllEvents(ActionType.Up);
        go.AddEvent(ActionType.Down, gameObject, delegate() { RemoveSnapDelegate(go); ReleaseSnap(go); OnTriggerEnter2D(go.GetComponent<Collider2D>()); }, 1);
    }

    protected virtual void MoveToHolder(GameObject g)
    {
        g.transform.SetParent(transform);

        Vector3 pos = g.transform.localPosition;
        // Clamps the photo to the middle half of the collider box, because extents are half the
        // size and are halved again, offset by the box centre relative to the board's position.
        pos.x = Mathf.Clamp(pos.x, m_Collider.bounds.extents.x / -2 + (m_Collider.bounds.center.x - transform.position.x), m_Collider.bounds.extents.x / 2 + (m_Collider.bounds.center.x - transform.position.x));
        pos.y = Mathf.Clamp(pos.y, m_Collider.bounds.extents.y / -2 + (m_Collider.bounds.center.y - transform.position.y), m_Collider.bounds.extents.y / 2 + (m_Collider.bounds.center.y - transform.position.y));

        m_SnappCount++;
        // Each new snap sits 0.01 further forward, so the third photo gets z -0.03 and draws over
        // the earlier ones.
        pos.z = -0.01f * m_SnappCount;
        TweenLocalPosition.Begin(g, m_TransitionSpeed, g.transform.localPosition, pos, PlaySnapSound, UITweener.Method.EaseInOut);
    }

    protected virtual void PlaySnapSound()
    {
        // Null in m_SnapSound silences the snap.
        if (m_SnapSound == CustomSoundType.Null)
            return;

        App._Instance.m_Sounds.PlayOneShot(m_SnapSound);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        // m_On is the state before this click: on plays the off sound and dims the screen to 60%
        // grey, and off does the reverse.
        if (m_On)
        {
            m_Audio.clip = m_SoundOff;
            m_Audio.Play();

            if (m_XScreen != null)
            {
                m_XScreen.GetComponent<SpriteRenderer>().color = new Color(0.6f, 0.6f, 0.6f);
            }
        }
        else
        {
            m_Audio.clip = m_SoundOn;
            m_Audio.Play();

            if (m_XScreen != null)
            {
                m_XScreen.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
            }
        }

        m_On = !m_On;
    }
}
