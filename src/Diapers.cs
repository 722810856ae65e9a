/*
 * A draggable diaper with two visual children, "Pressed" and "Packed". Pressing shows Pressed.
 * Releasing shows Packed again unless its Snapper is parented to a DiapersSnapperHolder, in which
 * case it stays Pressed. PackItUp restores the packed look and turns back on the colliders that
 * EnableColliders(false) switches off while snapped.
 */
using UnityEngine;

public class Diapers : GravityObject
{
    private GameObject m_PressedObject;
    private GameObject m_PackedObject;
    private Snapper m_Snapper;

    public GravityObject m_Baby;

    #region MonoBehaviour
    protected override void Start()
    {
        m_PressedObject = transform.Find("Pressed").gameObject;
        m_PackedObject = transform.Find("Packed").gameObject;
        m_Snapper = GetComponent<Snapper>();
        base.Start();
    }
    #endregion

    #region IObject Interface
    public override void ActionDown(Vector3 mousePosition)
    {
        m_PressedObject.SetActive(true);
        m_PackedObject.SetActive(false);
        base.ActionDown(mousePosition);
    }
    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
    }
    public override void ActionUp(Vector3 mousePosition)
    {
        // The empty branch leaves the diaper in its pressed look while a diaper holder has it.
        if(m_Snapper.m_Parent != null && m_Snapper.m_Parent.GetComponent<DiapersSnapperHolder>() != null)
        {

        }
        else
        {
            m_PackedObject.SetActive(true);
            m_PressedObject.SetActive(false);
        }
        base.ActionUp(mousePosition);
    }
    #endregion
    public void PackItUp()
    {
        m_PackedObject.SetActive(true);
        m_PressedObject.SetActive(false);
        EnableColliders(true);
    }
    /// <summary>
    /// Switches the root collider and both children's colliders together. Each of the three must
    /// carry a Collider2D.
    /// </summary>
    public void EnableColliders(bool value)
    {
        GetComponent<Collider2D>().enabled = value;
        m_PressedObject.GetComponent<Collider2D>().enabled = value;
        m_PackedObject.GetComponent<Collider2D>().enabled = value;
    }
}
