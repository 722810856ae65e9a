/*
 * An arm-raising item that always uses the mirrored mount pose. On the right-hand slot
 * (m_HandLayer 2), that pose is then replaced by the custom local rotation, scale and position.
 */
using UnityEngine;

public class CustomArmsUpMount : ArmsUpMount
{
    public Vector3 m_CPosition;
    public Vector3 m_CRotation;
    public Vector3 m_CScale;
    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyReversedMountVisual (ct);
        if (ct.m_HandLayer == 2)
        {
           
            transform.localEulerAngles = m_CRotation;
            transform.localScale = m_CScale;
            transform.localPosition = m_CPosition;
        }
        Debug.Log("rotate");
    }
}
