/*
 * A leg cast whose foot piece "Cast_Leg_R2" moves onto the character's Leg3 bone when mounted and
 * comes back under the mount when reset. Start caches the piece's local pose, and reset restores
 * that pose with unit scale. The shoe on the mounted side is hidden on mount and shown on reset
 * through the ShoeTrigger on the trigger's parent. Reset leaves the shoes alone when the upper
 * part is named "CastBody".
 */
using UnityEngine;

public class LegCastMount : MountRefactor
{
    private Transform m_FootPart;
    private Vector3 m_InitFootRotation;
    private Vector3 m_InitFootPosition;
    /// <summary>
    /// Local position of the foot piece on the Leg3 bone; its rotation there is always zero.
    /// </summary>
    public Vector3 m_FootPosition;

    protected override void Start()
    {
        base.Start();
        m_FootPart = transform.Find("Cast_Leg_R2");
        // Read after base.Start and before any mount, so these are the piece's pose under this
        // mount.
        m_InitFootPosition = m_FootPart.localPosition;
        m_InitFootRotation = m_FootPart.localEulerAngles;
    }

    /// <summary>
    /// The foot piece moves onto the character's Leg3 bone and its shoe on that side, if it wears
    /// shoes, is hidden.
    /// </summary>
    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);

        m_FootPart.SetParent(ct.transform.Find("Leg3"));
        m_FootPart.localEulerAngles = Vector3.zero;
        m_FootPart.localPosition = m_FootPosition;

        ShoeTrigger tr = ct.m_Parent.transform.Find("ShoeTrigger").GetComponent<ShoeTrigger>();
        if (tr.m_CurrentShoe == null)
            return;

        // Only LeftLeg and RightLeg hide a shoe; any other mount type leaves both visible.
        if (m_Type == MountType.LeftLeg)
        {
            tr.m_CurrentShoe.m_LeftShoe.gameObject.SetActive(false);
        }

        if (m_Type == MountType.RightLeg)
        {
            tr.m_CurrentShoe.m_RightShoe.gameObject.SetActive(false);
        }
    }
    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);

        // Reparents before writing local values so they apply under this mount, and scale goes
        // back to exactly one.
        m_FootPart.SetParent(transform);
        m_FootPart.localPosition = m_InitFootPosition;
        m_FootPart.localEulerAngles = m_InitFootRotation;
        m_FootPart.localScale = Vector3.one;

        // Returns before the shoe step, so shoes stay as they are while a "CastBody" upper part is
        // on.
        if (ct.m_Parent.m_UpperPart != null && ct.m_Parent.m_UpperPart.name == "CastBody")
            return;

        ShoeTrigger tr = ct.m_Parent.transform.Find("ShoeTrigger").GetComponent<ShoeTrigger>();
        if (tr.m_CurrentShoe == null)
            return;

        if (m_Type == MountType.LeftLeg)
        {
            tr.m_CurrentShoe.m_LeftShoe.gameObject.SetActive(true);
        }

        if (m_Type == MountType.RightLeg)
        {
            tr.m_CurrentShoe.m_RightShoe.gameObject.SetActive(true);
        }
    }
}
