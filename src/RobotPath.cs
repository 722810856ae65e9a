/*
 * Holds one floor's ordered waypoints and draws cyan lines between each consecutive pair in the
 * editor.
 */
using UnityEngine;

public class RobotPath : MonoBehaviour
{
	public Transform[] m_WayPoints;

	void OnDrawGizmos ()
	{
		Gizmos.color = Color.cyan;

		for (int i = 0; i < m_WayPoints.Length - 1; i++)
		{
			Gizmos.DrawLine (m_WayPoints [i].position, m_WayPoints [i+1].position);
		}
	}
}
