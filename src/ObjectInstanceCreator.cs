/*
 * Object that supplies copies of itself. On its first press it leaves a clone in its place as the
 * new supply and itself becomes a free object with gravity on its floor. It is then registered
 * with the ObjectInstanceLimiter on its original parent.
 */
using UnityEngine;

public class ObjectInstanceCreator : InteractableObject
{
    public bool m_ResetRotation;
    [HideInInspector]
    public bool m_Dublicated;

    protected ObjectInstanceLimiter m_Parent;

    public override void ActionDown(Vector3 mousePosition)
    {
        if (!m_Dublicated)
        {
            CreateInstance();
        }
        base.ActionDown(mousePosition);
    }

    protected virtual void CreateInstance()
    {
        // Instantiate runs before m_Dublicated is set, so the clone keeps false and will spawn its
        // own copy on its first press.
        GameObject obj = Instantiate(gameObject, gameObject.transform.position, gameObject.transform.rotation);
        obj.name = gameObject.name;
        obj.transform.SetParent(gameObject.transform.parent);
        obj.GetComponent<GravityObject>().m_Pressed = false;
        if (m_ResetRotation)
        {
            transform.localRotation = Quaternion.identity;
        }
        if (m_Parent == null)
        {
            // Must be looked up before the reparenting below, while the parent is still the
            // limiter's object.
            m_Parent = transform.parent.GetComponent<ObjectInstanceLimiter>();
        }
        transform.SetParent(App._Instance.m_Camera.m_FloorObjects[m_Floor].transform);
        m_Parent.AddInstance(gameObject);
        m_Dublicated = true;
        EnableOrder(true);
        GetComponent<GravityObject>().EnableGravity(true);
    }
}
