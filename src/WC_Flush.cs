/*
 * A flush button that runs the water particles and flush sound. A click or a press starts a flush,
 * and m_Playing blocks another one for two seconds. While held, the button shows its pressed
 * sprite.
 */
using UnityEngine;

public class WC_Flush : InteractableObject 
{
    public CustomSoundType m_Sound;

    public ParticleSystem m_WaterL;
    public ParticleSystem m_WaterR;

    public SpriteRenderer m_This;
    public SpriteRenderer m_Active;
    public bool m_Playing = false;
    public override void ActionClick(Vector3 mousePosition)
    {
        // A press followed by a click in the same gesture starts only one flush, because the press
        // already set m_Playing.
        if(!m_Playing)
        {
            m_Playing = true;
            GetComponent<AudioSource>().Play();
            m_WaterL.Play();
            m_WaterR.Play();
        
            // ResetPlay is called by name, so renaming it breaks this call silently.
            Invoke("ResetPlay", 2);
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if (!m_Playing)
        {
            m_Playing = true;
            GetComponent<AudioSource>().Play();
            m_WaterL.Play();
            m_WaterR.Play();

            Invoke("ResetPlay", 2);
        }
        m_This.enabled = false;
        m_Active.enabled = true;
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        m_This.enabled = true;
        m_Active.enabled = false;
    }

    public void ResetPlay()
    {
        m_Playing = false;
    }
}
