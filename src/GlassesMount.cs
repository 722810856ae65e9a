/*
 * A mount that parents itself under the "Eyes" child of the given transform. It takes its height
 * from that object's "EyesOpen" sibling and its x and z from m_Position.
 */
using UnityEngine;

public class GlassesMount : MountRefactor
{
    public override void SetParent (Transform t) {
        transform.SetParent(t.Find("Eyes"));
    }
    public override void ApplyMountVisual (CharacterTrigger ct)
    {
        m_IsMounted = true;
        transform.localEulerAngles = m_Rotation;
        transform.localScale = m_Scale;
        // Only y comes from "EyesOpen", so the glasses follow the eye height whatever m_Position.y
        // holds.
        transform.localPosition = new Vector3(m_Position.x, transform.parent.Find("EyesOpen").localPosition.y, m_Position.z);
        EnableColliders(false);
    }
}
