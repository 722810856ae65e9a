/*
 * Phone that switches between a ground sprite and a held sprite and makes its mounted character
 * talk. Mounting plays Talk, resetting plays Neutral, and re-enabling while mounted starts Talk
 * again.
 */
using UnityEngine;

public class Smartphone : AnimatingMirrorMount {

	enum SpriteType
	{
		Ground,
		Picked
	}

	public SpriteRenderer[] m_Sprites;

	void OnEnable()
	{
		if (m_IsMounted)
		{
			m_Trigger.m_Parent.PlayFacialExpression(ExpressionType.Talk, default(Color), false);
		}
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		EnableSprite(SpriteType.Picked);
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
		// After release, a mounted phone keeps the held sprite.
		EnableSprite(m_IsMounted ? SpriteType.Picked : SpriteType.Ground);
	}

	/// <summary>
	/// m_Sprites[0] is the ground sprite and m_Sprites[1] the held one; exactly one of them is
	/// shown.
	/// </summary>
	private void EnableSprite(SpriteType type)
	{
		m_Sprites[0].enabled = type == SpriteType.Ground;
		m_Sprites[1].enabled = type == SpriteType.Picked;
	}

	public override void ApplyMountVisual(CharacterTrigger ct)
	{
		base.ApplyMountVisual(ct);
		ct.m_Parent.PlayFacialExpression(ExpressionType.Talk, default(Color), false);
	}

	public override void ResetVisual(CharacterTrigger ct)
	{
		base.ResetVisual(ct);
		ct.m_Parent.PlayFacialExpression(ExpressionType.Neutral, default(Color), false);
	}
}
