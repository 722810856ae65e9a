/*
 * Adds an animator state to a mount: mounting turns the named state on after the base visual is
 * applied, and resetting turns it off, optionally locking the parent's animation while it is
 * mounted.
 */
using UnityEngine;

public class AnimatingMount : MountRefactor
{
    public bool m_LockingAnimation;
    public string m_AnimationStateName;

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);
        SetAnimationState(ct, true);
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);
        SetAnimationState(ct, false);
    }

    public virtual void SetAnimationState(CharacterTrigger ct, bool value)
    {
        if (m_AnimationStateName == string.Empty)
            return;

        ct.m_Parent.SetAnimatorState(m_AnimationStateName, value);

        if (m_LockingAnimation)
            ct.m_Parent.m_LockedAnimation = value;
    }
}
