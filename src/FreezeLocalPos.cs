/*
 * Pins the object's local position to its Start value every frame.
 */
using UnityEngine;

public class FreezeLocalPos : MonoBehaviour
{
	private Vector3 m_inPos;

	void Start()
	{
		m_inPos = transform.localPosition;
	}

	void LateUpdate()
	{
		transform.localPosition = m_inPos;
	}
}
