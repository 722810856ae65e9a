/*
 * Holds a price for an object, 1.99 unless set otherwise.
 */
using UnityEngine;

public class PriceObject : MonoBehaviour
{
	public float m_Price = 1.99f;
}
