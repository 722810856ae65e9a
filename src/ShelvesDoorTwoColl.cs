/*
 * Door that toggles on press: both colliders follow the open state, the tween plays forward or
 * back, and the close sound starts 0.4 seconds late.
 */
using UnityEngine;

public class ShelvesDoorTwoColl : InteractableObject {

	public bool m_Open;
	public Collider2D m_Coll1;
	public Collider2D m_Coll2;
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
		m_Coll2.enabled = m_Coll1.enabled = m_Open;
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
