/*
 * Shows a drop on the slide 0.3 s after a spilling container holding a strongly red liquid enters
 * its trigger, provided that container is still inside. Touching the slide with a pressed object
 * named "Wool" removes the drop. While the slide is snapped to a MicroScope, that scope's monitor
 * is switched to match the drop.
 */
using UnityEngine;

public class MicroPlate : GravityObject
{
    ObjectInstanceCreator m_InstanceCreator;
    float m_time;
    public GameObject m_Drop;
    /// <summary>
    /// Last container collider that entered. It clears on exit, so the delayed ActivateDrop does
    /// nothing if the container has left.
    /// </summary>
    Collider2D m_col;
    protected override void Start()
    {
        base.Start();
        m_InstanceCreator = GetComponent<ObjectInstanceCreator>();
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        // An instance creator with m_Dublicated false ignores every trigger.
        if (m_InstanceCreator != null)
        {
            if (!m_InstanceCreator.m_Dublicated)
            {
                return;
            }
        }

        LiquidContainer l = c.GetComponent<LiquidContainer>();

        if (l != null)
        {
            m_col = c;

            if (l.m_CanSpillWater && l.m_Value > 0.1f)
            {
                // The color must have r above about 0.863 (220/255) and g and b below about 0.392
                // (100/255). For example, (0.9, 0.2, 0.2) passes, while an orange (0.9, 0.5, 0.1)
                // fails on green.
                if (l.m_Material.color.r > 220f / 255f)
                {
                    if (l.m_Material.color.g < 100f / 255f)
                    {
                        if (l.m_Material.color.b < 100f / 255f)
                        {
                            Invoke("ActivateDrop", 0.3f);
                        }
                    }
                } 
            }
        }
        else if(c.name == "Wool" && c.GetComponent<InteractableObject>().m_Pressed)
        {
            DestroyDrop(c.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if(c == m_col)
        {
            m_col = null;
        }
    }

    /// <summary>
    /// Does nothing if the drop is already shown or the container has left. Otherwise it plays the
    /// effect and sound and reveals the drop.
    /// </summary>
    void ActivateDrop()
    {
        if (m_Drop.activeSelf)
            return;

        if (m_col == null)
            return;

        App._Instance.m_Particles.CreateParticle(ParticleType.ClothesWear, transform.position, 2f);
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.WaterPliupt);

        m_Drop.SetActive(true);

        if (GetComponent<Snapper>().m_Parent != null)
        {
            GetComponent<Snapper>().m_Parent.GetComponent<MicroScope>().m_Monitor.SetActive(true);
        }
    }

    /// <summary>
    /// Acts only when a drop is shown. It hides the drop, tints the wool reddish over 0.7 s and
    /// turns off the scope's monitor.
    /// </summary>
    void DestroyDrop (GameObject g)
    {
        if(m_Drop.activeSelf)
        {
            App._Instance.m_Sounds.PlayOneShot(CustomSoundType.SnapSound);
            App._Instance.m_Particles.CreateParticle(ParticleType.ClothesWear, transform.position, 2f);
            TweenSpriteColor.Begin(g, 0.7f, new Color(1, 0.5f, 0.5f));
            m_Drop.SetActive(false);

            if (GetComponent<Snapper>().m_Parent != null)
            {
                GetComponent<Snapper>().m_Parent.GetComponent<MicroScope>().m_Monitor.SetActive(false);
            }
        }
    }
}
