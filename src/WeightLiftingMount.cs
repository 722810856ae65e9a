/*
 * Mount that splits weights across both hands: this object is parented to the right hand and its
 * Weights2 child to the left, both found under t's parent. Applying the mount gives both pieces
 * the configured pose, with x mirrored for the left piece. Resetting moves the child back under
 * this object with the local position and rotation saved in Start.
 */
using UnityEngine;

public class WeightLiftingMount : AnimatingMount
{
    private const string m_RightHand = "Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/RightArm3 1";
    private const string m_LeftHand = "Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/LeftArm3 1";

    private Transform m_ChildWeight;
    private Vector3 m_ChildInitPosition;
    private Vector3 m_ChildInitRotation;

    protected override void Start()
    {
        base.Start();
        m_ChildWeight = transform.Find("Weights2");
        m_ChildInitPosition = m_ChildWeight.localPosition;
        m_ChildInitRotation = m_ChildWeight.localEulerAngles;
    }

    public override void SetParent(Transform t)
    {
        transform.SetParent(t.parent.Find(m_RightHand));
        m_ChildWeight.SetParent(t.parent.Find(m_LeftHand));
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);

        m_ChildWeight.SetParent(transform);
        m_ChildWeight.localPosition = m_ChildInitPosition;
        m_ChildWeight.localEulerAngles = m_ChildInitRotation;
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        SetAnimationState(ct, true);

        m_Trigger = ct;
        m_IsMounted = true;

        transform.localEulerAngles = m_Rotation;
        transform.localScale = m_Scale;
        transform.localPosition = m_Position;

        m_ChildWeight.localEulerAngles = m_Rotation;
        m_ChildWeight.localScale = m_Scale;
        // The offset is mirrored for the left hand, so an x of 0.2 on the right becomes -0.2 on
        // the left.
        m_ChildWeight.localPosition = new Vector3(m_Position.x * -1.0f, m_Position.y, m_Position.z);

        EnableColliders(false);
    }
}
