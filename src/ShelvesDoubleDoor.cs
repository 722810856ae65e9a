/*
 * One of a pair of doors that share a collider. Pressing toggles this door, and the collider stays
 * enabled while either door is open.
 */
using UnityEngine;

public class ShelvesDoubleDoor : InteractableObject {

	public bool m_Open;
	public Collider2D m_Coll;
	public ShelvesDoubleDoor m_OtherDoor;
	public AudioClip m_SoundOpen;
	public AudioClip m_SoundClose;
	private AudioSource m_Audio;

	protected override void Start()
	{
		base.Start();
		m_Audio = GetComponent<AudioSource>();
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		m_Open = !m_Open;
		// m_OtherDoor must be set; the collider turns off only when both doors are closed.
		if (!m_Open && !m_OtherDoor.m_Open)
			m_Coll.enabled = false;
		else m_Coll.enabled = true;
		GetComponent<UITweener>().Play(m_Open);
		if (m_Open)
		{
			m_Audio.clip = m_SoundOpen;
			m_Audio.Play();
		}
		else
		{
			m_Audio.clip = m_SoundClose;
			m_Audio.PlayDelayed(0.4f);
		}
	}
}
