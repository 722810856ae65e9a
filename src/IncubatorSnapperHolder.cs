/*
 * Holds a baby in an incubator and refuses new snaps while the lid is closed. On snap it hides the
 * monitor, shows the screen info and stores this holder's animation state on the Baby's
 * m_lastState. On release it swaps the two displays back.
 */
using UnityEngine;

public class IncubatorSnapperHolder : BabySnapperHolder
{
    public GameObject m_ScreenInfo;
    public IncubatorLid m_Lid;
    public GameObject m_Monitor;

    #region Class Functions
    protected override void AddSnappEvent(Snapper go)
    {
        if (!m_Lid.m_Open)
            return;

        base.AddSnappEvent(go);
    }

    public override void OnSnapped(Snapper g)
    {
        base.OnSnapped(g);
        m_Monitor.SetActive(false);
        m_ScreenInfo.SetActive(true);

        g.transform.GetComponent<Baby>().m_lastState = m_AnimationState;
    }
    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);
        m_ScreenInfo.SetActive(false);
        m_Monitor.SetActive(true);
    }
    #endregion
}
