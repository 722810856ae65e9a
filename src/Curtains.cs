/*
 * Each click flips the shrunk state and tweens the scale between one and m_ShrinkedScale in the
 * matching direction. It plays the open sound when shrinking and the close sound when growing.
 */
using UnityEngine;

public class Curtains : InteractableObject {
    public CustomSoundType m_OpenSound;
    public CustomSoundType m_CloseSound;
    public bool m_IsShrinked;
    TweenScale m_Tween;
    public Vector3 m_ShrinkedScale;
    protected override void Start()
    {
        base.Start();
        m_Tween = GetComponent<TweenScale>();
    }
    public override void ActionClick(Vector3 mousePosition)
    {
        m_IsShrinked = !m_IsShrinked;
        ToggleScale(m_IsShrinked);
        base.ActionClick(mousePosition);
        App._Instance.m_Sounds.PlayOneShot(m_IsShrinked ? m_OpenSound : m_CloseSound);
    }
    void ToggleScale(bool shrinked)
    {
        // From and to are both reset on each click, so the tween always runs from the old state to
        // the new one.
        m_Tween.from = shrinked ? Vector3.one : m_ShrinkedScale;
        m_Tween.to = shrinked ? m_ShrinkedScale : Vector3.one;
        m_Tween.Reset();
        m_Tween.enabled = true;
    }
}
