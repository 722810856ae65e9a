/*
 * Shows the raised sprite while the bag is dragged. On release it stays raised only if the bag
 * ended up with a parent to snap to; otherwise the lowered sprite shows.
 */
using UnityEngine;

public class BloodBag : Snapper 
{
    public GameObject m_StateUp;
    public GameObject m_StateDown;
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        ChangeState(true);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        ChangeState(m_Parent ? true : false);
    }

    void ChangeState(bool up)
    {
        m_StateUp.SetActive(up);
        m_StateDown.SetActive(!up);
    }
}
