/*
 * A shop cart whose bag holder swings up while the cart is held and back down when it is released.
 * The swing-down is skipped when an ArmsUpMount is present and a character trigger is among the
 * registered up-event objects, so the bag stays up in that case.
 */
using UnityEngine;

public class ShopCart : Snapper 
{
	private TweenRotation m_RotationTween;

	protected override void Start()
	{
		m_RotationTween = this.transform.Find("ShopBagHolder").GetComponent<TweenRotation>();
		base.Start();
	}
	public override void ActionDown (Vector3 mousePosition)
	{
		// Rotation is zeroed first, so the holder's swing starts from an upright cart.
		this.transform.localEulerAngles = Vector3.zero;
		AnimateHolder(true);
		base.ActionDown (mousePosition);
	}
	public override void ActionUp (Vector3 mousePosition)
	{
		if(GetComponent<ArmsUpMount>() != null)
		{
			bool b = false;
			// Looks for a CharacterTrigger among the objects registered in m_ExtraUpEvent.
			foreach (GameObject c in GetComponent<InteractableObject>().m_ExtraUpEvent.Keys)
			{
				if(c.GetComponent<CharacterTrigger>())
				{
					b = true;
		}
			}
			if(b == false)
			{
		AnimateHolder(false);
			}

		}else{
		AnimateHolder(false);
		}
		base.ActionUp (mousePosition);
	}
	void AnimateHolder(bool pickup)
	{
		// Pickup rotates the holder from 0 to 90 degrees on z, and a drop goes from 90 back to 0.
		m_RotationTween.from = pickup ? Vector3.zero : new Vector3(0, 0, 90);
		m_RotationTween.to = pickup ? new Vector3(0, 0, 90) : Vector3.zero;
		m_RotationTween.Reset();
		m_RotationTween.enabled = true;
	}
}
