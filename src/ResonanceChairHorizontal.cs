/*
 * Moves a chair along an animation clip while held. Each frame the normalized position m_Value
 * steps toward 0 or 1 and drives both the clip and the snapped character's blend value. At either
 * end the looping sound stops once per hold, with a snap sound and particles if m_ParticlePos is
 * set. On release near an end the direction flips, so the next hold moves the other way.
 */
using UnityEngine;

public class ResonanceChairHorizontal : InteractableObject {

	/// <summary>
	/// The numeric values are the targets for m_Value: Down pulls it to 0 and Up pulls it to 1.
	/// </summary>
	public enum MoveDirection {
		Down = 0,
		Up
	}
	public MoveDirection m_MovingDirection = MoveDirection.Up;
	public int m_AnimLayer;
	public Animator m_Anim;
	public string m_AnimName = "Height";
	public float m_Speed = 0.1f;
	public float m_Value = 0.1f;
	public AnimationSnapper m_Snapper;
	public string m_BlendName;
	public ResonanceButton m_Resonance;
	private bool m_TriggeredHeal;
	private AudioSource m_Audio;
	private bool m_Limit;
	public GameObject m_ParticlePos;


	/// <summary>
	/// Reapplies the stored position on re-enable, so the clip and the character pose match
	/// m_Value.
	/// </summary>
	void OnEnable()
	{
		if (m_Anim)
			m_Anim.Play(m_AnimName, m_AnimLayer, m_Value);
		if (m_Snapper && m_Snapper.m_SnapObject != null)
			m_Snapper.m_SnapObject.GetComponent<Animator>().SetFloat(m_BlendName, m_Value);
	}

	protected override void Start()
	{
		base.Start();
		m_Anim.Play(m_AnimName, m_AnimLayer, m_Value);
		m_Audio = GetComponent<AudioSource>();
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		m_Audio.Play();
	}

	public override void ActionStay(Vector3 mousePosition)
	{
		base.ActionStay(mousePosition);

		// MoveTowards lands exactly on 0 or 1, which lets the equality check below work. Example:
		// m_Speed 0.1 at 60 fps moves about 0.0017 per frame, so a full run takes ten seconds of
		// holding.
		m_Value = Mathf.MoveTowards(m_Value, (float)m_MovingDirection, m_Speed * Time.deltaTime);
		m_Anim.Play(m_AnimName, m_AnimLayer, m_Value);
		if (m_Value == 1 || m_Value == 0)
		{
			if (!m_Limit)
			{
				m_Audio.Stop();
				if (m_ParticlePos != null)
				{
					App._Instance.m_Sounds.PlayOneShot(CustomSoundType.SnapSound);
					App._Instance.m_Particles.CreateParticle(ParticleType.ClothesWear, m_ParticlePos.transform.position, 2);
				}
				m_Limit = true;
			}
		}
		if (m_Snapper != null && m_Snapper.m_SnapObject != null)
		{
			Character c = m_Snapper.m_SnapObject.GetComponent<Character>();
			if (m_BlendName != string.Empty)
				c.m_Animator.SetFloat(m_BlendName, m_Value);
			if (m_Resonance != null && m_Resonance.m_On)
			{
				// Healing happens at most once per hold, only on the horizontal resonance bed,
				// with the button on and m_Value past 0.3; m_TriggeredHeal resets on release.
				if (m_AnimName == "ResosanceBedHorizontal")
				{
					if (m_Value > 0.3f)
					{
						if (!m_TriggeredHeal)
						{
							if (m_Snapper.m_SnapObject.GetComponent<Character>().m_SickMode.m_IsSick)
							{
								m_TriggeredHeal = true;
								c.m_SickMode.Heal(ConditionType.BrokenHead);
							}
						}
					}
				}
			}
		}
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		m_Audio.Stop();
		// The direction flips only near an end, so stopping midway keeps it and the next hold
		// continues the same way.
		if (m_Value > 0.95f)
		{
			m_MovingDirection = MoveDirection.Down;
		}
		if (m_Value < 0.05f)
		{
			m_MovingDirection = MoveDirection.Up;
		}
		base.ActionUp(mousePosition);
		m_TriggeredHeal = false;
		m_Limit = false;
	}
}
