/*
 * On each press, plays a random clip from m_Sounds; integer Random.Range gives an index from 0 to
 * Length − 1, so at least one clip is needed.
 */
using UnityEngine;

public class SoundOnClick : InteractableObject {
    public AudioClip[] m_Sounds;
    AudioSource m_Audio;

    protected override void Start () {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }

    public override void ActionDown (Vector3 mousePosition) {
        base.ActionDown(mousePosition);
        int index = Random.Range(0, m_Sounds.Length);
        m_Audio.clip = m_Sounds[index];
        m_Audio.Play();
    }
}
