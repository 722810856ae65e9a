/*
 * Adds a random CustomSoundType from 30 to 32 to every snap sound, even when the base skips its
 * own.
 */
using UnityEngine;

public class ToiletAnimSnapper : AnimationSnapper {
    protected override void PlaySnapSound () {
        base.PlaySnapSound();
        CustomSoundType sound = (CustomSoundType)Random.Range(30, 33);
        App._Instance.m_Sounds.PlayOneShot(sound);
    }
}
