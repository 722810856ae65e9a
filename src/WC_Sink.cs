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
            // Shown when the water is about to be turned on, hidden when it is turned off.
            m_On.SetActive(!m_Water.isPlaying);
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
