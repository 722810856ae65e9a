/*
 * Keeps the Character of the snapped object until it is released, then clears it, each before the
 * base handling.
 */
using UnityEngine;
public class ChairDryer : AnimationSnapper {
    public Character m_Character;
    public override void OnSnapped(Snapper g) {
        m_Character = g.GetComponent<Character>();
        base.OnSnapped(g);
    }
    public override void OnReleased(Snapper g) {
        m_Character = null;
        base.OnReleased(g);
    }
}
