/*
 * While a patient is snapped to the bed, swaps the patient's box collider offset and size for
 * m_ColliderSettings and stretches the blanket. On release it restores the saved collider and
 * shrinks the blanket. At snap the patient's pose blend is set from the height button's m_Value.
 */
using UnityEngine;

public class SurgeryBedSnapper : AnimationSnapper {

	public GameObject m_Blanket;
	public string m_BlendName;
	public ResonanceChairHorizontal m_Button;
	public Rect m_ColliderSettings;
	private Rect m_InitColliderSettings;

	protected override void Start()
	{
		base.Start();
		// An object already snapped at start gets the bed collider as well, and its own collider
		// is saved so a later release can restore it.
		if(m_SnapObject != null)
		{
			BoxCollider2D b = m_SnapObject.GetComponent<BoxCollider2D>();
			m_InitColliderSettings = new Rect(b.offset.x, b.offset.y, b.size.x, b.size.y);
			b.offset = new Vector2(m_ColliderSettings.x, m_ColliderSettings.y);
			b.size = new Vector2(m_ColliderSettings.width, m_ColliderSettings.height);
		}
	}

	public override void OnSnapped(Snapper g)
	{
		g.GetComponent<Animator>().SetFloat(m_BlendName, m_Button.m_Value);
		base.OnSnapped(g);
		BoxCollider2D b = g.GetComponent<BoxCollider2D>();
		// The Rect holds the offset in x,y and the size in width,height. Only one copy is kept, so
		// it stores the collider of the most recently snapped object.
		m_InitColliderSettings = new Rect(b.offset.x, b.offset.y, b.size.x, b.size.y);
		b.offset = new Vector2(m_ColliderSettings.x, m_ColliderSettings.y);
		b.size = new Vector2(m_ColliderSettings.width, m_ColliderSettings.height);
		if(m_Blanket)
		{
			m_Blanket.transform.localScale = new Vector3(1, 1.2f, 1);
		}
	}

	public override void OnReleased(Snapper g)
	{
		base.OnReleased(g);
		BoxCollider2D b = g.GetComponent<BoxCollider2D>();
		b.offset = new Vector2(m_InitColliderSettings.x, m_InitColliderSettings.y);
		b.size = new Vector2(m_InitColliderSettings.width, m_InitColliderSettings.height);
		if(m_Blanket)
		{
			m_Blanket.transform.localScale = new Vector3(1, 0.78f, 1);
		}
	}
}
