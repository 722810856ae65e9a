/*
 * Microscope holder whose monitor turns on when the snapped slide already has a drop, and turns
 * off whenever the slide is released.
 */
using UnityEngine;

public class MicroScope : SnapperHolder
{
    public GameObject m_Monitor;

    protected override void PlayEffect()
    {
        base.PlayEffect();

        if (m_SnapObject.GetComponent<MicroPlate>().m_Drop.activeSelf)
        {
            m_Monitor.SetActive(true);
        }
    }

    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);
        m_Monitor.SetActive(false);
    }
}
