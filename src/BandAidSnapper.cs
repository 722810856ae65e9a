/*
 * When snapped, the object tweens to rotation (0,180,90) in 0.1 seconds, and on release its local
 * rotation returns to zero.
 */
using UnityEngine;

public class BandAidSnapper : Snapper {
    public override void OnSnapped(SnapperHolder sh)
    {
        base.OnSnapped(sh);
        TweenRotation.Begin(gameObject, 0.1f, new Vector3(0f, 180f, 90f));
    }

    public override void OnReleased(SnapperHolder sh)
    {
        base.OnReleased(sh);
        transform.localEulerAngles = Vector3.zero;
    }
}
