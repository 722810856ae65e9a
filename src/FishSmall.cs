/*
 * Small fish that plays its sound and fires Hide only when animator layer 0 is in the Idle state,
 * so presses during the hide animation get only the base handling.
 */
using UnityEngine;

public class FishSmall : InteractableObject
{
    protected override void Start()
    {
        base.Start();
        m_Animator = GetComponent<Animator>();
    }
    Animator m_Animator;
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            return;
        }
        GetComponent<AudioSource>().Play();
        m_Animator.SetTrigger("Hide");
    }
}
