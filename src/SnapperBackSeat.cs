/*
 * Accepts snaps only while the sliding door is open, except for the initial snap made from Start.
 */
using UnityEngine;

public class SnapperBackSeat : AnimationSnapper {
    public CarSlidingDoor m_Door;

    protected override void SnapDelegate (Snapper go, bool init = false) {
        if(!m_Door.m_isOpen && !init)
            return;

        base.SnapDelegate(go, init);
    }
}
