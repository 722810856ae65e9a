/*
 * Places and turns a scan line from two values that wrap around every 1.0, so animating a value
 * past 1 keeps the line cycling.
 */
using UnityEngine;

public class ScanMonitorLines : MonoBehaviour
{

    #region Public Variables

    public float m_Value;
    public float m_StartingValue;
    float m_ClampedValue;

    public float m_RotateValue;
    public float m_RotateStartingValue;
    float m_RotateClampedValue;

    public Vector3 m_MaxPos;
    public Vector3 m_MinPos;

    #endregion

    #region Unity Methods

    void Update()
    {
        // Example: 0.8 plus a start of 0.5 wraps to 0.3, which gives 108 degrees.
        m_RotateClampedValue = Mathf.Repeat(m_RotateValue + m_RotateStartingValue, 1.0f);
        transform.localEulerAngles = new Vector3(0, 0, m_RotateClampedValue * 360);

        // The same wrap picks a point between m_MinPos and m_MaxPos; 0.3 is 30% of the way from
        // m_MinPos.
        m_ClampedValue = Mathf.Repeat(m_Value + m_StartingValue, 1.0f);
        transform.localPosition = Vector3.Lerp(m_MinPos, m_MaxPos, m_ClampedValue);
    }
    #endregion

}
