/*
 * A clickable holder that, when not mounted, pops its first child pill out onto the current floor.
 * The pill is reparented, tweened up by m_PopOffsetY and has its scale tween enabled, and a sound
 * and particles play. Clicking is allowed only when the attached MovingObject allows it.
 */
using UnityEngine;

public class MedsLeaf : InteractableObject {

	private MovingObject m_MovingObject;
	public float m_PopOffsetY = 0.3f;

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

		if (!GetComponent<ArmsUpMount> ().m_IsMounted && transform.childCount > 0) 
		{
			GameObject pill = transform.GetChild (0).gameObject;

			// Reparenting first makes the pop offset below apply in the floor's local space.
			pill.transform.SetParent (App._Instance.m_Camera.GetCurrentFloorObject().transform);

			Vector3 pos = new Vector3(pill.transform.localPosition.x, pill.transform.localPosition.y + m_PopOffsetY,pill.transform.localPosition.z);

			TweenLocalPosition.Begin(pill, 0.3f,pos);

			// This down handler removes the pop tween once the pill is grabbed, so it cannot keep
			// moving the pill, then unregisters itself.
			pill.GetComponent<InteractableObject>().AddEvent(ActionType.Down, pill.gameObject, 
				delegate 
				{
					Destroy(pill.GetComponent<TweenLocalPosition>());
					pill.GetComponent<InteractableObject>().RemoveEvent(ActionType.Down, pill.gameObject);
				}
			, 1);

			pill.GetComponent<TweenScale> ().eventReceiver = pill;
			pill.GetComponent<TweenScale> ().enabled = true;

			App._Instance.m_Sounds.PlayOneShot(CustomSoundType.SnapSound);

			App._Instance.m_Particles.CreateParticle(ParticleType.ClothesWear, pill.transform.position + new Vector3(0,0,-0.1f), 2);
		}
	}
}
