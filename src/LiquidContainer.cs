/*
 * Models a held vessel whose liquid level (0 to 1) moves to or from one linked partner: another
 * container of the same LiquidType, a sink, or a mouth. Trigger callbacks pick that partner and
 * set m_Entered. While the press continues, ActionStay waits 0.4 s, chooses an action string
 * through CheckWhatToDo, then moves liquid by Time.deltaTime each frame and tints the materials
 * and drip particles to match. ActionUp and OnTriggerExit2D end the partner's pour and clear the
 * action so the next press chooses again. SetWaterLevel clamps the level and writes it to each
 * liquid material's "_Alpha", and PlayWaterSound keeps at most one spawned water sound object.
 */
using UnityEngine;
using System;

/// <summary>
/// Liquid container.
/// </summary>
public class LiquidContainer : InteractableObject
{
    /// <summary>
    /// Containers link only to partners of the same type, because OnTriggerEnter2D ignores any
    /// other.
    /// </summary>
    public enum LiquidType
    {
        Food,
        Medical
    }

    /// <summary>
    /// Fill level. SetWaterLevel keeps it within 0..1, and every transfer reads it to decide
    /// whether pouring can continue.
    /// </summary>
    public float m_Value;
    /// <summary>
    /// Spawned water sound object. While it is set, PlayWaterSound(true) spawns no second one.
    /// </summary>
    GameObject m_Source;
    public Material m_Material;
    /// <summary>
    /// Linked partner. When the link is to a sink, this points at this container itself, so calls
    /// through it such as EndPour or the distance check act on self.
    /// </summary>
    public LiquidContainer m_Other;
    /// <summary>
    /// m_Entered is true while a partner is linked. m_Distance is latched by IsCloseTrigger the
    /// first frame the partner is in reach, so the out-of-reach branch ends the pour only once.
    /// </summary>
    public bool m_Entered, m_Distance;
    /// <summary>
    /// Accumulates in OnTriggerStay2D so the enter logic runs again about once per second.
    /// </summary>
    float m_ColliderTimer;
    /// <summary>
    /// If this object is can be pourd in.
    /// </summary>
    public bool m_CanRecieveWater;
    /// <summary>
    /// If this object is can give water to other object.
    /// </summary>
    public bool m_CanGiveWater;
    /// <summary>
    /// If this object object is can take water from other object.
    /// </summary>
    public bool m_CanTakeWater;
    /// <summary>
    /// If this object can pour to other objects.
    /// </summary>
    public bool m_CanSpillWater;
    /// <summary>
    /// If object can be drinked.
    /// </summary>
    public bool m_Drinkable;
    /// <summary>
    /// A mouth keeps no liquid material of its own: Start skips the material lookup, and only a
    /// mouth partner allows the Drink action.
    /// </summary>
    public bool m_IsMouth;
    /// <summary>
    /// Current action: "Take", "Give", "Fill", "Drink" or empty. While it is empty, ActionStay asks
    /// CheckWhatToDo again on every frame.
    /// </summary>
    public string m_ActionToDo;
    /// <summary>
    /// Blood bags draw their liquid with the two materials m_Blood1 and m_Blood2 instead of
    /// m_Material.
    /// </summary>
    public bool m_IsBloodBag;
    Material m_Blood1, m_Blood2;
    /// <summary>
    /// Object rotation when is on the floor.
    /// </summary>
    public float m_GroundRotation;
    /// <summary>
    /// When present, OnTriggerExit2D tweens to its m_Rotation. When absent, the container rotates
    /// itself on press and release.
    /// </summary>
    RotateOnDown m_Rotation;
    public bool m_RotateToTarget;
    /// <summary>
    /// Hold delay before pouring. It resets on release and on any trigger exit.
    /// </summary>
    float m_Timer;
    Collider2D m_OtherC;
    /// <summary>
    /// Optional child named "Tip". When set, pouring happens only while the tip lies inside the
    /// partner collider's bounds.
    /// </summary>
    Transform m_Tip;
    public LiquidType m_Type;

    /// <summary>
    /// SetWaterLevel(0) adds nothing but clamps the level from the inspector and pushes it to the
    /// shader once the materials are found.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (!m_IsMouth)
        {
            FindMaterial();
            SetWaterLevel(0);
        }

        m_Rotation = GetComponent<RotateOnDown>();

        if (transform.Find("Tip"))
        {
            m_Tip = transform.Find("Tip");
        }
    }

    /// <summary>
    /// Without a RotateOnDown component, picking the container up turns it upright (zero rotation).
    /// </summary>
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        if (m_Rotation == null)
        {
            RotateToClicked();
        }
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);

        if (!m_Entered)
            return;

        if (m_Other == null)
            return;

        if (m_Tip != null)
        {
            // The tip's z is replaced by the bounds center z, so the 3D Bounds.Contains check
            // tests only x and y.
            Vector3 tipPosition = new Vector3(m_Tip.position.x, m_Tip.position.y, m_OtherC.bounds.center.z);

            if (!m_OtherC.bounds.Contains(tipPosition))
            {
                return;
            }
        }

        // At 60 fps the 0.4 s delay is about 24 frames of holding before any action is chosen.
        if (m_Timer < 0.4f)
        {
            m_Timer += Time.deltaTime;
            return;
        }

        // The check repeats until an action fits, so pouring can start later, for example once a
        // sink's water begins playing.
        if (m_ActionToDo == string.Empty)
        {
            CheckWhatToDo();
        }

        if (IsCloseEnough())
        {
            // Latches m_Distance, so drifting out of reach below ends the pour once.
            IsCloseTrigger();

            // Take copies the partner's color into this container, Give pushes this container's
            // color onto the partner, and Fill uses a fixed blue. A DripLiquid component's
            // particles always take this container's own color.
            if (m_Material != null || m_IsBloodBag)
            {
                if (m_ActionToDo == "Take")
                {
                    if(!m_Other.m_IsBloodBag)
                        SetColor(m_Other.m_Material.color);
                    else
                        SetColor(m_Other.m_Blood1.color);
                }
                else if (m_ActionToDo == "Give")
                {
                    if(!m_IsBloodBag)
                        m_Other.SetColor(m_Material.color);
                    else
                        m_Other.SetColor(m_Blood1.color);
                }
                else if (m_ActionToDo == "Fill")
                {
                    SetColor(new Color32(13, 166, 220, 255));
                }
                if (GetComponent<DripLiquid>())
                {
                    ParticleSystem.MainModule main = GetComponent<DripLiquid>().m_Dripping.main;
                    if(!m_IsBloodBag)
                        main.startColor = m_Material.color;
                    else
                        main.startColor = m_Blood1.color;
                }
            }

            // The transfer rate is one full level per second: after 0.5 s of Take, 0.5 has moved.
            // Each side clamps to 0..1 on its own.
            if (m_ActionToDo == "Take")
            {
                if (m_Value < 1 && m_Other.m_Value > 0)
                {
                    m_Other.SetWaterLevel(Time.deltaTime * -1);
                    SetWaterLevel(Time.deltaTime);
                }
                else
                {
                    // When this container is full or the source is empty, the sound stops and the
                    // container turns upright, but the action string stays. Transfer therefore
                    // resumes if the levels change.
                    PlayWaterSound(false);

                    if (m_RotateToTarget)
                    {
                        RotateToClicked();
                    }
                }
            }
            else if (m_ActionToDo == "Give")
            {
                if (m_Value > 0 && m_Other.m_Value < 1)
                {
                    m_Other.SetWaterLevel(Time.deltaTime);
                    SetWaterLevel(Time.deltaTime * -1);
                }
                else
                {
                    PlayWaterSound(false);

                    if (m_RotateToTarget)
                    {
                        RotateToClicked();
                    }
                }
            }
            else if (m_ActionToDo == "Fill")
            {
                if (m_Value < 1)
                {
                    SetWaterLevel(Time.deltaTime);
                }
                else
                {
                    PlayWaterSound(false);
                }
            }
            else if (m_ActionToDo == "Drink")
            {
                // Drink only drains this container. Once it is empty, the mouth's EndPour hook
                // runs on every frame that reaches here.
                if (m_Value > 0)
                {
                    SetWaterLevel(Time.deltaTime * -1);
                }
                else
                {
                    m_Other.EndPour();
                    PlayWaterSound(false);

                    if(m_RotateToTarget)
                    {
                        RotateToClicked();
                    }
                }
            }
        }
        else
        {
            // The partner was in reach and has now drifted out, so its pour ends once and the
            // latch clears.
            if (m_Distance)
            {
                m_Other.EndPour();
                m_Distance = false;
                PlayWaterSound(false);
            }
        }
    }

    /// <summary>
    /// The link in m_Other stays in place. Only the action and the delay reset, so pressing again
    /// over the same partner chooses a fresh action.
    /// </summary>
    public override void ActionUp(Vector3 mousePosition)
    {
        m_Timer = 0;
        m_ActionToDo = string.Empty;

        if(m_Other != null)
        {
            m_Other.EndPour();
        }

        base.ActionUp(mousePosition);

        PlayWaterSound(false);

        m_Distance = false;

        if (!m_Rotation)
        {
            RotateToIdle();
        }
    }

    /// <summary>
    /// Links only while pressed, only the first partner, and never to a collider whose
    /// ObjectInstanceCreator has m_Dublicated false.
    /// </summary>
    void OnTriggerEnter2D(Collider2D c)
    {
        if (!m_Pressed)
        {
            return;
        }

        if (c.GetComponent<ObjectInstanceCreator>() && !c.GetComponent<ObjectInstanceCreator>().m_Dublicated)
        {
            return;
        }

        LiquidContainer l = c.GetComponent<LiquidContainer>();

        if (l != null)
        {
            if (this.m_Type != l.m_Type)
                return;

            if (!m_Entered)
            {
                m_Other = l;
                m_OtherC = c;

                m_Entered = true;

                // The link is dropped when the partner is out of reach. OnTriggerStay2D retries it
                // later.
                if (!IsCloseEnough())
                {
                    m_Other = null;
                    m_Entered = false;
                    return;
                }
            }

        }
        else if (c.GetComponent<WC_Sink>())
        {
            // With m_Other set to itself, IsCloseEnough measures the 0.1 upward offset only, so
            // 0.1 < 0.6 and a sink is always in reach.
            if (!m_Entered)
            {
                m_Other = this;
                m_OtherC = c;

                m_Entered = true;
            }
        }
    }

    /// <summary>
    /// Requires a linked m_OtherC. The checks run in priority order Drink, Take, Give. A sink gives
    /// Fill only while its water particle system is playing. If no case matches, the action stays
    /// empty.
    /// </summary>
    public void CheckWhatToDo()
    {
        if (m_OtherC.GetComponent<LiquidContainer>())
        {
            if (m_Drinkable && m_Value > 0 && m_Other.m_IsMouth)
            {
                m_Other.StartPour();
                m_ActionToDo = "Drink";
                PlayWaterSound(true);

                if (m_RotateToTarget)
                {
                    RotateToTarget();
                }
            }
            else if (m_CanTakeWater && m_Other.m_CanGiveWater && m_Value < 1 && m_Other.m_Value > 0)
            {
                m_ActionToDo = "Take";
                PlayWaterSound(true);

                if (m_RotateToTarget)
                {
                    RotateToTarget();
                }
            }
            else if (m_CanSpillWater && m_Other.m_CanRecieveWater && m_Value > 0 && m_Other.m_Value < 1)
            {
                m_ActionToDo = "Give";
                PlayWaterSound(true);

                if (m_RotateToTarget)
                {
                    RotateToTarget();
                }
            }
        }
        else if (m_OtherC.GetComponent<WC_Sink>())
        {
            if (m_OtherC.GetComponent<WC_Sink>().m_Water.isPlaying && m_Value < 1 && m_CanRecieveWater)
            {
                m_ActionToDo = "Fill";
                PlayWaterSound(true);
            }
        }
    }

    /// <summary>
    /// Every time more than 1 s of overlap builds up, the enter logic runs again. This links a
    /// partner that was entered before the press, or one that was too far away at first.
    /// </summary>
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

    /// <summary>
    /// m_Timer resets on any exit, even when the container is not pressed or not linked.
    /// </summary>
    void OnTriggerExit2D(Collider2D c)
    {
        m_Timer = 0;

        if (!m_Pressed)
        {
            return;
        }

        if (!m_Entered)
        {
            return;
        }

        // Only the linked target's leaving ends the link.
        if (c != m_OtherC)
        {
            return;
        }

        // A container partner gets its rotation restored, the sound stopped and its pour ended.
        // All link state then clears, including the distance latch.
        if (c.GetComponent<LiquidContainer>())
        {
            if (m_Pressed)
            {
                if (m_Rotation)
                {
                    TweenRotation.Begin(gameObject, 0.1f, m_Rotation.m_Rotation);
                }
                else
                {
                    RotateToClicked();
                }
            }
            else
            {
                RotateToIdle();
            }

            PlayWaterSound(false);

            m_Other.EndPour();
            m_Other = null;
            m_OtherC = null;

            m_Entered = false;
            m_Distance = false;

            m_ActionToDo = string.Empty;
        }
        else if (c.GetComponent<WC_Sink>())
        {
            if (m_Entered)
            {
                m_Other = null;
                m_OtherC = null;

                m_Entered = false;

                PlayWaterSound(false);

                m_ActionToDo = string.Empty;
            }
        }
    }

    /// <summary>
    /// Empty hooks that the pouring side calls on its partner: StartPour when Drink begins, EndPour
    /// when the pour ends.
    /// </summary>
    public virtual void StartPour()
    {

    }

    public virtual void EndPour()
    {
    }

    /// <summary>
    /// Passing true spawns a water sound object only if none is held. Passing false destroys the
    /// held one.
    /// </summary>
    void PlayWaterSound(bool value)
    {
        if (value)
        {
            if (m_Source == null)
            {
                m_Source = App._Instance.m_Sounds.CreateAudioShot(CustomSoundType.Water);
            }
        }
        else
        {
            if (m_Source != null)
            {
                Destroy(m_Source);
            }
        }
    }

    /// <summary>
    /// Renderer.material returns a per-renderer instance, so level and color changes affect only
    /// this container. The children are found by fixed names.
    /// </summary>
    protected virtual void FindMaterial()
    {
        if(!m_IsBloodBag)
            m_Material = transform.Find("PotWater").GetComponent<MeshRenderer>().material;
        else
        {
            m_Blood1 = transform.Find("BloodPack_Down/PotWater").GetComponent<MeshRenderer>().material;
            m_Blood2 = transform.Find("BloodPack_Up/PotWater").GetComponent<MeshRenderer>().material;
        }
    }

    /// <summary>
    /// Adds the delta, then clamps. For example, 0.95 + 0.1 gives 1.0. The level is shown as shader
    /// alpha on every liquid material.
    /// </summary>
    public virtual void SetWaterLevel(float value)
    {
        m_Value += value;
        m_Value = Mathf.Clamp01(m_Value);
        if (!m_IsBloodBag)
            m_Material.SetFloat("_Alpha", m_Value);
        else
        {
            m_Blood1.SetFloat("_Alpha", m_Value);
            m_Blood2.SetFloat("_Alpha", m_Value);
        }
    }

    public virtual void SetColor(Color c)
    {
        if (m_Material != null)
        {
            m_Material.color = c;
        }
        if (m_IsBloodBag)
        {
            m_Blood1.color = c;
            m_Blood2.color = c;
        }
    }

    /// <summary>
    /// Uses the 2D distance from the partner's pivot to a point 0.1 above this pivot. For example,
    /// a partner 0.5 to the right at +0.1 height is 0.5 away, which is within the 0.6 limit.
    /// </summary>
    bool IsCloseEnough()
    {
        if (m_Other)
        {
            return Vector2.Distance(m_Other.transform.position, transform.position + Vector3.up * 0.1f) < 0.6f;
        }

        return false;
    }

    /// <summary>
    /// Returns true only on the first call after m_Distance was cleared.
    /// </summary>
    bool IsCloseTrigger()
    {
        if (!m_Distance)
        {
            m_Distance = true;
            return true;
        }

        return false;
    }

    void RotateToClicked()
    {
        TweenRotation.Begin(gameObject, 0.2f, Vector3.zero);
    }

    /// <summary>
    /// Tilts 30° toward the partner: -30 (clockwise) when the partner is to the right, +30
    /// otherwise.
    /// </summary>
    void RotateToTarget()
    {
        Vector3 rotation = m_Other.transform.position.x > transform.position.x ? new Vector3(0, 0, -30) : new Vector3(0, 0, 30);
        TweenRotation.Begin(gameObject, 0.2f, rotation);
    }

    /// <summary>
    /// A mounted object keeps its rotation, and one snapped to a parent turns upright. Anything
    /// else rotates to m_GroundRotation.
    /// </summary>
    public void RotateToIdle()
    {
        if (GetComponent<MountRefactor>() != null)
        {
            if (GetComponent<MountRefactor>().m_IsMounted)
            {
                return;
            }
        }

        if(GetComponent<Snapper>() != null)
        {
            if(GetComponent<Snapper>().m_Parent != null)
            {
                RotateToClicked();
                return;
            }
        }

        TweenRotation.Begin(gameObject, 0.2f, new Vector3(0, 0, m_GroundRotation));
    }
}
