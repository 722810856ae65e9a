/*
 * After the base snap or release, tells the Stretchers on this object to switch to "down" or "up".
 */
using UnityEngine;

public class StrechersSnapper : Snapper 
{
    public override void OnSnapped(SnapperHolder sh)
    {
        base.OnSnapped(sh);
        GetComponent<Stretchers>().ChangeState("down");
    }

    public override void OnReleased(SnapperHolder sh)
    {
        base.OnReleased(sh);
        GetComponent<Stretchers>().ChangeState("up");
    }
}
