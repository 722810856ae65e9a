/*
 * On click, grows this object to 1.3 times its scale over 0.4 s, then plays a sound and particles,
 * shows the gifts and destroys itself.
 */
using UnityEngine;

public class GiftOpen : InteractableObject 
{
	public Transform[] m_Gifts;

	public override void ActionClick (Vector3 mousePosition)
	{
		base.ActionClick (mousePosition);

		// The gifts are moved out from under this object so that its Destroy leaves them in place.
		foreach(Transform g in m_Gifts)
			g.parent = transform.parent;

		TweenScale.Begin(gameObject,0.4f,new Vector3(1.3f,1.3f,1.3f),GrowDone);
	}

	void GrowDone()
	{
		App._Instance.m_Sounds.PlayOneShot(CustomSoundType.GiftOpen);

		Vector3 emmiterPos = this.transform.position;
		emmiterPos += new Vector3(0,0,0.1f);
		App._Instance.m_Particles.CreateParticle(ParticleType.GiftOpen,emmiterPos,2f);

		foreach(Transform m_Gift in m_Gifts)
		{
			m_Gift.gameObject.SetActive(true);
		}
		Destroy(gameObject,0.05f);
	}
}
