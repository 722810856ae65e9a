/*
 * Lets a held Snapper be dropped onto this object and kept there until it is pressed again. A
 * trigger contact that passes the checks registers an Up callback on the snapper. When that fires,
 * SnapDelegate turns off gravity and sort order, parents the snapper here and moves it into place,
 * then swaps its Up callbacks for a Down callback that returns it to the current floor.
 * m_SnapObject and the snapper's m_Parent link the pair.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnapperHolder : InteractableObject {
    public bool m_HasEffect;
    public ParticleType m_Effect;
    public List<string> m_SnapTags = new List<string>();
    public bool m_EnableGravity = true;
    public CustomSoundType m_SnapSound = CustomSoundType.SnapSound;

    public Vector3 m_MyOffset;
    public bool m_HoldingObject;
    public string m_SnapName;
    public Snapper m_SnapObject;
    public float m_minDistance = 1.0f;
    public float m_TransitionSpeed = 0.4f;
    private float m_Timer;

    /// <summary>
    /// False only while an object assigned in the Inspector is snapped from Start, so that first
    /// snap plays no sound; PlaySnapSound sets it back to true.
    /// </summary>
    protected bool m_SkippedStartSnap = true;

    protected override void Start () {
        base.Start();
        if(m_SnapObject != null) {
            m_SkippedStartSnap = false;
            SnapDelegate(m_SnapObject, true);
        }
    }

    protected virtual void OnTriggerEnter2D (Collider2D c) {
        // A non-empty tag list replaces the name check; with no tags, only a collider whose name
        // equals m_SnapName passes.
        if(m_SnapTags.Count > 0) {
            if(!m_SnapTags.Contains(c.tag))
                return;
        } else if(m_SnapName != c.name)
            return;
        if(m_HoldingObject)
            return;
        Snapper snap = c.GetComponent<Snapper>();
        if(snap == null)
            return;
        if(!snap.m_Pressed)
            return;
        if(HasChild(snap.transform))
            return;

        if(transform.parent == c.transform) 
            return;

        AddSnappEvent(snap);
    }

    protected virtual void OnTriggerStay2D (Collider2D c) {
        // Re-runs the entry checks about every 0.5 s while contact lasts: m_Timer starts at 0, the
        // first stay step takes it below 0, and the second step runs OnTriggerEnter2D and resets
        // it to 0.5.
        if(m_Timer < 0) {
            OnTriggerEnter2D(c);
            m_Timer = 0.5f;
        } else {
            m_Timer -= Time.fixedDeltaTime;
        }
    }

    protected virtual void OnTriggerExit2D (Collider2D c) {
        if(m_SnapTags.Count > 0) {
            if(!m_SnapTags.Contains(c.tag))
                return;
        } else if(m_SnapName != c.name)
            return;

        Snapper snap = c.GetComponent<Snapper>();
        if(snap == null)
            return;

        if(!snap.m_Pressed)
            return;

        // Leaving the trigger drops the callbacks only while nothing is held here.
        if(m_HoldingObject)
            return;
        RemoveSnapDelegate(snap);
    }

    protected virtual void AddSnappEvent (Snapper go) {
        go.AddEvent(ActionType.Up, gameObject, () => {
            SnapDelegate(go);
            OnSnapped(go);
        }, m_minDistance);
    }

    /// <summary>
    /// Releases from outside: clears the callbacks, then returns the snapper to the floor.
    /// </summary>
    public void RemoveSnapDelegateP (Snapper go) {
        RemoveSnapDelegate(go);
        ReleaseSnap(go);
    }
    protected virtual void RemoveSnapDelegate (Snapper go) {
        go.RemoveEvent(ActionType.Up, gameObject);
        go.RemoveEvent(ActionType.Down, gameObject);
    }

    protected virtual void ReleaseSnap (Snapper go) {
        GravityObject gravity = go.GetComponent<GravityObject>();
        // A Character with m_InGUI set keeps its parent, sort order and gravity; only the links
        // below are cleared.
        if(go.GetComponent<Character>()) {
            if(!go.GetComponent<Character>().m_InGUI) {
                go.transform.SetParent(App._Instance.GetCurrentFloorObject().transform);
                go.EnableOrder(true);
                gravity.EnableGravity(m_EnableGravity);
            }
        } else {
            go.transform.SetParent(App._Instance.GetCurrentFloorObject().transform);
            go.EnableOrder(true);
            gravity.EnableGravity(m_EnableGravity);
        }

        go.m_Parent = null;
        m_SnapObject = null;
        m_HoldingObject = false;
    }

    protected virtual void SnapDelegate (Snapper go, bool init = false) {
        go.GetComponent<GravityObject>().EnableGravity(false);
        go.EnableOrder(false);
        m_HoldingObject = true;
        m_SnapObject = go;
        m_SnapObject.m_Parent = this;
        MoveToHolder(go.gameObject, go.m_Offset + m_MyOffset, init);

        // Drops every Up callback, including those from other holders, then adds a Down callback
        // that releases the snapper and re-runs the entry checks so it can be snapped again.
        go.RemoveAllEvents(ActionType.Up);
        go.AddEvent(ActionType.Down, gameObject, () => {
            OnReleased(go);
            RemoveSnapDelegate(go);
            ReleaseSnap(go);
            OnTriggerEnter2D(go.GetComponent<Collider2D>());
        }, 1f);
    }

    protected virtual void MoveToHolder (GameObject g, Vector3 offset = new Vector3(), bool fast = false) {
        // Target position: holder (3, 2, 0), ObjectBottom centre (0, 0.5, 0) and offset (0, 0.2,
        // 0) give (3, 1.7, −0.1).
        Vector3 pos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f) - g.GetComponent<ObjectBottom>().m_Center;
        pos += offset;
        // The initial snap, or a speed of zero or less, places the object at once; otherwise the
        // sound and effect wait until the tween finishes.
        if(fast || m_TransitionSpeed <= 0) {
            g.transform.position = pos;
            PlaySnapSound();
            PlayEffect();
        } else {
            TweenPosition.Begin(g, m_TransitionSpeed, pos, g.transform.position, () => {
                PlaySnapSound();
                PlayEffect();
            }, UITweener.Method.EaseInOut);
        }

        // Parented at once, even while the tween is still moving the object.
        g.transform.SetParent(transform);
    }

    protected virtual void PlaySnapSound () {
        if(!m_SkippedStartSnap) {
            m_SkippedStartSnap = true;
            return;
        }
        if(m_SnapSound == CustomSoundType.Null)
            return;
        App._Instance.m_Sounds.PlayOneShot(m_SnapSound);
    }
    protected virtual void PlayEffect () {
        if(m_HasEffect) {
            App._Instance.m_Particles.CreateParticle(m_Effect, m_SnapObject.transform.position - Vector3.forward, 2.0f);
        }
    }

    public virtual void OnSnapped (Snapper g) {
        g.OnSnapped(this);
    }

    public virtual void OnReleased (Snapper g) {
        g.OnReleased(this);
    }

    protected bool HasChild (Transform t) {
        foreach(Transform child in transform) {
            if(child == t)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Snaps from code, skipping the trigger, tag and pressed checks.
    /// </summary>
    public void SimulateSnap (Snapper g) {
        SnapDelegate(g);
        OnSnapped(g);
    }
}
