/*
 * Holds a colour value for the object, white by default.
 */
using UnityEngine;

public class ObjectColor : MonoBehaviour
{
    public Color m_Color = Color.white;
}
