/*
 * Snaps at once with no tween. It plays the sound and effect, parents the object to the holder,
 * copies the holder's rotation so it turns with the holder, and places it at the Snapper's
 * m_Offset plus m_MyOffset.
 */
using UnityEngine;

public class RotatingSnapperHolder : SnapperHolder
{
    protected override void MoveToHolder(GameObject g, Vector3 offset = default(Vector3), bool fast = false)
    {
        PlaySnapSound();
        PlayEffect();
        g.transform.SetParent(transform);
        g.transform.rotation = transform.rotation;
        g.transform.localPosition = g.GetComponent<Snapper>().m_Offset + m_MyOffset;
    }
}
