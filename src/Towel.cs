/*
 * Dries a wet Baby or Character when the held towel touches it. It turns off the wet particle
 * emission, plays a clean sound and spawns a short effect. While the towel stays over that body,
 * its rubbing sound gets louder the faster the towel moves. The AudioSource is enabled only while
 * the towel is pressed.
 */
using UnityEngine;

public class Towel : InteractableObject
{
    public AudioSource m_CleanSound;
    AudioSource m_Source;
    /// <summary>
    /// The Baby or Character collider currently under the towel, which drives the rubbing sound.
    /// </summary>
    Collider2D m_Over;

    Vector3 m_LastPositionSound;
    float m_SoundVolume;

    public GameObject m_Particle;

    protected override void Start()
    {
        base.Start();
        m_Source = GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (!m_Pressed)
            return;

        Character l = c.GetComponent<Character>();
        Baby b = c.GetComponent<Baby>();

        // A Baby has its wet particle directly on it, and the effect is placed at its position.
        if (b != null)
        {
            m_Over = c;

            ParticleSystem.EmissionModule m = c.transform.Find("WetParticle").GetComponent<ParticleSystem>().emission;
            // An already dry body gets no sound or effect, but it still counts as under the towel.
            if (!m.enabled)
                return;

            m.enabled = false;
            m_CleanSound.Play();

            GameObject particle = m_Particle;
            // The copy is placed 0.1 in front in z so it draws over the body, and it is destroyed
            // after 2 seconds.
            particle = Instantiate(particle, new Vector3(c.transform.position.x, c.transform.position.y, c.transform.position.z - 0.1f), c.transform.rotation);
            particle.SetActive(true);
            Destroy(particle, 2);
        }

        if (l != null)
        {
            m_Over = c;

            // A Character's wet particle sits under its Body1 child, and the effect is raised 1.5
            // units toward the upper body.
            ParticleSystem.EmissionModule m = c.transform.Find("Body1/WetParticle").GetComponent<ParticleSystem>().emission;
            if (!m.enabled)
                return;

            m.enabled = false;
            m_CleanSound.Play();

            GameObject particle = m_Particle;
            particle = Instantiate(particle, new Vector3(c.transform.position.x, c.transform.position.y + 1.5f, c.transform.position.z - 0.1f), c.transform.rotation);
            particle.SetActive(true);
            Destroy(particle, 2);
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (c == m_Over)
        {
            m_Over = null;
            // Silences the rubbing sound without disabling the source, so it can resume if the
            // pointer is still down.
            m_Source.volume = 0;
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_Source.enabled = true;
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        m_Source.enabled = false;
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);

        if (m_Over != null)
        {
            // Speed in units per second since the last sound update.
            Vector3 movement = (transform.position - m_LastPositionSound) / Time.deltaTime;

            // Moves 20% toward the speed divided by 10, capped at 1, and the next line caps it at
            // 0.25. Example: at 10 units per second from silence it becomes 0.2, then 0.36, which
            // is clamped to 0.25.
            m_SoundVolume = m_SoundVolume + (Mathf.Min(movement.magnitude / 10, 1) - m_SoundVolume) * 0.2f;
            m_SoundVolume = Mathf.Clamp(m_SoundVolume, 0, 0.25f);

            m_Source.volume = m_SoundVolume;
            m_LastPositionSound = transform.position;
        }
    }
}
