/*
 * Plays the object's AudioSource on each click; RequireComponent keeps that source present, and
 * Start caches it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundObject : InteractableObject {

    protected AudioSource m_Source;

    protected override void Start () {
        base.Start();
        m_Source = GetComponent<AudioSource>();
    }

    public override void ActionClick (Vector3 mousePosition) {
        base.ActionClick(mousePosition);
        m_Source.Play();
    }
}
