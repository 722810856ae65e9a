/*
 * Each frame, turns this object's transform to face m_Target.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform m_Target;

    void Update()
    {
        transform.LookAt(m_Target);
    }
}
