/*
 * A holder that only snaps objects within m_MinDistance of it in 2D. Unlike the base, it leaves
 * other Up callbacks in place, and its Down callback restores sort order and clears
 * m_HoldingObject without reparenting the object or changing its gravity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class SnapperHolderDistance : SnapperHolder {
    public float m_MinDistance = 1f;
    protected override void SnapDelegate (Snapper go, bool init = false) {
        if(Vector2.Distance(transform.position, go.transform.position) > m_MinDistance) {
            // A declined initial snap re-enables the snap sound.
            if(init)
                m_SkippedStartSnap = true;
            return;
        }
        go.GetComponent<GravityObject>().EnableGravity(false);
        go.EnableOrder(false);
        m_HoldingObject = true;
        m_SnapObject = go;
        if(m_SnapObject != null)
            m_SnapObject.m_Parent = this;
        MoveToHolder(go.gameObject, go.m_Offset + m_MyOffset, init);

        go.AddEvent(ActionType.Down, gameObject, () => {
            go.EnableOrder(true);
            m_HoldingObject = false;
            OnReleased(go);
            RemoveSnapDelegate(go);
            OnTriggerEnter2D(go.GetComponent<Collider2D>());
        }, 1f);
    }
}
