/*
 * Snaps only while the WC door is open; a declined initial snap re-enables the snap sound.
 */
using UnityEngine;

public class SnapperToiletSeat : AnimationSnapper {
    public WCDoor m_Door;

    protected override void SnapDelegate (Snapper go, bool init = false) {
        if(m_Door.m_Open)
            base.SnapDelegate(go, init);
        else if(init)
            m_SkippedStartSnap = true;
    }
    protected override void PlaySnapSound () {
        base.PlaySnapSound();
        // Integer Random.Range excludes 33, so the result is 30, 31 or 32; this sound plays even
        // when the base call skips its own.
        CustomSoundType sound = (CustomSoundType)Random.Range(30, 33);
        App._Instance.m_Sounds.PlayOneShot(sound);
    }
}
