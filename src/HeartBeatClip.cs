/*
 * A heart-rate clip mounted on a character that shows a line, a number and a heart display while
 * mounted and hides them on reset. Update speeds the heartbeat animation with the character's run
 * speed. CheckSounds picks the heart sound and number range from the run track speed when the
 * mounted character is the one on the track.
 */
using UnityEngine;

public class HeartBeatClip : LimitedPositionMount
{
	private Character m_MountChar;

	public Animator m_CharacterAnimator;
	public GameObject m_HeartBeatLine;
	public Animator m_HBAnimator;
	public GameObject m_NumbersTween;
	public GameObject m_HeartTween;

    public RunTrackSnapper m_RunTrack;
    public RunTrackButton m_RunTrackSpeed;

	public AudioSource m_HeartAudio;
	public AudioClip[] m_HeartSounds;

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);

        m_MountChar = ct.m_Parent;

        m_HeartBeatLine.gameObject.SetActive(true);
        m_NumbersTween.gameObject.SetActive(true);
        m_HeartTween.gameObject.SetActive(true);
        m_CharacterAnimator = ct.m_Parent.m_Animator;

        if (m_RunTrack)
        {
            CheckSounds();
        }
    }

	void Update()
	{
		if (!m_IsMounted)
		{
			return;
		}

        float AnimSpeed = 0f;

        if (m_CharacterAnimator != null)
            AnimSpeed = m_CharacterAnimator.GetFloat("RunTrackSpeed");

		if (m_HBAnimator != null)
			m_HBAnimator.SetFloat("AnimationSpeed", 1f + AnimSpeed);
	}

	public override bool CanMount(CharacterTrigger ct)
	{
		// Characters whose direct parent is the elevator collider can't take the clip.
		if (ct.m_Parent.transform.parent == App._Instance.m_Camera.m_ElevatorCollider.transform)
			return false;

		return base.CanMount(ct);
	}

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);

		m_MountChar = null;

        m_HeartBeatLine.gameObject.SetActive(false);
        m_NumbersTween.gameObject.SetActive(false);
        m_HeartTween.gameObject.SetActive(false);
    }

	public void CheckSounds()
	{
        if (m_RunTrack.m_Character != null)
        {
            if (m_RunTrack.m_Character == m_MountChar)
            {
                // The rounded target speed indexes m_HeartSounds directly, so the array needs an
                // entry for each speed used.
                m_HeartAudio.clip = m_HeartSounds[Mathf.RoundToInt(m_RunTrackSpeed.m_TargetSpeed)];

                int speed = Mathf.RoundToInt(m_RunTrackSpeed.m_TargetSpeed);
                // The range is 74+14×speed to 77+15×speed; for example, speed 2 gives 102 to 107,
                // and speed 0 gives the resting 74 to 77.
                m_NumbersTween.GetComponent<TweenTextNumber>().from = 74 + (speed * 13 + speed);
                m_NumbersTween.GetComponent<TweenTextNumber>().to = 77 + (speed * 13 + speed * 2);
            }
            else
            {
                m_HeartAudio.clip = m_HeartSounds[0];
                m_NumbersTween.GetComponent<TweenTextNumber>().from = 74;
                m_NumbersTween.GetComponent<TweenTextNumber>().to = 77;
            }
        }
        else
        {
            m_HeartAudio.clip = m_HeartSounds[0];
            m_NumbersTween.GetComponent<TweenTextNumber>().from = 74;
            m_NumbersTween.GetComponent<TweenTextNumber>().to = 77;
        }

        // The clip and numbers update even when unmounted, but the audio only starts while
        // mounted.
        if (m_IsMounted == true)
            m_HeartAudio.Play();
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);

		if (!m_IsMounted)
			EnableTweenReturn();
	}
}
