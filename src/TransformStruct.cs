/*
 * Stores position, rotation and scale as three serializable Vector3 values.
 */
using UnityEngine;

[System.Serializable]
public struct TransformStruct
{
	public Vector3 m_Position;
	public Vector3 m_Rotation;
	public Vector3 m_Scale;
}
