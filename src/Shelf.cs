/*
 * Each press toggles the shelf open or closed, playing its position tween forward to open and in
 * reverse to close.
 */
using UnityEngine;

public class Shelf : InteractableObject
{
    private TweenLocalPosition m_Tween;
    private bool m_Opened;
    protected override void Start()
    {
        base.Start();
        m_Tween = GetComponent<TweenLocalPosition>();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        m_Opened = !m_Opened;

        m_Tween.Play(m_Opened);
    }
}
