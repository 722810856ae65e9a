/*
 * Defines a horizontal base segment for an object. m_Center offsets its midpoint from the
 * transform and m_Width sets its length, giving world-space left, centre and right points.
 * OrderedObject uses m_Center when computing depth.
 */
using UnityEngine;


public class ObjectBottom : MonoBehaviour 
{
    public Vector3 m_Center;
    public float m_Width = 0.5f;

    public Vector3 GetRightSidePoint()
    {
        return transform.position + m_Center + Vector3.right * m_Width / 2;
    }

    public Vector3 GetLeftSidePoint()
    {
        return transform.position + m_Center - Vector3.right * m_Width / 2;
    }

    public Vector3 GetCenterPoint()
    {
        return transform.position + m_Center;
    }

    /// <summary>
    /// Index 0 gives the left point, 1 the centre and 2 the right. Any other index returns
    /// Vector3.zero.
    /// </summary>
    public Vector3 GetPointByIndex(int i)
    {
        switch (i)
        {
            case 0:
                return GetLeftSidePoint();
            case 1:
                return GetCenterPoint();
            case 2:
                return GetRightSidePoint();
        }
        return Vector3.zero;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.black;
        Gizmos.DrawLine(transform.position + m_Center, transform.position + m_Center + Vector3.right * m_Width / 2);
        Gizmos.DrawLine(transform.position + m_Center, transform.position + m_Center - Vector3.right * m_Width / 2);
    }
}
