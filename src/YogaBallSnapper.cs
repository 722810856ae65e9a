/*
 * Ball holder that cycles the snapped character through poses. Each snap advances a counter
 * through m_ColliderSettings, passes it to the character and its animator, and swaps in that
 * pose's box collider, saving the old one for release. The parent animator's Snapper bool tracks
 * whether something is held.
 */
using UnityEngine;

public class YogaBallSnapper : AnimationSnapper
{
    private int m_Random;
    public Rect[] m_ColliderSettings;
    private Rect m_InitColliderSettings;
    private Animator m_Animator;

    private void OnEnable()
    {
        m_Animator = transform.parent.GetComponent<Animator>();
        m_Animator.SetBool("Snapper", m_SnapObject != null);
    }

    public override void OnSnapped(Snapper g)
    {
        base.OnSnapped(g);

        m_Animator.SetBool("Snapper", true);

        // With three settings the index goes 1, 2, 0, 1 on successive snaps, starting at 1 because
        // the field begins at 0.
        m_Random = (m_Random + 1) % m_ColliderSettings.Length;
        g.GetComponent<Character>().m_YogaBallIndex = m_Random;
        g.GetComponent<Character>().m_Animator.SetInteger("YogaBallIndex", m_Random);

        var col = g.GetComponent<BoxCollider2D>();
        m_InitColliderSettings = new Rect(col.offset.x, col.offset.y, col.size.x, col.size.y);
        col.offset = new Vector2(m_ColliderSettings[m_Random].x, m_ColliderSettings[m_Random].y);
        col.size = new Vector2(m_ColliderSettings[m_Random].width, m_ColliderSettings[m_Random].height);
    }

    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);
        m_Animator.SetBool("Snapper", false);

        var col = g.GetComponent<BoxCollider2D>();
        col.offset = new Vector2(m_InitColliderSettings.x, m_InitColliderSettings.y);
        col.size = new Vector2(m_InitColliderSettings.width, m_InitColliderSettings.height);
    }
}
