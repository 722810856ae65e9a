using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cash machine. A click pays out a copy of the note m_Money (kept inactive, as a template) with
/// the ATM sound. The notes it made are kept in m_CreatedMoney, oldest first, and past m_MaxCount
/// the oldest is destroyed; a note mounted on a stack leaves the list (MoneyMountOnly), so stacks
/// are never taken away.
/// </summary>
public class ATM : InteractableObject
{
	public MoneyMountOnly m_Money;
	public int m_MaxCount = 10;
	public List<GameObject> m_CreatedMoney = new List<GameObject>();

	public override void ActionClick(Vector3 mousePosition)
	{
		base.ActionClick(mousePosition);
		App._Instance.m_Sounds.PlayOneShot(CustomSoundType.ATM);
		MoneyMountOnly note = Instantiate(m_Money, m_Money.transform.position, m_Money.transform.rotation, App._Instance.GetCurrentFloorObject().transform);
		note.atmRef = this;
		note.gameObject.SetActive(true);
		m_CreatedMoney.Add(note.gameObject);
		if (m_CreatedMoney.Count > m_MaxCount)
		{
			Destroy(m_CreatedMoney[0]);
			m_CreatedMoney.RemoveAt(0);
		}
	}
}
