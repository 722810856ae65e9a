/*
 * A mountable spray that, while held, emits particles, plays sound and tints any beard or hair
 * just right of the nozzle toward m_Color. The tint strength m_Delta restarts at 0 on each press
 * and grows while colouring, so the change starts faint and speeds up.
 */
using UnityEngine;

public class HairSpray : ArmsUpMount
{
    public float m_Delta;
    private AudioSource m_AudioSource;
    public Color m_Color;
    public LayerMask m_CharacterLayer;
    private ParticleSystem m_Particle;

    protected override void Start()
    {
        base.Start();
        m_Particle = transform.Find("Particle_spray").GetComponent<ParticleSystem>();
        m_AudioSource = GetComponent<AudioSource>();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        //Enable particle emission.
        var eM = m_Particle.emission;
        eM.enabled = true;

        m_Delta = 0f;
        m_AudioSource.Play();
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);

        ChangeColor();
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        //Disable particle emission.
        var eM = m_Particle.emission;
        eM.enabled = false;
        m_AudioSource.Stop();
    }

    private void ChangeColor()
    {
        // Starts 0.2 units above the object and reaches 1 unit right; only colliders on
        // m_CharacterLayer count.
        RaycastHit2D r = Physics2D.Raycast(transform.position + (Vector3.up * 0.2f), Vector3.right, 1f, m_CharacterLayer);

        if (r.collider != null)
        {
            Transform t = r.collider.transform;

            if (t.name == "BeardParent")
            {
                Transform parent = t.transform;

                // Only active beard pieces are tinted. Each gets the lerped color and passes it to
                // its children unless the piece itself is tagged Respawn.
                foreach (Transform tBeard in parent)
                {
                    if (tBeard.gameObject.activeSelf)
                    {
                        var c = Color.Lerp(tBeard.GetComponent<SpriteRenderer>().color, m_Color, m_Delta);
                        tBeard.GetComponent<SpriteRenderer>().color = c;

                        if (tBeard.childCount > 0)
                        {
                            for (int i = 0; i < tBeard.childCount; i++)
                            {
                                if (!tBeard.CompareTag("Respawn"))
                                {
                                    tBeard.GetChild(i).GetComponent<SpriteRenderer>().color = c;
                                }
                            }
                        }

                        // Grows per active piece per frame: with one piece at 60 fps it gains
                        // 1/3000 a frame, about 0.02 a second. Lerp clamps at 1, so after about 50
                        // seconds the color jumps straight to m_Color.
                        m_Delta += Time.deltaTime / 50f;
                    }
                }
            }

            // A transform has one name, so at most one of the two branches runs per hit.
            if (t.name == "HairTrigger")
            {
                // The hair sprites sit under a sibling named "Hair", not under the trigger itself.
                Transform parent = t.parent.Find("Hair");

                foreach (Transform tHair in parent)
                {
                    if (tHair.gameObject.activeSelf)
                    {
                        var c = Color.Lerp(tHair.GetComponent<SpriteRenderer>().color, m_Color, m_Delta);
                        tHair.GetComponent<SpriteRenderer>().color = c;

                        if (tHair.childCount > 0)
                        {
                            for (int i = 0; i < tHair.childCount; i++)
                            {
                                if (!tHair.CompareTag("Respawn"))
                                {
                                    tHair.GetChild(i).GetComponent<SpriteRenderer>().color = c;
                                }
                            }
                        }

                        m_Delta += Time.deltaTime / 50f;
                    }
                }
            }
        }
    }
}
