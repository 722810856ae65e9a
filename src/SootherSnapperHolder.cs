/*
 * Switches the snapped soother's animation on when it is snapped here and off when it is released,
 * after the base holder has handled the snap.
 */
using UnityEngine;

public class SootherSnapperHolder : RotatingSnapperHolder
{
    public Baby m_Baby;

    public override void OnSnapped(Snapper g)
    {
        base.OnSnapped(g);
        g.GetComponent<SootherMount>().EnableSootherAnimation(true);
    }

    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);
        g.GetComponent<SootherMount>().EnableSootherAnimation(false); ;
    }
}
