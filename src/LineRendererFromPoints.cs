/*
 * Each frame, feeds a LineRenderer the positions of the children named Wire1, Wire2 and so on,
 * which are looked up once at Start. The end point is added as the final position.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineRendererFromPoints : MonoBehaviour {
	private LineRenderer m_Renderer;
	private List<Transform> m_Points = new List<Transform>();
	public Transform m_EndPoint;
	public float m_Z;

	private void Start () {
		m_Renderer = GetComponent <LineRenderer> ();
		for (int i=0, c=transform.childCount; i<c; i++) {
			m_Points.Add (transform.Find ("Wire" + (i+1).ToString ()));
		}
	}

	private void Update () {
		Vector3 newPos = Vector3.zero;
		for (int i=0; i<m_Points.Count; i++) {
			newPos = m_Points [i].position;
			// An m_Z below 0.1 counts as unset, so the end point's depth is used instead.
			newPos.z = (m_Z < 0.1f) ? m_EndPoint.position.z : m_Z;
			m_Renderer.SetPosition (i, newPos);
		}
		m_Renderer.SetPosition (m_Points.Count, new Vector3 (m_EndPoint.position.x, m_EndPoint.position.y, (m_Z < 0.1f) ? m_EndPoint.position.z : m_Z));
	}
}
