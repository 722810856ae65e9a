/*
 * On release, tweens the object back to its local origin over 0.4 s.
 */
using UnityEngine;

public class RobotVacumSnap : InteractableObject
{
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        TweenLocalPosition.Begin(gameObject, 0.4f, Vector3.zero);
    }
}
