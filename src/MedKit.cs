/*
 * A holder that opens and closes on click, lifts up when pressed while closed, and accepts snapped
 * InMedKitPosition items only while open. A click toggles the lid animation and the closed
 * collider and plays the open sound, or the close sound after 0.3 seconds. Opening also lays the
 * kit down, which hides the mount object and shows the unmounted objects, the reverse of lifting
 * up. Snapped items are parented under SnapParent and tween into place over 0.4 seconds.
 */
using UnityEngine;

public class MedKit : SnapperHolder {

	public bool m_LiftedUp;

	private MedKitMount m_Mount;
	public bool m_Open;
	private Animator m_Animator;
	private GameObject m_ClosedCollider;
	private Transform m_SnapParent;

	public AudioClip m_SoundOn;
	public AudioClip m_SoundOff;
	private AudioSource m_Audio;

	protected override void Start()
	{
		base.Start ();

		m_Animator = transform.Find ("TopScale/Top").GetComponent<Animator> ();
		m_ClosedCollider = transform.Find ("TopCollider").gameObject;
		m_SnapParent = transform.Find ("SnapParent");

		m_Mount = GetComponent<MedKitMount> ();

		m_Audio = GetComponent<AudioSource>();
	}

	public override void ActionClick(Vector3 mousePosition)
	{
		base.ActionClick (mousePosition);

		// The toggle runs only when no extra up events are registered.
		if (m_ExtraUpEvent.Count == 0) 
		{
			m_Open = !m_Open;

			if(m_Open)
				LayDown();

			m_Animator.SetBool ("Open", m_Open);
			m_ClosedCollider.SetActive(!m_Open);

			if(m_Open)
			{
				m_Audio.clip = m_SoundOn;
				m_Audio.Play();
			}
			else
			{
				m_Audio.clip = m_SoundOff;
				m_Audio.PlayDelayed(0.3f);
			}
		}
	}

	protected override void OnTriggerEnter2D(Collider2D c)
	{
		// A closed kit takes no items.
		if(!m_Open)
		{
			return;
		}

		InMedKitPosition imp = c.GetComponent <InMedKitPosition> ();
		if (imp == null)
			return;

		if (!imp.m_Pressed)
			return;

		if (HasChild (imp.transform))
			return;

		// Ignores the collider this kit is itself parented to.
		if (transform.parent == c.transform)
			return;

		AddSnappEvent (imp);
	}
	
	protected override void MoveToHolder(GameObject g, Vector3 offset = default(Vector3),bool fast = false)
	{
		// The item's bottom centre is taken off the kit position; e.g. kit at (1,2,0) and m_Center
		// (0,-0.5,0) with no offset gives (1,2.5,0).
		Vector3 offsetPos = transform.position - g.GetComponent<ObjectBottom> ().m_Center + offset;

		// PlaySnapSound runs when the move tween finishes.
		TweenPosition.Begin (
			g, 
			0.4f, 
			offsetPos, 
			g.transform.position,
			new UITweener.OnFinished(PlaySnapSound), 
			UITweener.Method.EaseInOut
		);

		TweenRotation.Begin (g,0.4f, g.GetComponent<InMedKitPosition>().m_RotateOffset);

		g.transform.SetParent(m_SnapParent);
	}

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);

		if (!m_Open) 
		{
			LiftUp ();
		}
	}

	public override void ActionUp (Vector3 mousePosition)
	{
		base.ActionUp (mousePosition);
	}

	void LiftUp()
	{
		m_LiftedUp = true;

		m_Mount.m_MountObject.SetActive (true);

		foreach(GameObject g in m_Mount.m_UnMountObjects)
		g.SetActive (false);

	}

	void LayDown()
	{
		m_LiftedUp = false;

		m_Mount.m_MountObject.SetActive(false);

		foreach(GameObject g in m_Mount.m_UnMountObjects)
		g.SetActive (true);

	}
}
