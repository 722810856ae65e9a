/*
 * Swaps the sprite to m_MountSprite when the mount visual is applied. Restores the sprite captured
 * at Start when the visual is reset, after the base handling in each case.
 */
using UnityEngine;

public class BandageMount : MountRefactor {
    private SpriteRenderer m_Renderer;
    private Sprite m_InitSprite;
    public Sprite m_MountSprite;
    // Use this for initialization
    protected override void Start () {
        base.Start();
        m_Renderer = GetComponent<SpriteRenderer>();
        m_InitSprite = m_Renderer.sprite;
    }
    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);
        m_Renderer.sprite = m_MountSprite;
    }
    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);
        m_Renderer.sprite = m_InitSprite;
    }
}
