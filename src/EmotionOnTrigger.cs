/*
 * When this dragged object enters a character's hat trigger, the character shows m_Emotion unless
 * it is already playing a sound, and can close its eyes until the object leaves.
 */
using UnityEngine;

public class EmotionOnTrigger : MonoBehaviour {

	public ExpressionType m_Emotion;
	public bool m_CloseEyes;

	void OnTriggerEnter2D(Collider2D c)
	{
		// Only a pressed object reacts on entry, but exit has no such check, so the eyes reopen
		// even after release.
		if (!GetComponent<MovingObject>().m_Pressed)
		{ 
			return;
		}
		HatTrigger trigger = c.GetComponent<HatTrigger>();
		if (trigger != null)
		{
			if (!trigger.m_Parent.IsPlayingSound())
				trigger.m_Parent.PlayFacialExpressionFast(m_Emotion, default(Color), null);
			if (m_CloseEyes)
				trigger.m_Parent.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Eyes").GetComponent<Animator>().SetBool("Close", true);
		}
	}

	void OnTriggerExit2D(Collider2D c)
	{
		HatTrigger trigger = c.GetComponent<HatTrigger>();
		if (trigger != null)
		{
			if (m_CloseEyes)
				trigger.m_Parent.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Eyes").GetComponent<Animator>().SetBool("Close", false);
		}
	}
}
