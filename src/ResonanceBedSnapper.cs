/*
 * Bed holder that, on snap, shows m_XraySprite and swaps the object's BoxCollider2D offset and
 * size to m_ColliderSettings, saving the old values for release. If the scanner is on and its
 * slider value is above 0.3, a sick snapped Character is healed of BrokenHead. Start replays the
 * snap for an object already in place.
 */
using UnityEngine;

public class ResonanceBedSnapper : AnimationSnapper
{
    /// <summary>
    /// x and y give the collider offset, and width and height give its size.
    /// </summary>
    public Rect m_ColliderSettings;
    /// <summary>
    /// Holds a single saved collider shape, which is overwritten on each snap and written back on
    /// release.
    /// </summary>
    Rect m_InitColliderSettings;
    public GameObject m_XraySprite;
    public ResonanceButton m_Resonance;
    public ResonanceChairHorizontal m_Button;

    protected override void Start()
    {
        base.Start();

        if(m_SnapObject != null)
        {
            OnSnapped(m_SnapObject);
        }
    }

	public override void OnSnapped(Snapper g)
    {
        base.OnSnapped(g);

        if(m_Resonance.m_On)
        {
            if(m_Button.m_Value > 0.3f)
            {
                if(m_SnapObject.GetComponent<Character>().m_SickMode.m_IsSick)
                {
                    g.GetComponent<Character>().m_SickMode.Heal(ConditionType.BrokenHead);
                }
            }
        }

        m_XraySprite.SetActive(true);

        BoxCollider2D b = g.GetComponent<BoxCollider2D>();

        m_InitColliderSettings = new Rect(b.offset.x, b.offset.y, b.size.x, b.size.y);

        b.offset = new Vector2(m_ColliderSettings.x, m_ColliderSettings.y);
        b.size = new Vector2(m_ColliderSettings.width, m_ColliderSettings.height);
    }

    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);

        m_XraySprite.SetActive(false);

        BoxCollider2D b = g.GetComponent<BoxCollider2D>();

        b.offset = new Vector2(m_InitColliderSettings.x, m_InitColliderSettings.y);
        b.size = new Vector2(m_InitColliderSettings.width, m_InitColliderSettings.height);
    }

    
}
