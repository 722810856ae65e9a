/*
 * A custom parent-animation snapper for stretchers. While an object is snapped, it swaps that
 * object's BoxCollider2D for m_ColliderSettings and copies the Character's radius limit and
 * floor-change lock onto this snapper's own gravity object. On release it restores the saved
 * collider and clears both limits. The snapped object must carry a BoxCollider2D and a Character.
 */
using UnityEngine;

public class StretchersAnimationSnapper : CustomParentAnimationSnapper 
{
	public string m_StateName2;

	private string m_LastState;

    public Rect m_ColliderSettings;
    private Rect m_InitColliderSettings;
	
    public override string GetStateName(bool Snap)
    {
		// The Snap flag is ignored; every call returns m_StateName2.
		m_LastState = m_StateName2;
		return m_LastState;
    }

    public override void OnSnapped(Snapper g)
	{
		base.OnSnapped(g);
        BoxCollider2D bc2 = g.GetComponent<BoxCollider2D>();
        // The Rect stores offset in x and y and size in width and height; OnReleased restores from
        // it, so releases must pair with the latest snap.
        m_InitColliderSettings = new Rect(bc2.offset.x, bc2.offset.y, bc2.size.x, bc2.size.y);
        bc2.offset = new Vector2(m_ColliderSettings.x, m_ColliderSettings.y);
        bc2.size = new Vector2(m_ColliderSettings.width, m_ColliderSettings.height);
        if (g.GetComponent<Character>().m_LimitRadius)
        {
            m_GravityObject.m_Radius = g.GetComponent<Character>().m_Radius;
            m_GravityObject.m_CenterObj = g.GetComponent<Character>().m_CenterObj;
            m_GravityObject.LimitRadius(true);
            m_GravityObject.m_LimitRadius = true;
        }
      
        if (!g.GetComponent<Character>().m_CanChangeFloor)
        {
            // The lock is only ever added here; OnReleased lifts it unconditionally.
            m_GravityObject.m_CanChangeFloor = false;
        }
    }

    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);
        BoxCollider2D bc2 = g.GetComponent<BoxCollider2D>();
        bc2.offset = new Vector2(m_InitColliderSettings.x, m_InitColliderSettings.y);
        bc2.size = new Vector2(m_InitColliderSettings.width, m_InitColliderSettings.height);
        m_GravityObject.LimitRadius(false);
        m_GravityObject.m_LimitRadius = false;
        m_GravityObject.m_CanChangeFloor = true;
    }
}
