/*
 * Spins both wheels around the negative z axis while the dragged object coasts, meaning its drag
 * power exceeds 0.01 and it is not pressed. Each frame it turns by speed × |drag power| × initial
 * drag power.
 */
using UnityEngine;
public class WheelChair : MonoBehaviour {
    public InertableObject m_mainScript;
    public Transform m_rW;
    public Transform m_lW;
    public float m_rotationSpeed;
    private void Update()
    {
        if (Mathf.Abs(m_mainScript.m_DragPower) > 0.01f && !m_mainScript.m_Pressed)
        {
            m_lW.Rotate(Vector3.back * m_rotationSpeed * Mathf.Abs(m_mainScript.m_DragPower) * m_mainScript.m_InitialDragPower);
            m_rW.Rotate(Vector3.back * m_rotationSpeed * Mathf.Abs(m_mainScript.m_DragPower) * m_mainScript.m_InitialDragPower);
        }
    }
}
