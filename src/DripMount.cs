/*
 * This drip-stand mount refuses skeleton characters and any character parented to the elevator
 * collider. When mounted, it hides a clothes sprite, ties the gravity object to this mount's
 * radius, blocks floor changes and shows the heart-monitor visuals. ResetVisual undoes each of
 * these changes. m_WasActive ensures that only a sprite which was visible before gets shown again.
 */
using UnityEngine;

public class DripMount : LimitedPositionMount {
    bool m_WasActive = false;
    GameObject m_ClothesPart;

    public GameObject m_HeartBeatLine;
    public GameObject m_NumbersTween;
    public GameObject m_HeartTween;

    public override bool CanMount(CharacterTrigger ct)
    {
        // The base result is computed first but is returned only when neither exclusion applies.
        bool temp = base.CanMount(ct);
        if(ct.m_Parent.name == "Sceleton")
        {
            return false;
        }
        if(ct.m_Parent.transform.parent == App._Instance.m_Camera.m_ElevatorCollider.transform)
        {
            return false;
        }
        return temp;
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);
        // The path is relative to the character and uses m_CustomParentPath. The character must
        // have this child, because .gameObject is read directly.
        m_ClothesPart = ct.m_Parent.transform.Find(m_CustomParentPath + "/LeftSprite2").gameObject;
        if(m_ClothesPart.activeSelf)
        {
            m_WasActive = true;
            m_ClothesPart.SetActive(false);
        }
        if(m_GravityObject)
        {
            m_GravityObject.LimitRadius(m_LimitRadius);
            m_GravityObject.m_LimitRadius = m_LimitRadius;
            m_GravityObject.m_CenterObj = transform;
            m_GravityObject.m_Radius = m_Radius;
        }
        m_HeartBeatLine.gameObject.SetActive(true);
        m_NumbersTween.gameObject.SetActive(true);
        m_HeartTween.gameObject.SetActive(true);
        if (m_GravityObject)
        {
            // Floor changes stay disabled while the line is attached and are allowed again in
            // ResetVisual.
            m_GravityObject.m_CanChangeFloor = false;
        }
    }
    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);
        if (m_ClothesPart != null && m_WasActive)
        {
            m_WasActive = false;
            m_ClothesPart.SetActive(true);
            m_ClothesPart = null;
        }
        if (m_GravityObject)
        {
            m_GravityObject.LimitRadius(false);
            m_GravityObject.m_LimitRadius = false;
        }

        m_HeartBeatLine.gameObject.SetActive(false);
        m_NumbersTween.gameObject.SetActive(false);
        m_HeartTween.gameObject.SetActive(false);
        if (m_GravityObject)
        {
            m_GravityObject.m_CanChangeFloor = true;
        }
    }
}
