/*
 * Holder that turns off a snapped object's BoxCollider2D instead of running the base OnSnapped.
 */
using UnityEngine;

public class PotatoSnapper : SnapperHolder
{
    public override void OnSnapped(Snapper g)
    {
        g.GetComponent<BoxCollider2D>().enabled = false;
    }
}
