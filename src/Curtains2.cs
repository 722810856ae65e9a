/*
 * Every press toggles the curtains. It flips m_StateActive, drives the Animator bool named by
 * m_StateName, and plays the open or close sound to match the new state.
 */
using UnityEngine;

public class Curtains2 : InteractableObject
{
    public string m_StateName;

    public bool m_StateActive = false;
    Animator m_Animator;

    public CustomSoundType m_OpenSound;
    public CustomSoundType m_CloseSound;

    protected override void Start()
    {
        base.Start();
        m_Animator = GetComponent<Animator>();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_StateActive = !m_StateActive;
        m_Animator.SetBool(m_StateName, m_StateActive);
        App._Instance.m_Sounds.PlayOneShot(m_StateActive ? m_OpenSound : m_CloseSound);
    }

}
