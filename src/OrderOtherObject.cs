/*
 * While dragged, puts another object at this object's depth by copying its own z onto it each
 * frame. A press records the other object's position, and a release restores that z.
 */
using UnityEngine;

public class OrderOtherObject : InteractableObject
{
    public Transform m_ObjectToOrder;
    public Vector3 m_InitPosition;
    public LineRendererFromPoints m_Line;

    protected override void Start()
    {
        base.Start();
        m_InitPosition = m_ObjectToOrder.position;
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        m_InitPosition = m_ObjectToOrder.position;
        base.ActionDown(mousePosition);
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        float z = transform.position.z;
        m_ObjectToOrder.position = new Vector3(m_ObjectToOrder.position.x,m_ObjectToOrder.position.y,z);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        // Only z is restored; x and y keep any change made to them elsewhere.
        m_ObjectToOrder.position = new Vector3(m_ObjectToOrder.position.x, m_ObjectToOrder.position.y, m_InitPosition.z);
    }
}
