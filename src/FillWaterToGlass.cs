/*
 * Pours liquid from one held container into another while the two are close. Trigger callbacks
 * choose a target container and latch it in m_Glass and m_Entered. While this object is held, each
 * ActionStay frame checks the range, tilts this object toward the target on the first frame in
 * range, tints the target, and moves fill from this m_Value into the target's m_Value. Release,
 * moving out of range, running dry or filling the target ends the pour, stops the water sound and
 * tilts the object back. StartPour, EndPour, SetColor and FindMaterial are empty virtual hooks for
 * subclasses.
 */
using UnityEngine;

public class FillWaterToGlass : InteractableObject
{
    public float m_Value;
    GameObject m_Source;
    public Material m_Material;
    public FillWaterToGlass m_Glass;
    public bool m_Entered;
    public bool m_Distance;

    /// <summary>
    /// Counts seconds in OnTriggerStay2D, so a contact that is still present is re-offered to
    /// OnTriggerEnter2D about once per second.
    /// </summary>
    float m_ColliderTimer;

    public bool m_CanRecieveWater;
    public bool m_CanGiveWater;

    protected override void Start()
    {
        base.Start();

        FindMaterial();
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);

        if (!m_Entered)
            return;

        if (m_Glass == null)
            return;

        // A container that can't give water may still pour into one that carries a FillableMouth.
        if (!m_CanGiveWater && !m_Glass.GetComponent<FillableMouth>())
            return;

        if (!m_Glass.m_CanRecieveWater)
            return;

        if (IsCloseEnough())
        {
            // IsCloseTrigger is true only on the first in-range frame, so the tilt, the sound and
            // StartPour happen once per approach.
            if (IsCloseTrigger())
            {
                PlayWaterSound(true);
                RotateToTarget();
                m_Glass.StartPour();
            }

            if (m_Material != null)
                if(m_Glass.m_Value < 1)
                    m_Glass.SetColor(m_Material.color);

            if (m_Glass.m_Value < 1 && m_Value > 0)
            {
                // Moves deltaTime per frame, and both levels are clamped to 0..1, so a full source
                // empties into an empty target in about one second of holding.
                m_Glass.SetWaterLevel(Time.deltaTime);
                SetWaterLevel(Time.deltaTime * -1);
            }
            else
            {
                m_Glass.EndPour();
                RotateToIdle();
                PlayWaterSound(false);
            }              

        }
        else
        {
            // m_Distance marks a pour in progress, so leaving range ends the pour once rather than
            // on every frame.
            if(m_Distance)
            {
                m_Glass.EndPour();
                m_Distance = false;
                RotateToIdle();
                PlayWaterSound(false);
            }
        }

    }

    public override void ActionUp(Vector3 mousePosition)
    {
        if(m_Glass != null)
        {
            m_Glass.EndPour();
        }

        base.ActionUp(mousePosition);

        PlayWaterSound(false);

        m_Distance = false;
        RotateToIdle();
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (!m_CanGiveWater && !c.GetComponent<FillableMouth>())
            return;

        var glass = c.GetComponent<FillWaterToGlass>();

        if (glass != null)
        {
            // The first container entered stays the target until OnTriggerExit2D clears m_Entered;
            // other containers are ignored until then.
            if (!m_Entered)
            {
                m_Glass = glass;
                m_Entered = true;
            }
        }
    }

    void OnTriggerStay2D(Collider2D c)
    {      
        if (m_ColliderTimer > 1)
        {
            OnTriggerEnter2D(c);
            m_ColliderTimer = 0;
        }
        else
        {
            m_ColliderTimer += Time.deltaTime;
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (!m_Pressed)
            return;

        if (!m_Entered)
            return;

        // Only the target being poured into clears it when it leaves.
        if (c.GetComponent<FillWaterToGlass>() == m_Glass)
        {
            TweenRotation.Begin(gameObject, 0.2f, Vector3.zero);
            PlayWaterSound(false);
            m_Glass.EndPour();
            m_Glass = null;
            m_Entered = false;
            m_Distance = false;
        }
    }

    public virtual void StartPour()
    {
    }

    public virtual void EndPour()
    {

    }

    void PlayWaterSound(bool value)
    {
        if(value)
        {       
            if (m_Source == null)
            {
                // Only one water sound object is created while m_Source holds it; stopping
                // destroys that object.
                m_Source = App._Instance.m_Sounds.CreateAudioShot(CustomSoundType.Water);
            }
        }
        else
        {
            if (m_Source != null)
                Destroy(m_Source);
        }
    }

    protected virtual void FindMaterial()
    {

    }

    public virtual void SetWaterLevel(float value)
    {
        m_Value += value;
        m_Value = Mathf.Clamp01(m_Value);
    }

    public virtual void SetColor(Color c)
    {

    }

    bool IsCloseEnough()
    {
        return (Vector2.Distance(m_Glass.transform.position, transform.position + Vector3.up*0.1f) < 0.5f);     
    }

    bool IsCloseTrigger()
    {
        if (!m_Distance)
        {
            m_Distance = true;
            return true;
        }
        else
            return false;
    }

    void RotateToTarget()
    {
        Vector3 target = m_Glass.transform.position.x > transform.position.x ? new Vector3(0, 0, -30) : new Vector3(0, 0, 30);
        TweenRotation.Begin(gameObject, 0.2f, target);
    }

    void RotateToIdle()
    {
       if (GetComponent<MountRefactor>() != null && GetComponent<MountRefactor>().m_IsMounted)
            return;

        TweenRotation.Begin(gameObject, 0.2f, Vector3.zero);
    }
}
