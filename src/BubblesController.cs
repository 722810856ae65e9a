/*
 * Keeps one record per sick character and shows a condition-specific bubble above its head while
 * it is pressed. RequestShowBubble spawns or regrows the bubble and stamps the time, while
 * RequestHideBubble only clears the pressed flag. Update hides the bubble once it is unpressed and
 * 0.8 seconds have passed since that stamp, and it moves live bubbles with the head each frame.
 * Requests for a character that is not sick are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class SickCharacter
{
	public Character m_Character;
	public ConditionType m_SickType;
	public Transform m_HeadTransform;
	public GameObject m_Bubble;
	public bool m_Pressed;
	public bool m_ShowingBubble;

	public float m_TimePressed;
}

public class BubblesController : MonoBehaviour 
{
	public List<SickCharacter> m_Characters = new List<SickCharacter>();
	public GameObject[] m_Bubbles;
	public Vector3 m_Offset;

	public AnimationCurve m_Animation;

	public void RegisterSickCharacter(Character c, ConditionType sickType)
	{
		Debug.Log(c.name);
		SickCharacter sc = new SickCharacter();
		sc.m_Character = c;
		sc.m_SickType = sickType;
		// The head bone is found by this fixed hierarchy path.
		sc.m_HeadTransform = c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1");
		m_Characters.Add(sc);
	}

	public void UnregisterCharacter(Character c)
	{
		SickCharacter sc = GetSickCharacter(c);
		if(sc.m_Bubble != null)
		{
			HideBubble(sc);
		}

		m_Characters.Remove(sc);
	}

	public void RequestShowBubble(Character c)
	{
		if(!c.m_SickMode.m_IsSick)
			return;
		ShowBubble(GetSickCharacter(c));
	}

	public void RequestHideBubble(Character c)
	{
		if(!c.m_SickMode.m_IsSick)
			return;
		SickCharacter sc = GetSickCharacter(c);
		sc.m_Pressed = false;
	}

	void Update()
	{
		for(int i = 0; i < m_Characters.Count; i++)
		{
			if(m_Characters[i].m_ShowingBubble)
			{
				// The stamp is the show time, not the release time. A bubble held for 2 seconds
				// and then released starts hiding on the next frame.
				if(!m_Characters[i].m_Pressed && Time.time - m_Characters[i].m_TimePressed > 0.8f)
				{
					HideBubble(m_Characters[i]);
				}

				if(m_Characters[i].m_Bubble != null)
				{
					ProcessBubble(m_Characters[i]);
				}
			}
		}
	}

	private void ShowBubble(SickCharacter sc)
	{
		sc.m_Pressed = true;
		sc.m_ShowingBubble = true;
		sc.m_TimePressed = Time.time;
		if(sc.m_Bubble == null)
		{
			// The prefab is picked by the condition's integer value and grows from zero to full
			// size over 0.7 seconds.
			sc.m_Bubble = Instantiate(m_Bubbles[(int)sc.m_SickType], sc.m_HeadTransform.position + m_Offset, Quaternion.identity);
			TweenScale.Begin(sc.m_Bubble, 0.7f, Vector3.one, Vector3.zero, m_Animation);
		}
		else
		{
			TweenScale t = sc.m_Bubble.GetComponent<TweenScale>();
			t.animationCurve = m_Animation;
			t.duration = 0.7f;
			t.from = sc.m_Bubble.transform.localScale;
			t.to = Vector3.one;
			// Clearing onFinished keeps a callback left from an earlier hide from running when
			// this regrow ends.
			t.onFinished = null;
			t.Reset();
			t.Play(true);
		}
	}

	private void HideBubble(SickCharacter sc)
	{
		sc.m_ShowingBubble = false;
		sc.m_TimePressed = 0;
		TweenScale.Begin(sc.m_Bubble, 0.4f, Vector3.zero, () => 
		{
			Destroy(sc.m_Bubble);
		});
	}

	private void ProcessBubble(SickCharacter sc)
	{
		sc.m_Bubble.transform.position = sc.m_HeadTransform.position + m_Offset;
	}

	private SickCharacter GetSickCharacter(Character c)
	{
		return m_Characters.FirstOrDefault(x => x.m_Character == c);
	}
}
