/*
 * Each frame, in editor and play mode, sets a LineRenderer's first two positions to the world
 * positions of two transforms.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LineRendererOfTransforms : MonoBehaviour {

	public Transform m_Point1;
	public Transform m_Point2;
	private LineRenderer m_LineRenderer;

	private void Start () {
		m_LineRenderer = GetComponent<LineRenderer> ();
	}

	private void Update () {
		m_LineRenderer.SetPosition (0, m_Point1.position);
		m_LineRenderer.SetPosition (1, m_Point2.position);
	}
}
