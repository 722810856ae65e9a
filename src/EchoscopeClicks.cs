/*
 * Each press picks one of the first four lights at random, restarts its color tween and plays the
 * sound at the same index. Both arrays need at least four entries, since Random.Range with ints
 * gives 0 to 3.
 */
using UnityEngine;

public class EchoscopeClicks : InteractableObject
{
    public TweenSpriteColor[] m_Lights;
    public AudioClip[] m_Sounds;

    private AudioSource m_Audio;

    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        int random = Random.Range(0, 4);

        m_Lights[random].Reset();
        m_Lights[random].Play(true);
        m_Audio.clip = m_Sounds[random];

        m_Audio.Play();
    }
}
