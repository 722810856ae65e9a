/*
 * Accepts snap candidates only while the sliding door is open.
 */
using UnityEngine;

public class SnapperStretchers : SnapperHolder {
    public CarSlidingDoor m_Door;

    protected override void OnTriggerEnter2D (Collider2D c) {
        if(m_Door.m_isOpen)
            base.OnTriggerEnter2D(c);
    }
}
