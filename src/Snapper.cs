/*
 * An interactable that a SnapperHolder can hold; the holder sets m_Parent and calls these hooks.
 */
using UnityEngine;

public class Snapper : InteractableObject {
    public SnapperHolder m_Parent;
    public Vector3 m_Offset;

    public virtual void OnSnapped (SnapperHolder sh) {

    }
    public virtual void OnReleased (SnapperHolder sh) {

    }
}
