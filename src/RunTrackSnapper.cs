/*
 * Links a snapped character to the speed button. On snap, or at start when a character is already
 * set, it gives the button the character and refreshes the sound, heart clip and animator speed.
 * On release it clears the button's character, sets the character's run speed to zero and
 * refreshes the sounds. PlayEmotion plays m_Emotion at levels 1 to 3, unless it is Neutral, and a
 * laugh at level 4.
 */
using UnityEngine;

public class RunTrackSnapper : AnimationSnapper {

	public Character m_Character;
	private RunTrackButton m_SpeedButton;

	public HeartBeatClip m_HeartClip;

	protected override void Start() 
	{
		base.Start ();
		m_SpeedButton = transform.Find ("RunTrackFront").GetComponent<RunTrackButton> ();

		if (m_Character != null)
		{
			m_SpeedButton.SetCharacter(m_Character);
			m_SpeedButton.ChooseSound ();
			m_HeartClip.CheckSounds();
			m_SpeedButton.ApplySpeed();
		}
	}

	public override void OnSnapped (Snapper g) 
	{
		base.OnSnapped (g);
		m_Character = g.GetComponent<Character> ();
		m_SpeedButton.SetCharacter (m_Character);
		m_SpeedButton.ChooseSound ();
		m_HeartClip.CheckSounds ();
		m_SpeedButton.ApplySpeed ();
	}

	public override void OnReleased (Snapper g)
	{
		base.OnReleased (g);
		m_SpeedButton.ApplySpeed ();
		m_SpeedButton.SetCharacter (null);
		m_SpeedButton.ChooseSound ();

		
		if(m_Character!=null)
		m_Character.m_Animator.SetFloat("RunTrackSpeed", 0);

		m_Character = null;
		m_HeartClip.CheckSounds();


	}

	public override void PlayEmotion(Character c)
	{
		if (c == null)
		{
			return;
		}

		// The button may not have been looked up yet if this runs before Start, so it is found
		// here on demand.
		if (m_SpeedButton == null)
		{
			m_SpeedButton = transform.Find ("RunTrackFront").GetComponent<RunTrackButton> ();
		}

		if (m_SpeedButton.m_TargetSpeed != Mathf.RoundToInt (0) && m_SpeedButton.m_TargetSpeed != Mathf.RoundToInt (4)) 
		{
			if (m_Emotion != ExpressionType.Neutral) 
			{
				c.PlayFacialExpression (m_Emotion, default(Color),false);
			}
		} 

		else if (m_SpeedButton.m_TargetSpeed == Mathf.RoundToInt (4)) 
		{
            c.PlayFacialExpression(ExpressionType.Laugh, default(Color), false);
        }
	}
}
