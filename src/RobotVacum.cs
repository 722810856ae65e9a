/*
 * Start stops the vacuum head's GravityObject from changing parent or floor. Each LateUpdate then
 * places this object m_Radius away from the head, along a direction taken from the arm-to-head
 * angle.
 */
using UnityEngine;

public class RobotVacum : MonoBehaviour
{
    public Transform m_Arm;
    public Transform m_Vacum;

    public float m_Radius;
    public float angle;

    // Start is called before the first frame update
    void Start()
    {
        GravityObject gravityObject = transform.parent.Find("Robot_Vacum2/Robot_Vacum").GetComponent<GravityObject>();

        gravityObject.m_CanChangeParent = false;
        gravityObject.m_CanChangeFloor = false;
    }

    [ContextMenu("Calculate radius")]
    public void CalcRadius()
    {
        // Stores the current distance to the vacuum head as the radius.
        m_Radius = Vector2.Distance(transform.position, m_Vacum.position);
    }

    void LateUpdate()
    {
        // Gives the unsigned angle against -right; for a head straight left of the arm the angle
        // is 0, so the object sits m_Radius toward the arm.
        angle = Vector2.Angle(m_Vacum.position - m_Arm.position, m_Vacum.position - (m_Vacum.position + Vector3.right));
        float radian = Mathf.PI / 180 * angle;

        float x = m_Vacum.position.x + m_Radius * Mathf.Cos(radian);

        if (m_Vacum.position.y > m_Arm.position.y)
        {
            // Vector2.Angle never exceeds 180, so adding 180 flips the y offset when the head is
            // above the arm.
            radian = Mathf.PI / 180 * (angle + 180);
        }
        float y = m_Vacum.position.y + m_Radius * Mathf.Sin(radian);

        transform.position = new Vector3(x, y, transform.position.z);
    }
}
