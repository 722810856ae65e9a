/*
 * Plays m_Sound on each press, before the base press handling.
 */
using UnityEngine;

public class SoundDownObject : InteractableObject {
    public CustomSoundType m_Sound;

    public override void ActionDown (Vector3 mousePosition) {
        App._Instance.m_Sounds.PlayOneShot(m_Sound);
        base.ActionDown(mousePosition);
    }
}
