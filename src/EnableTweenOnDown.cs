/*
 * Each press flips a toggle and plays this GameObject's UITweener forward or in reverse to match
 * it.
 */
using UnityEngine;

public class EnableTweenOnDown : InteractableObject 
{
    UITweener m_Tween;

    public bool m_Toggle;

    protected override void Start()
    {
        base.Start();

        m_Tween = GetComponent<UITweener>();
    }    

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionClick(mousePosition);

        m_Toggle = !m_Toggle;
        m_Tween.Play(m_Toggle);
    }

}
