/*
 * Places an item on a character trigger, mirroring it across x when the trigger is named exactly
 * "LeftArm3 1" and m_UseMirroring is set, then turns off the item's colliders.
 */
using UnityEngine;

public class ArmsUpMount : MountRefactor
{
    public bool m_DontFlip;
    public bool m_UseMirroring = true;

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        // Mirroring negates z rotation, x scale and x position; the other branch uses the stored
        // pose, negating x scale only when m_DontFlip is set.
        if (ct.name == "LeftArm3 1" && m_UseMirroring)
        {
            m_Trigger = ct;
            m_IsMounted = true;

            transform.localEulerAngles = new Vector3(m_Rotation.x, m_Rotation.y, m_Rotation.z * -1);
            transform.localScale = new Vector3(m_Scale.x * -1, m_Scale.y, m_Scale.z);
            transform.localPosition = new Vector3(m_Position.x * -1, m_Position.y, m_Position.z);

        }
        else
        {

            m_Trigger = ct;
            m_IsMounted = true;

            transform.localEulerAngles = m_Rotation;
            if (m_DontFlip)
            {
                transform.localScale = new Vector3(m_Scale.x * -1, m_Scale.y, m_Scale.z);
            }
            else
            {
                transform.localScale = new Vector3(m_Scale.x, m_Scale.y, m_Scale.z);
            }
            transform.localPosition = m_Position;
        }

        EnableColliders(false);
    }
}
