/*
 * Each press moves to the next clip in turn, plays it and shows only the sprite at that index.
 */
using UnityEngine;

public class RobotMusicChange : InteractableObject
{
	public AudioClip[] m_Sounds;
	public SpriteRenderer[] m_Sprites;

	private int m_Index;

	private AudioSource m_Source;

	protected override void Start ()
	{
		m_Source = GetComponent<AudioSource>();

		base.Start();
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		
		// The index starts at 0, so with 3 clips the presses play 1, 2, 0 and so on.
		m_Index = (m_Index + 1) % m_Sounds.Length;

		m_Source.clip = m_Sounds[m_Index];

		m_Source.Play();

		for (int i = 0; i < m_Sprites.Length; i++)
		{
			m_Sprites[i].enabled = i == m_Index;
		}
	}

}
