/*
 * A pack that, when clicked while not mounted, starts its scale tween with itself as the event
 * receiver. Explode plays a sound, releases m_Object onto the current floor with gravity at
 * m_Scale, spawns particles and destroys the pack.
 */
using UnityEngine;

public class OpenablePack : InteractableObject {

	public GameObject m_Object;
	public Vector3 m_Scale;

	private MovingObject m_MovingObject;

	protected override void Start()
	{
		base.Start ();

		m_MovingObject = GetComponent<MovingObject>();
	}

	public override bool CanClick ()
	{
		return m_MovingObject.CanClick();
	}

	public override void ActionClick (Vector3 mousePosition)
	{
		base.ActionClick (mousePosition);

		if (!GetComponent<ArmsUpMount> ().m_IsMounted) 
		{
			GetComponent<TweenScale> ().eventReceiver = gameObject;
			GetComponent<TweenScale> ().enabled = true;
		}
	}

	private void Explode()
	{
		App._Instance.m_Sounds.PlayOneShot(CustomSoundType.SnapSound);

		m_Object.GetComponent<InteractableObject> ().m_Floor = m_Floor;
		m_Object.GetComponent<GravityObject> ().EnableGravity (true);

		m_Object.transform.SetParent (App._Instance.m_Camera.GetCurrentFloorObject().transform);
		m_Object.SetActive (true);

		m_Object.GetComponent<GravityObject> ().ActionUp (Input.mousePosition);

		m_Object.transform.localScale = m_Scale;

		App._Instance.m_Particles.CreateParticle (ParticleType.ClothesWear, transform.position, 2);

		// m_Object is not destroyed with the pack because it was reparented to the floor above.
		Destroy (gameObject);
	}
}
