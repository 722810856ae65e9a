/*
 * Keeps the linked robot from changing floor while the mount is on a character, and allows it
 * again on reset.
 */
using UnityEngine;

public class BreathMaskCar : LimitedPositionMount {

    public Robot m_Robot;

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);

        if (m_Robot)
            m_Robot.m_CanChangeFloor = false;
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);

        if (m_Robot)
            m_Robot.m_CanChangeFloor = true;
    }

}
