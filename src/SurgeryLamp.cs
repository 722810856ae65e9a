/*
 * Lamp whose light follows it every frame: the light circle sits at the lamp plus m_Offset,
 * clamped to a box, and the rotating element points at the circle. The light is switched either
 * while held, when m_ActiveOnDown is set, or by toggling on click. Each path updates m_On, the
 * sounds, the light, the circle and the optional effect together. The optional laser sound comes
 * from a child named Sound.
 */
using UnityEngine;

public class SurgeryLamp : InteractableObject {

	public PolygonBuilding m_Light;
	public Transform m_LightCircle;
	public GameObject m_Effect;
	public Transform m_ClampPosMin;
	public Transform m_ClampPosMax;
	public Transform m_RotatingElement;
	public Vector3 m_Offset;
	public bool m_On;
	public AudioClip m_SoundOn;
	public AudioClip m_SoundOff;
	private AudioSource m_Audio;
	private AudioSource m_LaserSound;
	public bool m_ActiveOnDown;

	/// <summary>
	/// Brings the laser sound back in line with m_On on re-enable; it is null until Start finds it.
	/// </summary>
	void OnEnable()
	{
		if(m_LaserSound)
		{
			if(m_On)
				m_LaserSound.Play();
			else
				m_LaserSound.Stop();
		}
	}

	protected override void Start()
	{
		base.Start();
		RotateTowardsTable();
		SetLightPosition();
		// Builds the light mesh once so it exists even when off; Update rebuilds it only while on.
		m_Light.OptimizedMeshCreation(m_Light.m_GroundVertexes, true);
		m_Light.gameObject.SetActive(m_On);
		m_LightCircle.gameObject.SetActive(m_On);
		if (m_Effect != null)
			m_Effect.SetActive(m_On);
		m_Audio = GetComponent<AudioSource>();
		if(transform.Find("Sound"))
		{
			m_LaserSound = transform.Find("Sound").GetComponent<AudioSource>();
		}
	}

	public void Update()
	{
		// Rotation runs first, so it aims at the circle position set in the previous frame.
		RotateTowardsTable();
		SetLightPosition();
		if (m_On)
			m_Light.OptimizedMeshCreation(m_Light.m_GroundVertexes, true);
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		if (!m_ActiveOnDown)
			return;
		m_On = true;
		m_Audio.clip = m_SoundOn;
		m_Audio.Play();
		if(m_LaserSound != null)
		{
			m_LaserSound.Play();
		}
		m_Light.gameObject.SetActive(true);
		m_LightCircle.gameObject.SetActive(true);
		if (m_Effect != null)
			m_Effect.SetActive(true);
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
		if (!m_ActiveOnDown)
			return;
		m_On = false;
		m_Audio.clip = m_SoundOff;
		m_Audio.Play();
		if(m_LaserSound != null)
		{
			m_LaserSound.Stop();
		}
		m_Light.gameObject.SetActive(false);
		m_LightCircle.gameObject.SetActive(false);
		if(m_Effect != null)
			m_Effect.SetActive(false);
	}

	public override void ActionClick(Vector3 mousePosition)
	{
		base.ActionClick(mousePosition);
		// Click mode and hold mode exclude each other: each handler returns early when the other
		// mode is set.
		if (m_ActiveOnDown)
			return;
		m_On = !m_On;
		m_Audio.clip = m_On ? m_SoundOn : m_SoundOff;
		m_Audio.Play();
		if(m_LaserSound != null)
		{
			if(m_On)
				m_LaserSound.Play();
			else
				m_LaserSound.Stop();
		}
		m_Light.gameObject.SetActive(m_On);
		m_LightCircle.gameObject.SetActive(m_On);
		if (m_Effect != null)
			m_Effect.SetActive(m_On);
	}

	void SetLightPosition()
	{
		// The z comes from the circle itself, so only x and y follow the lamp.
		Vector3 pos = new Vector3(transform.position.x, transform.position.y, m_LightCircle.position.z) + m_Offset;
		// The box spans the positions of the min and max marker transforms.
		pos.x = Mathf.Clamp(pos.x, m_ClampPosMin.position.x, m_ClampPosMax.position.x);
		pos.y = Mathf.Clamp(pos.y, m_ClampPosMin.position.y, m_ClampPosMax.position.y);
		m_LightCircle.transform.position = pos;
	}

	void RotateTowardsTable()
	{
		float AngleRad = Mathf.Atan2(m_LightCircle.transform.position.y - transform.position.y, m_LightCircle.transform.position.x - transform.position.x);
		// Adding 90 points the element's local down axis at the circle. Example: a circle straight
		// below gives atan2 = -90 degrees, so the rotation is 0.
		float angle = (180 / Mathf.PI) * AngleRad;
		m_RotatingElement.rotation = Quaternion.Euler(0, 0, angle + 90);
	}
}
