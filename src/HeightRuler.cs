/*
 * Turns a draggable marker's vertical place within its inherited movement bounds into a displayed
 * height value, and plays a drag sound whose volume follows how fast it moves. The audio source is
 * enabled on press and disabled on release, so the sound is heard only while it is held.
 */
using UnityEngine;

public class HeightRuler : MovingObject {

	public float m_HeightValue;
	public TextMesh m_Text;
	public AudioSource m_Audio;

	private Vector3 m_LastPosition;
	private Vector3 m_LastPositionSound;
	private float m_SoundVolume;

	protected override void Start()
	{
		base.Start ();

		CalcHeight ();

		m_Audio = GetComponent<AudioSource>();
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);

		m_Audio.enabled = true;
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp (mousePosition);

		m_Audio.enabled = false;
	}

	public override void ActionStay(Vector3 mousePosition)
	{
		base.ActionStay (mousePosition);

		CalcHeight ();

		// Speed in units per second, measured from the position stored at the end of the previous
		// stay frame.
		Vector3 distance = (transform.position - m_LastPositionSound) / Time.deltaTime;

		// Eases the volume 30% of the way toward speed/10 (capped at 1) each frame; e.g. speed 5
		// from volume 0 gives 0.15, which the clamp below keeps, since it caps at 0.25.
		m_SoundVolume += (Mathf.Min((distance.magnitude / 10f),1) - m_SoundVolume) * 0.3f;
		m_SoundVolume = Mathf.Clamp (m_SoundVolume, 0, 0.25f);

		m_Audio.volume = m_SoundVolume;

		m_LastPositionSound = transform.position;
	}

	public void CalcHeight()
	{
		float height = m_MaxXY.y - m_MinXY.y;
		float posY = (gameObject.transform.position.y - m_MinXY.y);
		// Maps the bottom bound to 0 and the top bound to 2; e.g. bounds 4 units apart with the
		// marker 1 unit up gives ((100*1/4)*2)/100 = 0.5.
		m_HeightValue = ((100f * posY / height) * 2)/100;

		m_Text.text = m_HeightValue.ToString("0.00");
	}
}
