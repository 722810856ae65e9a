/*
 * This keeps two objects at their starting depth. Start saves each one's z. On release, both are
 * put back to that z at once, and again whenever the InertableObject's m_StopRide callback is
 * called.
 */
using UnityEngine;

public class KeepInitialPosition : InteractableObject
{
    float m_InitialZ1;
    float m_InitialZ2;

    public GameObject m_Obj1;
    public GameObject m_Obj2;

    protected override void Start()
    {
        base.Start();
        m_InitialZ1 = m_Obj1.transform.position.z;
        m_InitialZ2 = m_Obj2.transform.position.z;
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        m_Obj1.transform.position = new Vector3(m_Obj1.transform.position.x, m_Obj1.transform.position.y, m_InitialZ1);
        m_Obj2.transform.position = new Vector3(m_Obj2.transform.position.x, m_Obj2.transform.position.y, m_InitialZ2);
        // Assigning with = replaces any earlier callback on each release rather than adding
        // another one.
        GetComponent<InertableObject>().m_StopRide = () =>
        {
            m_Obj1.transform.position = new Vector3(m_Obj1.transform.position.x, m_Obj1.transform.position.y, m_InitialZ1);
            m_Obj2.transform.position = new Vector3(m_Obj2.transform.position.x, m_Obj2.transform.position.y, m_InitialZ2);
        };
        base.ActionUp(mousePosition);
    }
}
