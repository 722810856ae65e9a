/*
 * Snaps a diaper onto a baby and rotates it with the holder. Trigger enter and exit filter by tag
 * list, or by exact name when the list is empty, and act only on a pressed Snapper. A new diaper
 * replaces a held one: the old one is unsnapped, tweened down below the baby and released, and
 * then the enter check runs again for the new one. OnSnapped makes the baby smile.
 */
using UnityEngine;
using System;

public class PampersSnapperHolder : RotatingSnapperHolder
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

        // Skips objects already under this holder and the holder's own parent object.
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
        // Unlike the diaper holder, the replaced object is not repacked. It only falls and is
        // released.
        if (m_HoldingObject)
        {
            RemoveSnapDelegate(m_SnapObject);
            TweenMountDown(m_SnapObject.gameObject, Vector3.zero);
            ReleaseSnap(m_SnapObject);
            OnTriggerEnter2D(go.GetComponent<Collider2D>());
        }
        base.SnapDelegate(go, init);
    }

    public override void OnSnapped(Snapper g)
    {
        base.OnSnapped(g);
        m_Baby.PlayMouthAnimation(BabyEmotion.Smile);
    }
    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);
    }
    private void TweenMountDown(GameObject g, Vector3 offset)
    {
        // Starts 0.1 in front on z at the object's x, raised by the baby's bottom center and
        // lowered by 0.1, then drops by the raycast distance (0 on no hit). Example: baby y 1,
        // center y 0.5 gives 1.4, and a hit 1.2 below gives 0.2.
        Vector3 position = m_Baby.transform.position - Vector3.forward * 0.1f;
        position.x = g.transform.position.x;
        position.y += m_Baby.GetComponent<ObjectBottom>().m_Center.y;
        position.y -= 0.1f;
        var r = Physics2D.Raycast(position, Vector2.down, 100, g.GetComponent<GravityObject>().m_Mask);
        position.y -= r.distance;

        // The floor test reads this holder's own y, not the computed landing y.
        if (transform.position.y < App._Instance.m_Camera.GetCurrentFloorRect().y)
        {
            position.y = App._Instance.m_Camera.GetCurrentFloorRect().y + 0.2f;
        }

        // Gravity starts only when the 0.2 s ease-out tween completes.
        TweenPosition.Begin(g, 0.2f, position, g.transform.position + offset, delegate
        {
            g.GetComponent<GravityObject>().ApplyGravity(true);
        }, UITweener.Method.EaseOut);
    }
    #endregion
}
