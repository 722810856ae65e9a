/*
 * Destroys its game object m_Delay seconds (one by default) after starting.
 */
using System.Collections;
using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour {
	public float m_Delay = 1.0f;

	private IEnumerator Start () {
		yield return new WaitForSeconds (m_Delay);
		Destroy (gameObject);
	}
}
