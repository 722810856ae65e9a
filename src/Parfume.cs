/*
 * A spray that, while pressed, emits its flow particles and plays its sound, and on each stay
 * frame casts a ray one unit to the right for a character on m_CharacterLayer. The first character
 * hit plays m_SprayEmotion once. m_LastTarget blocks repeats until the ray misses, and with m_Loop
 * set it is also cleared after 1.5 seconds so the emotion can play again.
 */
using UnityEngine;
using System.Collections;

public class Parfume : ArmsUpMount {

	public bool m_Loop;
	public Character m_LastTarget;

	public ExpressionType m_SprayEmotion;
	public LayerMask m_CharacterLayer;
    AudioSource m_Audio;

    ParticleSystem m_Particle;

	protected override void Start()
	{
		base.Start ();

        m_Particle = transform.Find("Particle_flow").GetComponent<ParticleSystem>();
        m_Audio = GetComponent<AudioSource>();
    }

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);
        if (m_Particle != null) { 
        // The emission module is a struct handle; setting enabled on this copy still changes the
        // particle system.
        var emission = m_Particle.emission;
        emission.enabled = true;
        }
        if (m_Audio != null)
        {
            m_Audio.Play();
        }
    }

	public override void ActionUp (Vector3 mousePosition)
	{
		base.ActionUp (mousePosition);

        if (m_Particle != null)
        {
            var emission = m_Particle.emission;
            emission.enabled = false;
        }

        if (m_Audio != null)
        {
           m_Audio.Stop();
        }
    }
		
	public override void ActionStay (Vector3 mousePosition)
	{
		Spray ();

		base.ActionStay (mousePosition);
	}

	protected virtual void Spray()
	{
		RaycastHit2D hit = Physics2D.Raycast (transform.position, Vector3.right, 1.0f, m_CharacterLayer);

		if (hit.collider != null) 
		{
			// A target is already set, so the emotion is not replayed while the ray keeps hitting.
			if(m_LastTarget != null)
				return;

			Character c = hit.transform.GetComponent<Character>();

			if(c == null)
			{
				m_LastTarget = null;
				return;
			}

			m_LastTarget = c;
            m_LastTarget.PlayFacialExpression (m_SprayEmotion, default(Color),false);
            Debug.Log("play");
            if (m_Loop)
            {
                Debug.Log("loop");
                StartCoroutine(LoopEmotion(1.5f));
            }
		} 
		else 
		{
			// A miss clears the target, so the next hit plays the emotion again.
			m_LastTarget = null;
		}

	}

	protected IEnumerator LoopEmotion(float delay)
	{
        Debug.Log(delay);
		yield return new WaitForSeconds (delay);
        Debug.Log("end anim");
        if (m_LastTarget != null)
        {
           
            m_LastTarget = null;
        }
    }
}
