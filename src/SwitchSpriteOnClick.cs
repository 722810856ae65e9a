using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swaps to the clicked sprite on each click, and after m_DeactivateTime seconds swaps back to the
/// idle sprite.
/// </summary>
public class SwitchSpriteOnClick : InteractableObject
{
    SpriteRenderer m_Renderer;

    public Sprite m_IdleSprite;
    public Sprite m_ClickedSprite;

    /// <summary>
    /// Zero or less keeps the clicked sprite until something else changes it.
    /// </summary>
    public float m_DeactivateTime;

    protected override void Start()
    {
        base.Start();
        m_Renderer = GetComponent<SpriteRenderer>();
    }

    public override void ActionClick(Vector3 mousePosition)
    {
        base.ActionClick(mousePosition);
        // Stops a pending revert so that a new click restarts the full delay.
        StopAllCoroutines();

        m_Renderer.sprite = m_ClickedSprite;

        if (m_DeactivateTime <= 0)
            return;

        StartCoroutine(ResetSprite());
    }

    IEnumerator ResetSprite()
    {
        yield return new WaitForSeconds(m_DeactivateTime);
        m_Renderer.sprite = m_IdleSprite;
    }
}
