/*
 * Scales uniformly toward m_Target each frame, at m_Speed units per second.
 */
using UnityEngine;

public class ScaleTarget : MonoBehaviour {

	public float m_Target;
	public float m_Speed;

	void Update()
	{
		transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one * m_Target, Time.deltaTime * m_Speed);
	}
}
