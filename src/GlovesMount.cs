/*
 * Places gloves on a mount point, mirroring them when the trigger is named "LeftArm3 1".
 */
using UnityEngine;

public class GlovesMount : MountRefactor
{
    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        m_Trigger = ct;
        m_IsMounted = true;

        if (ct.name != "LeftArm3 1")
        {
            transform.localEulerAngles = m_Rotation;
            transform.localScale = m_Scale;
            transform.localPosition = m_Position;
        }
        else
        {
            // Mirroring negates the z rotation, x scale and x position; for example, a stored
            // position (0.3, 0.1, 0) becomes (-0.3, 0.1, 0).
            transform.localEulerAngles = new Vector3(m_Rotation.x, m_Rotation.y, m_Rotation.z * -1f);
            transform.localScale = new Vector3(m_Scale.x * -1f, m_Scale.y, m_Scale.z);
            transform.localPosition = new Vector3(m_Position.x * -1f, m_Position.y, m_Position.z);
        }
    }
}
