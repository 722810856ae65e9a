/*
 * A driver-seat snap point tied to the front door: objects can be snapped in only while the door
 * is open. Snapping starts the engine once, with the seat's audio, the m_Wroom tween, m_Audio 1.2
 * s later and particle emission; releasing stops these. m_TurnedOn keeps each of these actions
 * from repeating.
 */
using UnityEngine;

public class Driver : AnimationSnapper {

    public CarFrontDoor m_Door;
    public TweenLocalPosition m_Wroom;
    public bool m_TurnedOn;
    public AudioSource m_Audio;
    public ParticleSystem m_Particles;

    protected override void AddSnappEvent(Snapper go) {
        if (!m_Door.m_Open)
            return;

        base.AddSnappEvent(go);
    }

    /// <summary>
    /// Passes straight through to the base implementation.
    /// </summary>
    protected override void SnapDelegate(Snapper go, bool init = false) {
        base.SnapDelegate(go, init);
    }

    public override void OnSnapped(Snapper g) {
        base.OnSnapped(g);
        if (!m_TurnedOn) {
            // The AudioSource found with GetComponent plays now, while m_Audio is queued to start
            // 1.2 s later.
            GetComponent<AudioSource>().Play();
            m_Wroom.Play(true);
            m_Audio.PlayDelayed(1.2f);
            m_TurnedOn = true;
            var emission = m_Particles.emission;
            emission.enabled = true;
        }
    }

    public override void OnReleased(Snapper g) {
        base.OnReleased(g);
        if (m_TurnedOn) {
            m_Wroom.enabled = false;
            m_Audio.Stop();
            m_TurnedOn = false;
            var emission = m_Particles.emission;
            emission.enabled = false;
        }
    }

    /// <summary>
    /// Plays m_Audio at once, without the delay used on snapping.
    /// </summary>
    public void PlayDelayed() {
        m_Audio.Play();
    }

}
