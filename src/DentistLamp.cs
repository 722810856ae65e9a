/*
 * A movable lamp whose click flips the m_LampOn flag and which, while dragged, turns to face
 * m_LookAtTarget.
 */
using UnityEngine;

public class DentistLamp : MovingObject
{
    //Variables
    private bool m_LampOn = false;
    public GameObject m_LookAtTarget = null;

    public override void ActionClick(Vector3 mousePosition)
    {
        base.ActionClick(mousePosition);

        ToggleLight();
    }

    public void ToggleLight()
    {
        if (m_LampOn)
            m_LampOn = false;
        else
            m_LampOn = true;
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        if (m_LookAtTarget != null)
        {
            //Get object's position
            //Get target's position
            Vector3 lookAtVector = m_LookAtTarget.transform.position - transform.position;

            //Get angle
            float angle = Mathf.Atan2(lookAtVector.y, lookAtVector.x);
            float deg = Mathf.Rad2Deg * angle;

            // Adding 90 degrees points the lamp's local -y axis at the target. For example, a
            // target directly to the right gives angle 0 and a 90 degree rotation.
            transform.rotation = Quaternion.Euler(0f, 0f, deg + 90);
        }

        base.ActionStay(mousePosition);
    }
}
