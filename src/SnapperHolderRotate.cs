/*
 * When OnSnapped runs, sets the held object's local z rotation to 0.
 */
using UnityEngine;

public class SnapperHolderRotate : SnapperHolder {
    public override void OnSnapped (Snapper g) {
        base.OnSnapped(g);
        m_SnapObject.transform.localEulerAngles = new Vector3(m_SnapObject.transform.localEulerAngles.x, m_SnapObject.transform.localEulerAngles.y, 0);
    }
}
