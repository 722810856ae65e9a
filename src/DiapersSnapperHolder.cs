/*
 * Snaps diapers onto a baby. Trigger enter and exit accept a collider by tag when m_SnapTags has
 * entries, or else only by an exact name match, and then act only on a pressed Snapper. If a
 * diaper is already held when a new one snaps, the old one is unsnapped, packed, tweened down
 * below the baby and released first. OnSnapped disables the diaper's colliders and makes the baby
 * smile. OnReleased enables the colliders again.
 */
using UnityEngine;
using System;

public class DiapersSnapperHolder : SnapperHolder
{
    public Baby m_Baby;

    #region MonoBehaviour
    protected override void OnTriggerEnter2D(Collider2D c)
    {
        if (m_SnapTags.Count > 0)
        {
            if (!m_SnapTags.Contains(c.tag))
            {
                return;
            }
        }
        else if (m_SnapName != c.name)
            return;

        Snapper go = c.GetComponent<Snapper>();
        if (go == null) return;
        if (!go.m_Pressed) return;

        // Skips objects already under this holder and the object that carries the holder itself.
        if (HasChild(go.transform)) return;
        if (this.transform.parent == c.transform) return;

        AddSnappEvent(go);
    }

    protected override void OnTriggerExit2D(Collider2D c)
    {
        if (m_SnapTags.Count > 0)
        {
            if (!m_SnapTags.Contains(c.tag))
            {
                return;
            }
        }
        else if (m_SnapName != c.name)
            return;

        Snapper go = c.GetComponent<Snapper>();
        if (go == null) return;
        if (!go.m_Pressed) return;

        RemoveSnapDelegate(go);
    }
    #endregion
    #region Class Functions
    protected override void SnapDelegate(Snapper go, bool init = false)
    {
        // Swap order: drop the pending snap, repack the old diaper, start its fall, release it,
        // then run the enter check again for the incoming one before the base snap.
        if (m_HoldingObject)
        {
            RemoveSnapDelegate(m_SnapObject);
            m_SnapObject.GetComponent<Diapers>().PackItUp();
            TweenMountDown(m_SnapObject.gameObject, Vector3.zero);
            ReleaseSnap(m_SnapObject);
            OnTriggerEnter2D(go.GetComponent<Collider2D>());
        }
        base.SnapDelegate(go, init);
    }
    protected override void AddSnappEvent(Snapper go)
    {
        // Refuses snaps while the Snapper on the holder's parent is itself attached to a parent.
        // The holder's parent must have a Snapper.
        if (this.transform.parent.GetComponent<Snapper>().m_Parent != null)
            return;

        base.AddSnappEvent(go);
    }

    public override void OnSnapped(Snapper g)
    {
        base.OnSnapped(g);
        g.GetComponent<Diapers>().EnableColliders(false);
        m_Baby.GetComponent<Baby>().PlayMouthAnimation(BabyEmotion.Smile);
    }
    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);
        g.GetComponent<Diapers>().EnableColliders(true);
    }
    private void TweenMountDown(GameObject g, Vector3 offset)
    {
        // Starts 0.1 in front on z, keeps the diaper's x, raises y by the baby's bottom center and
        // lowers it by 0.1. A no-hit raycast has distance 0. Example: baby y 1, center y 0.5 gives
        // 1.4, and a hit 1.2 below gives 0.2.
        Vector3 position = m_Baby.transform.position - Vector3.forward * 0.1f;
        position.x = g.transform.position.x;
        position.y += m_Baby.GetComponent<ObjectBottom>().m_Center.y;
        position.y -= 0.1f;
        var r = Physics2D.Raycast(position, Vector2.down, 100, g.GetComponent<GravityObject>().m_Mask);
        position.y -= r.distance;

        // Never lands lower than 0.2 above the bottom of the current floor rect.
        if (position.y < App._Instance.m_Camera.GetCurrentFloorRect().y)
        {
            position.y = App._Instance.m_Camera.GetCurrentFloorRect().y + 0.2f;
        }

        // Gravity is switched on only after the 0.2 s ease-out ends.
        TweenPosition.Begin(g, 0.2f, position, g.transform.position + offset, delegate
        {
            g.GetComponent<GravityObject>().ApplyGravity(true);
        }, UITweener.Method.EaseOut);
    }
    #endregion
}
