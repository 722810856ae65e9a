/*
 * Each frame, places the object at m_PointB, keeping its starting z plus a local m_Offset. It
 * rotates the object by the angle between the A→B line and the world left direction.
 */
using UnityEngine;

public class PillowRotation : MonoBehaviour
{
    public Vector3 m_Offset;
    Vector3 m_InitPosition;
    public Transform m_PointA;
    public Transform m_PointB;

	void Start ()
    {
        m_InitPosition = transform.position;
	}
	
	void Update ()
    {
        // The reference vector is A minus (A + right), which is pointing left. Vector2.Angle is
        // unsigned (0..180), so B directly right of A gives 180 and a rotation of -180.
        float angle = Vector2.Angle(m_PointB.position - m_PointA.position, m_PointA.position - (m_PointA.position + Vector3.right));
        transform.eulerAngles = new Vector3(0, 0, angle * -1);
        transform.position = new Vector3(m_PointB.transform.position.x, m_PointB.transform.position.y, m_InitPosition.z);
        transform.localPosition += m_Offset;
	}
}
