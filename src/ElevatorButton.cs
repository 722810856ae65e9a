/*
 * An elevator floor button that shows a pressed pose while held, moving to m_OnPosition with its
 * outline hidden. On release it restores its start pose, asks the camera to switch to
 * m_FloorNumber and reactivates the buttons. Releasing on the current floor only resets the pose.
 */
using UnityEngine;

public class ElevatorButton : InteractableObject {

    public int m_FloorNumber;
    private Vector3 m_OffPosition;
    public Vector3 m_OnPosition;
    private SpriteRenderer m_Outline;

    protected override void Start() {
        // The start pose is captured before base.Start runs, and is restored on every release.
        m_OffPosition = transform.localPosition;
        m_Outline = transform.Find("Outline").GetComponent<SpriteRenderer>();
        base.Start();
    }

    public override void ActionDown(Vector3 mousePosition) {
        base.ActionDown(mousePosition);
        transform.localPosition = m_OnPosition;
        m_Outline.enabled = false;
    }

    public override void ActionUp(Vector3 mousePosition) {
        base.ActionUp(mousePosition);
        transform.localPosition = m_OffPosition;
        m_Outline.enabled = true;
        SwitchFloor();
    }

    private void SwitchFloor() {
        if (m_FloorNumber == App._Instance.m_Camera.m_CurrentFloor)
            return;

        App._Instance.m_Camera.ElevatorSwitchFloor(m_FloorNumber, -1f);
        App._Instance.ReactivateButtons();
    }

}
