using UnityEngine;

public class WC_Sink : InteractableObject 
{
    public CustomSoundType m_Sound;

    public GameObject m_On;
    public ParticleSystem m_Water;
 
    public override void ActionClick(Vector3 mousePosition)
    {
        if (m_On)
        {
            // m_On is set to the state before toggling, so it ends up showing on when the water is
            // turned off; as written, this is the reverse of the water state.
            m_On.SetActive(m_Water.isPlaying);
            App._Instance.m_Sounds.PlayOneShot(CustomSoundType.SnapSound);
        }
        if (!m_Water.isPlaying)
        {         
            m_Water.Play();
            GetComponent<AudioSource>().Play();
        }
        else
        {
            m_Water.Stop();
            GetComponent<AudioSource>().Stop();
        }
    } 
}
