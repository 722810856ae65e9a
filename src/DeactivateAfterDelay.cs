/*
 * Waits m_Delay seconds after the component starts, then deactivates its game object.
 */
using UnityEngine;
using System.Collections;

public class DeactivateAfterDelay : MonoBehaviour {
	public float m_Delay;

	private IEnumerator Start () {
		yield return new WaitForSeconds (m_Delay);
		gameObject.SetActive (false);
	}
}
