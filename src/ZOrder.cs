/*
 * Maps a position inside a floor's rectangle, taken from the camera's m_FloorRects, to a z value.
 * Points lower and further left get smaller z, and each ZLayer step subtracts another 5.
 */
using UnityEngine;

public class Zorder : MainComponent {

	public CameraControll m_CameraControll;

	public override void Init()
	{
		m_CameraControll = App._Instance.m_Camera;
	}

	public Vector3 GetOrderedPosition(Vector3 v, ZLayer layer, int floor = 0) {
		Vector3[] corners = GetCorners(v, floor);

		// Points outside the rectangle are clamped to its edge first, so u stays within 0–1.
		v.x = Mathf.Clamp(v.x, corners[0].x, corners[1].x);
		v.y = Mathf.Clamp(v.y, corners[0].y, corners[1].y);

		Vector2 u = new Vector2(((v.x - corners[0].x) / (corners[1].x - corners[0].x)), ((v.y - corners[0].y) / (corners[1].y - corners[0].y)));
		u = new Vector2( 1F - u.x, 1F - u.y);

		// Example: a rectangle at (0,0) of size 10×10, with v at (5,0) and layer value 1. u
		// becomes (0.5,1), so z = -2 - 10 - 5 = -17.
		float z = (u.x * -4) + (u.y * -10) - ((int) layer * 5);

		// Elevator ignores the layer offset and sits 45 higher instead.
		if (layer == ZLayer.Elevator) z = (u.x * -4) + (u.y * -10) + 45F;

		Vector3 pos = new Vector3(v.x, v.y, z);
		return pos;
	}

	public Vector3[] GetCorners(Vector3 position, int floor = 0) {

		Vector3[] corners = new Vector3[2];
		corners[0] = new Vector3(m_CameraControll.m_FloorRects[floor].x, m_CameraControll.m_FloorRects[floor].y, 0F);
		corners[1] = new Vector3(m_CameraControll.m_FloorRects[floor].x + m_CameraControll.m_FloorRects[floor].width, m_CameraControll.m_FloorRects[floor].y + m_CameraControll.m_FloorRects[floor].height, 0F);

		return corners;
	}

}
