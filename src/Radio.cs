/*
 * A radio whose press cycles through three stations and then off. m_Index goes -1, 0, 1, 2 and
 * back to -1, and selects the clip from m_Sounds and the note colour from m_Colors. It also
 * selects which on/off sprites show. The optional "Particle2" child supplies the emitted notes.
 * OnEnable resumes the current station after the object is re-enabled.
 */
using UnityEngine;

public class Radio : InteractableObject 
{
    public Color[] m_Colors;
    public AudioClip[] m_Sounds;
    public SpriteRenderer[] m_SpritesOn;
    public SpriteRenderer[] m_SpritesOff;

    /// <summary>
    /// -1 means off; 0 to 2 index m_Sounds and m_Colors, which need at least three entries.
    /// </summary>
    private int m_Index = -1;
    private bool m_Enabled;
    private ParticleSystem m_Particle;
    private ParticleSystem.EmissionModule m_Particle2;
    private AudioSource m_Audio;

    void OnEnable()
    {
        // On the first enable m_Index is still -1, so neither branch touches m_Audio before Start
        // has fetched it.
        if (m_Index > 2)
        {
            m_Index = -1;
            m_Audio.Stop();
            m_Particle2.enabled = false;
        }
        else if (m_Index >= 0)
        {
            m_Audio.clip = m_Sounds[m_Index];
            m_Audio.Play();
            if (m_Particle)
                m_Particle2.enabled = true;
        }
    }


    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
        if (transform.Find("Particle2"))
        {
            m_Particle = transform.Find("Particle2").GetComponent<ParticleSystem>();
            m_Particle2 = m_Particle.emission;
            m_Particle2.enabled = false;
        }
    }
    public override void ActionDown(Vector3 mousePosition)
    {
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.RadioClick);
        m_Index++;
        if (m_Index > 2)
        {
            m_Index = -1;
            m_Audio.Stop();
            // Without a "Particle2" child there are no notes to stop or colour.
            if (m_Particle)
                m_Particle2.enabled = false;
        }
        else
        {
            m_Audio.clip = m_Sounds[m_Index];
            m_Audio.Play();
            if (m_Particle)
            {
                m_Particle2.enabled = true;
                m_Particle.startColor = m_Colors[m_Index];
            }
        }
        for (int i = 0; i < m_SpritesOn.Length; i++)
        {
            // With m_Index 1, only on-sprite 1 shows and off-sprites 0 and 2 show; at -1 every
            // on-sprite hides and every off-sprite shows.
            m_SpritesOn[i].enabled = (i == m_Index);
        }
        for (int i = 0; i < m_SpritesOff.Length; i++)
        {
            m_SpritesOff[i].enabled = !(i == m_Index);
        }
       base.ActionDown(mousePosition);
    }
}
