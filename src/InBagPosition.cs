/*
 * Only stores two inspector-set vectors, a position and a rotation.
 */
using UnityEngine;

public class InBagPosition : MonoBehaviour {

	public Vector3 m_Position;
	public Vector3 m_Rotation;
}
