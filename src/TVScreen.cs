/*
 * Shows either the on object or the off object: each call activates one and deactivates the other.
 */
using UnityEngine;

public class TVScreen : MonoBehaviour {

	public GameObject m_On;
	public GameObject m_Off;

	public void TurnOn()
	{
		m_On.SetActive(true);
		m_Off.SetActive(false);
	}

	public void TurnOff()
	{
		m_On.SetActive(false);
		m_Off.SetActive(true);
	}
}
