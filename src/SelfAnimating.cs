/*
 * Drives an Animator's "InHands" flag while the object is mounted on a character. When
 * m_DisablinAnimator is set, the Animator stays off except while mounted. When m_LockAnimation is
 * set, mounting locks the character parent's animation and resetting unlocks it.
 */
using UnityEngine;

public class SelfAnimating : AnimatingMount
{
    public bool m_LockAnimation;

    protected Animator m_Animator;
    public bool m_DisablinAnimator = true;

    protected override void Start()
    {
        base.Start();

        m_Animator = GetComponent<Animator>();

        if(m_DisablinAnimator)
        m_Animator.enabled = false;
    }

    public override void SetParent(Transform t)
    {
        // Ignores t and attaches to the "Body1" child of t's parent instead.
        transform.SetParent(t.parent.Find("Body1"));
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);

        if(m_DisablinAnimator)
        m_Animator.enabled = false;

        m_Animator.SetBool("InHands", false);

        if (m_LockAnimation)
        {
            // Unlocks only when this mount was the one allowed to lock.
            ct.m_Parent.m_LockedAnimation = false;
        }
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);

        if (m_LockAnimation)
        {
            ct.m_Parent.m_LockedAnimation = true;
        }

        // The Animator is switched on before the flag is set, so the flag change is not lost on a
        // disabled Animator.
        if(m_DisablinAnimator)
        {
        m_Animator.enabled = true;
        }

        m_Animator.SetBool("InHands", true);
    }
}
