/*
 * A gravity item that records its rotation and scale at Start. Mounting plays the hand pick sound
 * and sets the configured local pose, or a mirrored one. ResetVisual restores the recorded
 * rotation and scale and takes the floor from the trigger's character.
 */
using UnityEngine;
public class Mount : GravityObject {

    public bool m_IsMounted = false;
    public MountType m_Type;
    public Vector3 m_Position;
    public Vector3 m_Rotation;
    public Vector3 m_Scale = new Vector3(1, 1, 1);

    public int m_InTriggerCount = 0;

    Vector3 m_StartRotation;
    Vector3 m_StartScale;


    protected override void Start() {
        base.Start();

        m_StartRotation = transform.localEulerAngles;
        m_StartScale = transform.localScale;
    }

    /// <summary>
    /// Position is not restored, only rotation and scale, so the caller must place the item.
    /// </summary>
    public virtual void ResetVisual(CharacterTrigger trigger = null) {
        m_Floor = trigger.m_Parent.m_Floor;
        transform.localEulerAngles = m_StartRotation;
        transform.localScale = m_StartScale;
        m_IsMounted = false;
    }

    public virtual void ApplyMountVisual(CharacterTrigger trigger = null) {

        PlayMountSound();

        m_IsMounted = true;
        transform.localEulerAngles = m_Rotation;
        transform.localScale = m_Scale;
        transform.localPosition = m_Position;

    }

    public virtual void ApplyReversedMountVisual(CharacterTrigger trigger = null) {

        PlayMountSound();

        m_IsMounted = true;
        // Mirrors the pose: yaw gains 180 and x and z are negated. For example, rotation (0,30,0)
        // becomes (0,210,0) and position (0.2,0.1,0.05) becomes (-0.2,0.1,-0.05).
        transform.localEulerAngles = new Vector3(m_Rotation.x, m_Rotation.y + 180, m_Rotation.z);
        transform.localScale = m_Scale;
        transform.localPosition = new Vector3(m_Position.x * -1, m_Position.y, m_Position.z * -1);

    }

    public virtual void PlayMountSound() {
        App._Instance.m_Sounds.PlayOneShot(PickSoundType.Hand);
    }
}
