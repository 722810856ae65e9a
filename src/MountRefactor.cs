/*
 * The mountable item that CharacterTrigger attaches and releases. Awake records the initial pose,
 * and Start can replace it with manual values. The two mount visuals set a local pose, remember
 * the slot in m_Trigger, hide colliders of locked items and heal the character. ResetVisual undoes
 * all of this except position.
 */
using UnityEngine;

public class MountRefactor : GravityObject {

    [HideInInspector]public ExpressionType m_Emotion;
    public bool m_HasEffect = false;
    public ParticleType m_EffectType;
    [HideInInspector]public bool m_HasMountSound;
    [HideInInspector]public CustomSoundType m_SoundType;

    [HideInInspector]public MountType m_Type;
    [HideInInspector]public bool m_IsMounted = false;
    public string m_CustomParentPath;
    [HideInInspector]public Vector3 m_Position;
    [HideInInspector]public Vector3 m_Rotation;
	/// <summary>
	/// When false, ReleaseObject refuses unless forced, and EnableColliders turns colliders off
	/// while the item is mounted.
	/// </summary>
	public bool m_CanUnmount = true;
    protected Vector3 m_InitRotation;
    protected Vector3 m_InitScale;
    [HideInInspector]public Vector3 m_Scale = new Vector3(1, 1, 1);
    public float m_MinDistance = 1;

    [HideInInspector]public CharacterTrigger m_Trigger;
    [HideInInspector]public bool m_UseManualInitScale = false;
	/// <summary>
	/// Sent to the character's SickMode.Heal each time the item is mounted.
	/// </summary>
	public ConditionType m_HealingType;
	/// <summary>
	/// When set, releasing the item snaps the character's face to Neutral.
	/// </summary>
	public bool m_CanKillMyAnim = false;
    [HideInInspector]public Vector3 m_ManualInitScale;
    [HideInInspector]public bool m_UseManualInitRotation = false;
    [HideInInspector]public Vector3 m_ManualInitRotation;

    /// <summary>
    /// Awake runs before Start, so the manual scale and rotation set in Start override this
    /// captured pose.
    /// </summary>
    protected virtual void Awake() {
        m_InitRotation = transform.localEulerAngles;
        m_InitScale = transform.localScale;
    }

    protected override void Start() {
        base.Start();
        if(m_UseManualInitScale)
        {
            m_InitScale = m_ManualInitScale;
        }

        if (m_UseManualInitRotation)
        {
            m_InitRotation = m_ManualInitRotation;
        }
    }

    public virtual void SetParent (Transform t) {
        transform.SetParent(t);
    }

    /// <summary>
    /// The base accepts every slot; subclasses may refuse one.
    /// </summary>
    public virtual bool CanMount(CharacterTrigger ct) {
        return true;
    }

    /// <summary>
    /// Clears the slot link and turns colliders back on.
    /// </summary>
    public virtual void ResetVisual(CharacterTrigger ct) {
        m_Trigger = null;
        transform.localEulerAngles = m_InitRotation;
        transform.localScale = m_InitScale;
        m_IsMounted = false;
        EnableColliders(true);
    }

    /// <summary>
    /// Sets the pose in local space, so this must run after the item is parented.
    /// </summary>
    public virtual void ApplyMountVisual(CharacterTrigger ct) {

        m_Trigger = ct;
        m_IsMounted = true;
        transform.localEulerAngles = m_Rotation;
        transform.localScale = m_Scale;
        transform.localPosition = m_Position;

        EnableColliders(false);

		// Heals on every mount whenever the character has a SickMode.
		if (ct.m_Parent.m_SickMode != null) {
			ct.m_Parent.m_SickMode.Heal(m_HealingType);
		}
    }

	public virtual void MountSound()
	{
		if (m_HasMountSound) {
			App._Instance.m_Sounds.PlayOneShot (m_SoundType);
		}
	}

	public virtual void MountEffect()
	{
		if (m_HasEffect) {
            // The particle is spawned 0.1 in front of the item on z.
            App._Instance.m_Particles.CreateParticle(m_EffectType, transform.position + new Vector3(0, 0, -0.1f), 2);
		}
	}

    /// <summary>
    /// Same as ApplyMountVisual with the pose mirrored: yaw plus 180, and x and z negated.
    /// </summary>
    public virtual void ApplyReversedMountVisual(CharacterTrigger ct) {
        m_Trigger = ct;
        m_IsMounted = true;
        transform.localEulerAngles = new Vector3(m_Rotation.x, m_Rotation.y + 180, m_Rotation.z);
        transform.localScale = m_Scale;
        transform.localPosition = new Vector3(m_Position.x * -1, m_Position.y, m_Position.z * -1);
        EnableColliders(false);

		if (ct.m_Parent.m_SickMode != null) {
			ct.m_Parent.m_SickMode.Heal(m_HealingType);
		}
    }

    /// <summary>
    /// Only locked items (m_CanUnmount false) have their colliders toggled. Others keep their
    /// colliders while mounted.
    /// </summary>
    protected void EnableColliders(bool value) {
        if (m_CanUnmount == false) {
            Collider2D[] cs = GetComponents<Collider2D>();
            for(int i = 0; i < cs.Length; i++) {
                cs[i].enabled = value;
            }
        }
    }

}
