/*
 * Mounts an item on a character trigger so one prefab can serve either hand, mirroring its
 * transform and animator state for the other side. The side is chosen by whether the trigger's
 * name contains "Left", and m_MirrorHand names the side whose animation needs no mirroring.
 * Mounting applies the pose, heals a condition, starts the animation, turns off colliders and may
 * flip the hand sprite, which ResetVisual flips back after the base reset.
 */
using UnityEngine;

public class AnimatingMirrorMount : AnimatingMount
{
    public enum MirrorHand
    {
        Left,
        Right
    }

    public ConditionType m_MirrorHealing;
    public bool m_FlipHandSprite;
    /// <summary>
    /// The hand whose animation uses m_AnimationStateName unchanged; the other hand gets the
    /// "_Mirror" variant.
    /// </summary>
    public AnimatingMirrorMount.MirrorHand m_MirrorHand = AnimatingMirrorMount.MirrorHand.Right;

    public override void SetAnimationState(CharacterTrigger ct, bool value)
    {
        if (m_AnimationStateName == string.Empty)
            return;

        if (m_LockingAnimation)
            ct.m_Parent.m_LockedAnimation = value;
        
        string state = string.Empty;
        // Example: with m_MirrorHand Right and a state named "Hold", a trigger called "LeftHand"
        // plays "Hold_Mirror" and any other trigger plays "Hold".
        if (ct.name.Contains("Left"))
        {
            state = m_MirrorHand == MirrorHand.Left ? m_AnimationStateName : m_AnimationStateName + "_Mirror";
        }
        else
        {
            state = m_MirrorHand == MirrorHand.Right ? m_AnimationStateName : m_AnimationStateName + "_Mirror";
        }
        ct.m_Parent.SetAnimatorState(state, value);
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        if (ct.name.Contains("Left"))
        {

            m_Trigger = ct;
            m_IsMounted = true;

            // The left side negates z rotation, x scale and all three position components; the
            // other side below negates only the y and z position.
            transform.localEulerAngles = new Vector3(m_Rotation.x, m_Rotation.y, m_Rotation.z * -1);
            transform.localScale = new Vector3(m_Scale.x * -1, m_Scale.y, m_Scale.z);
            transform.localPosition = new Vector3(m_Position.x * -1, m_Position.y * -1, m_Position.z * -1);


            if (ct.m_Parent.m_SickMode != null)
                ct.m_Parent.m_SickMode.Heal(m_HealingType);
        }
        else
        {
            m_Trigger = ct;
            m_IsMounted = true;

            transform.localEulerAngles = new Vector3(m_Rotation.x, m_Rotation.y, m_Rotation.z);
            transform.localScale = new Vector3(m_Scale.x, m_Scale.y, m_Scale.z);
            transform.localPosition = new Vector3(m_Position.x, m_Position.y * -1, m_Position.z * -1);


            if (ct.m_Parent.m_SickMode != null)
                ct.m_Parent.m_SickMode.Heal(m_MirrorHealing);
        }

        SetAnimationState(ct, true);
        EnableColliders(false);

        if (m_FlipHandSprite)
            ct.transform.Find("Hand").GetComponent<SpriteRenderer>().flipY = true;
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);

        if (m_FlipHandSprite)
            ct.transform.Find("Hand").GetComponent<SpriteRenderer>().flipY = false;
    }
}
