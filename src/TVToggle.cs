/*
 * Toggles the TV on release by playing the matching sound and switching the TVScreen on this
 * object. m_On flips after the screen changes, so it then matches the screen.
 */
using UnityEngine;

public class TVToggle : InteractableObject {

	private AudioSource m_Audio;
	public bool m_On;
	public AudioClip m_SoundOn;
	public AudioClip m_SoundOff;
	
	protected override void Start()
	{
		base.Start();
		m_Audio = GetComponent<AudioSource>();
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
		if (m_On)
		{
			m_Audio.clip = m_SoundOff;
			m_Audio.Play();
			GetComponent<TVScreen>().TurnOff();
		}
		else
		{
			m_Audio.clip = m_SoundOn;
			m_Audio.Play();
			GetComponent<TVScreen>().TurnOn();
		}
		m_On = !m_On;
	}
}
