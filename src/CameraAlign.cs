/*
 * Keeps an object following the main camera along x, y or both, each axis shifted by its offset,
 * but only while the app's camera movement is enabled. Start stores the starting position, so any
 * axis that is not followed, and z, keep their starting values. Each frame, the followed axes are
 * updated, x is clamped into the current floor's rectangle, and the result is applied.
 */
using UnityEngine;

public class CameraAlign : MonoBehaviour {
    public AllignType m_AllignType = AllignType.X;
    public float m_OffsetX;
    public float m_OffsetY;

    private Vector3 m_Position;
    private Transform m_Transform;
    private Transform m_Camera;

    void Start () {
        m_Transform = transform;
        m_Position = m_Transform.position;
        if(Camera.main != null)
            m_Camera = Camera.main.transform;
    }
    void Update () {
        Allign();
    }
    void Allign () {
        if(Camera.main == null)
            return;
        if(m_Camera == null)
            m_Camera = Camera.main.transform;
        if(!App._Instance.m_Camera.m_EnabledMovement)
            return;

        switch(m_AllignType) {
            case AllignType.All:
                m_Position.x = m_Camera.position.x + m_OffsetX;
                m_Position.y = m_Camera.position.y + m_OffsetY;
                ClampPosition(ref m_Position);
                m_Transform.position = m_Position;
                break;
            case AllignType.X:
                m_Position.x = m_Camera.position.x + m_OffsetX;
                ClampPosition(ref m_Position);
                m_Transform.position = m_Position;
                break;
            case AllignType.Y:
                m_Position.y = m_Camera.position.y + m_OffsetY;
                ClampPosition(ref m_Position);
                m_Transform.position = m_Position;
                break;
        }
    }
    void ClampPosition (ref Vector3 pos) {
        Rect rect = App._Instance.m_Camera.GetCurrentFloorRect();
        // Only x is clamped: with the floor rect at x 0 and width 8, a camera at x 10 with offset
        // 2 puts the object at 8.
        pos.x = Mathf.Clamp(pos.x, rect.x, rect.x + rect.width);
    }
}
