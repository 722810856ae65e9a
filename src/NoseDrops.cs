/*
 * Tracks the head trigger it overlaps, and once the action has stayed on that head for more than
 * two seconds, heals that character's flu on every later stay frame. Leaving the tracked head
 * resets the timer.
 */
using UnityEngine;

public class NoseDrops : InteractableObject {

	HatTrigger m_Head;

	float m_TriggerTime;

	void OnTriggerEnter2D(Collider2D c)
	{
		HatTrigger p = c.GetComponent<HatTrigger> ();
		if (p == null) 
		{
			return;
		}

		m_Head = p;
	}

	void OnTriggerExit2D(Collider2D c)
	{
		if (m_Head == null) 
		{
			return;
		}

		HatTrigger p = c.GetComponent<HatTrigger> ();
		// Only leaving the head being tracked clears it; other triggers are ignored.
		if (p == m_Head) 
		{
			m_Head = null;
			m_TriggerTime = 0;
		}
	}

	public override void ActionStay (Vector3 mousePosition)
	{
		if (m_Head != null) 
		{
			m_TriggerTime += Time.deltaTime;

			if (m_TriggerTime > 2)
			{
				m_Head.m_Parent.m_SickMode.Heal(ConditionType.Flu);
			}
			
		}

		base.ActionStay (mousePosition);
	}
		
	

}
