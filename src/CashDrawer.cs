/*
 * The drawer part of the register: its clicks are passed on to its Cash, and while it is open it
 * stores objects tagged "Money". A Money object that enters the open drawer gets a one-time
 * release handler, which turns off its gravity and ordering and parents it under the drawer. That
 * handler then adds a grab handler that restores gravity and ordering and unparents the object. If
 * the object leaves before it is released, the pending release handler is removed.
 */
using UnityEngine;

public class CashDrawer : InteractableObject {

    public bool m_IsOpened;
    private Transform m_TargetPosition;
    public Cash m_Cash;

    protected override void Start() {
        m_TargetPosition = transform.Find("Reference");
        base.Start();
    }

    public override void ActionClick(Vector3 mousePosition) {
        base.ActionClick(mousePosition);
        // Cash.ActionClick toggles the open state of both the register and this drawer.
        m_Cash.ActionClick(mousePosition);
    }


    void OnTriggerEnter2D(Collider2D c) {
        if (!m_IsOpened)
            return;

        if (!c.CompareTag("Money"))
            return;

        GravityObject go = c.GetComponent<GravityObject>();
        go.AddEvent(ActionType.Up, gameObject, () => {
            go.EnableGravity(false);
            go.EnableOrder(false);
            MoveToDrawer(go.gameObject);
            // Registered only once the item is inside the drawer, so picking it up again undoes
            // the move.
            go.AddEvent(ActionType.Down, gameObject, () => {
                go.EnableGravity(true);
                go.EnableOrder(true);
                MoveOutOfDrawer(go.gameObject);
            }, 1f);
        }, 1f);

    }

    void OnTriggerExit2D(Collider2D c) {
        if (!m_IsOpened)
            return;

        if (!c.CompareTag("Money"))
            return;

        GravityObject go = c.GetComponent<GravityObject>();
        // Only the release handler is removed; a grab handler added by an earlier drop stays in
        // place.
        go.RemoveEvent(ActionType.Up, gameObject);

    }

    void MoveToDrawer(GameObject g) {
        TweenTransform.Begin(g, 0.3f, g.transform, m_TargetPosition);
        g.transform.SetParent(transform);
    }

    void MoveOutOfDrawer(GameObject g) {
        TweenScale.Begin(g, 0.3f, Vector3.one);
        g.transform.SetParent(null);
    }

}
