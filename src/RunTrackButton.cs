/*
 * A button that cycles a target speed through 0 to 4 on each press and eases the current speed
 * toward it in a coroutine. The current speed drives the character's RunTrackSpeed animator value,
 * and a texture scroll speed is eased toward a fixed value for each level. Each press also plays
 * an emotion, turns wind particles on only at level 4, picks a clip and volume by whether a
 * character is set, and has the heart clip recheck its sounds.
 */
using UnityEngine;
using System.Collections;

public class RunTrackButton : InteractableObject {

	public float m_TargetSpeed;
	private Coroutine m_Process;
	private Character m_Character;
	public float m_CurrentSpeed;
	public MoveUV m_TextureOffset;

	public AudioClip[] m_AClips;
	public AudioSource m_Audio;

	public HeartBeatClip m_HeartClip;

	public ParticleSystem m_WindParticle;

	protected override void Start()
	{
		base.Start ();
		m_Audio = GetComponent<AudioSource>();
			m_Process = StartCoroutine(ChangeSpeed(m_TargetSpeed));
	}

	public void SetCharacter(Character c)
	{
		m_Character = c;
	}

	public void ApplySpeed()
	{
		if (m_Character == null)
		{
			return;
		}

		m_Character.m_Animator.SetFloat("RunTrackSpeed", m_CurrentSpeed);
	}

	IEnumerator ChangeSpeed(float target)
	{
		float speed = 0;
		
		// Moves 5 units per second until it equals the target; e.g. going from 0 to 2 takes 0.4
		// seconds.
		while(target != m_CurrentSpeed)
		{
			m_CurrentSpeed = Mathf.MoveTowards (m_CurrentSpeed, target, Time.deltaTime * 5);
			speed = 0; 

			// Scroll speed by rounded level: 1 gives -3, 2 gives -9, 3 gives -11, 4 gives -16, and
			// any other level gives 0.
			if (Mathf.RoundToInt(target) == 1)
			{
				speed = -3f;
			}

			if (Mathf.RoundToInt(target) == 2)
			{
				speed = -9;
			}

			if (Mathf.RoundToInt(target) == 3)
			{
				speed = -11;
			}

			if (Mathf.RoundToInt(target) == 4)
			{
				speed = -16;
			}

			m_TextureOffset.m_Speed = Mathf.MoveTowards(m_TextureOffset.m_Speed, speed ,Time.deltaTime * 10);
			ApplySpeed();
			yield return null;
		}

		// The scroll eases at only 10 per second, so it is set to the level's value once the speed
		// has arrived.
		m_TextureOffset.m_Speed = speed;
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);

		m_TargetSpeed++;

		// Wraps 5 back to 0, so presses cycle 0, 1, 2, 3, 4, 0.
		m_TargetSpeed = m_TargetSpeed % 5;

        if (m_TargetSpeed == Mathf.RoundToInt(3) || m_TargetSpeed == Mathf.RoundToInt(2) || m_TargetSpeed == Mathf.RoundToInt(1))
        {
            if (m_Character)
            {
                m_Character.PlayFacialExpression(ExpressionType.Wow, default(Color), false);
            }
        }

		if (m_TargetSpeed == Mathf.RoundToInt(4))
		{
            if (m_Character)
            {
                m_Character.PlayFacialExpression(ExpressionType.Laugh, default(Color), false);
            }
            m_WindParticle.Play();
		}
		else
		{
			m_WindParticle.Stop();
		}
		ChooseSound();
		m_HeartClip.CheckSounds ();

		// Stopping the running ease first keeps two coroutines from pulling m_CurrentSpeed toward
		// different targets.
		if(m_Process!=null)
		StopCoroutine(m_Process);

		m_Process = StartCoroutine(ChangeSpeed(m_TargetSpeed));
	}

	public void ChooseSound()
	{
		if(m_Audio==null)
		{
			m_Audio=GetComponent<AudioSource> ();
		}

		// Clips come in pairs per level: index (level-1)*2 with a character and the next index
		// without one; e.g. level 3 uses 4 or 5. At level 0 the clip is left as it is.
		if(m_TargetSpeed!=0)
			if(m_Character)
				m_Audio.clip = m_AClips[((Mathf.RoundToInt(m_TargetSpeed)-1)*2)];
			else
				m_Audio.clip = m_AClips[((Mathf.RoundToInt(m_TargetSpeed) - 1) * 2) + 1];
		if (m_Character)
		{
			GetComponent<AudioController>().m_MaxVolume = 0.3f;
			m_Audio.volume = 0.3f;
		}else
		{
			GetComponent<AudioController>().m_MaxVolume = 0.12f;
			m_Audio.volume = 0.12f;
		}
		if (m_TargetSpeed==0)
		{
			m_Audio.Stop();
		}else
		{
			m_Audio.Play();
		}
	}

	/// <summary>
	/// Reapplies the sound and animator speed when re-enabled; ChooseSound is skipped while no
	/// audio source is set.
	/// </summary>
	void OnEnable() 
	{

		if(m_Audio)
		ChooseSound();
		
		ApplySpeed(); 
	}
}
