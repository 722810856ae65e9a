/*
 * An animating mount that shows one of three sprites: the picked one while pressed, and on release
 * the mounted or ground one, depending on whether it is mounted.
 */
using UnityEngine;

public class Magazine : AnimatingMount {

	public SpriteRenderer[] m_Sprites;

	enum SpriteType
	{
		Ground,
		Picked,
		Mounted
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);

		EnableSprite (SpriteType.Picked);

	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp (mousePosition);

		EnableSprite (m_IsMounted ? SpriteType.Mounted : SpriteType.Ground);
	}

	/// <summary>
	/// Expects m_Sprites ordered ground, picked, mounted; exactly one of the three ends up enabled.
	/// </summary>
	void EnableSprite(SpriteType type)
	{
		m_Sprites [0].enabled = type == SpriteType.Ground;
		m_Sprites [1].enabled = type == SpriteType.Picked;
		m_Sprites [2].enabled = type == SpriteType.Mounted;
	}
}
