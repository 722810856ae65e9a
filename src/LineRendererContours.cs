/*
 * Draws a closed outline through a list of transforms with a LineRenderer that is found or added
 * on first use. SetVertices replaces the stored transforms. CreateContours then writes their x and
 * y relative to this object's position, repeating the first point at the end to close the loop.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LineRendererContours : MonoBehaviour {

	private LineRenderer m_Contour;
	private List <Transform> m_Vertices = new List<Transform>();

	public void SetVertices (List <Transform> verts) {
		ClearPoints ();
		for (int i=0; i<verts.Count; i++) {
			m_Vertices.Add (verts [i]);
		}
	}

	public void CreateContours () {
		CheckComponents ();
		m_Contour.useWorldSpace = false;
		// One extra position closes the loop: three vertices give four positions, and the last
		// equals the first.
		m_Contour.positionCount = m_Vertices.Count + 1;
		m_Contour.startWidth = 0.1f;
		for (int i=0; i<m_Vertices.Count; i++) {
			m_Contour.SetPosition (i, new Vector2 (m_Vertices[i].position.x - transform.position.x, m_Vertices[i].position.y - transform.position.y));
		}
		m_Contour.SetPosition (m_Vertices.Count, new Vector2 (m_Vertices[0].position.x - transform.position.x, m_Vertices[0].position.y - transform.position.y));
	}

	public void ClearPoints () {
		m_Vertices.Clear ();
		CheckComponents ();
		m_Contour.positionCount = 0;
	}

	private void CheckComponents () {
		if (m_Contour != null) {
			return;
		}
		if (gameObject.GetComponent <LineRenderer> () == null) {
			m_Contour = gameObject.AddComponent <LineRenderer> ();
		} else {
			m_Contour = gameObject.GetComponent <LineRenderer> ();
		}
	}
}
