/*
 * Draws editor gizmo outlines of this object's 2D collider in m_Color. A polygon collider's points
 * are taken from local space into world space and joined in order. Without a polygon collider, a
 * box collider's world bounds are drawn as a rectangle at the transform's depth. With neither
 * collider, nothing is drawn.
 */
using UnityEngine;
using Poly2Tri;

public class DrawPolyCollider : MonoBehaviour {
	public Color m_Color = Color.red;

	private void OnDrawGizmos () {
		PolygonCollider2D polyCollider = GetComponent<PolygonCollider2D>();
		if (polyCollider != null) {
			//Draw polycollider outline
			Vector2[] vertexes = polyCollider.points;
			Gizmos.color = m_Color;
			// The offset is in the collider's local space, like the points, so it is added before
			// TransformPoint and takes this transform's scale and rotation.
			Vector2 offset = polyCollider.offset;
			// Draws the edge from point i to point i+1 for each consecutive pair; the closing edge
			// from the last point back to the first is drawn after the loop.
			for (int i=0; i<vertexes.Length-1; i++) {
				Gizmos.DrawLine(transform.TransformPoint(vertexes[i] + offset), transform.TransformPoint(vertexes[i+1] + offset));
			}
			Gizmos.DrawLine(transform.TransformPoint(vertexes[vertexes.Length-1] + offset), transform.TransformPoint(vertexes[0] + offset));
		} else {
			BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
			if (boxCollider != null) {
				Gizmos.color = m_Color;
				// bounds is already an axis-aligned box in world space, so its corners are built
				// directly without TransformPoint. Their z is taken from the transform so the
				// rectangle lies at the object's depth.
				Bounds b = boxCollider.bounds;
				Gizmos.DrawLine(new Vector3(b.center.x-b.size.x/2, b.center.y + b.size.y/2, transform.position.z), new Vector3(b.center.x+b.size.x/2, b.center.y + b.size.y/2, transform.position.z));
				Gizmos.DrawLine(new Vector3(b.center.x-b.size.x/2, b.center.y - b.size.y/2, transform.position.z), new Vector3(b.center.x+b.size.x/2, b.center.y - b.size.y/2, transform.position.z));
				Gizmos.DrawLine(new Vector3(b.center.x-b.size.x/2, b.center.y + b.size.y/2, transform.position.z), new Vector3(b.center.x-b.size.x/2, b.center.y - b.size.y/2, transform.position.z));
				Gizmos.DrawLine(new Vector3(b.center.x+b.size.x/2, b.center.y + b.size.y/2, transform.position.z), new Vector3(b.center.x+b.size.x/2, b.center.y - b.size.y/2, transform.position.z));
			}
		}
	}
}
