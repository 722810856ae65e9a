/*
 * Shows m_Sprite while pressed and puts back the sprite recorded in Start on release.
 */
using UnityEngine;

public class SwitchSpriteOnDown : InteractableObject {
    public Sprite m_Sprite;
    SpriteRenderer m_Renderer;
    Sprite m_InitSprite;

    protected override void Start () {
        base.Start();
        m_Renderer = GetComponent<SpriteRenderer>();
        m_InitSprite = m_Renderer.sprite;
    }

    public override void ActionDown (Vector3 mousePosition) {
        base.ActionDown(mousePosition);
        SetDownSprite();
    }
    public override void ActionUp (Vector3 mousePosition) {
        InteractableObject iObject = GetComponents<InteractableObject>()[0];
        // The starting sprite returns only when GetClosestEvent finds nothing in the
        // m_ExtraUpEvent list of the first InteractableObject on this object, which may be a
        // component other than this one.
        if(GetClosestEvent(ref iObject.m_ExtraUpEvent, false, false) == null)
            SetInitSprite();
        base.ActionUp(mousePosition);
    }

    public void SetDownSprite () {
        m_Renderer.sprite = m_Sprite;
    }
    public void SetInitSprite () {
        m_Renderer.sprite = m_InitSprite;
    }
}
