/*
 * Fades an AudioSource by its 2D distance from the main camera while it plays.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    private Transform m_Camera;
    private AudioSource m_Source;
    public float m_MaxVolume = 1;

    // Use this for initialization
    void Start ()
    {
        m_Source = GetComponent<AudioSource>();
        m_Camera = Camera.main.transform;
    }

    void Update()
    {
        if (!m_Source.isPlaying)
            return;

        float dist = Vector2.Distance(m_Camera.position, transform.position);

        if (dist < 5f)
        {
            m_Source.volume = m_MaxVolume;
        }
        else
        {
            // Full volume up to 5 units, falling linearly to zero at 15; e.g. at 10 units the
            // clamp leaves 5, so volume is 0.5 × m_MaxVolume.
            float distance = Mathf.Clamp(dist, 5f, 15f) - 5;
            m_Source.volume = (1 - (distance / 10)) * m_MaxVolume;
        }

    }
}
