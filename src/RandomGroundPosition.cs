/*
 * Picks random positions inside a box centred on the transform position plus m_Center, m_Width
 * wide and m_Height tall, and draws the box's cross in the editor.
 */
using UnityEngine;

public class RandomGroundPosition : MonoBehaviour
{
	public Vector3 m_Center;
	public float m_Width;
	public float m_Height = 0.5f;

	public float GetRandomHeight (float hitpointY)
	{
		float topLimit = transform.position.y + m_Center.y + m_Height / 2;
		float bottomLimit = transform.position.y + m_Center.y - m_Height / 2;

		// If hitpointY falls below bottomLimit, the result is hitpointY.
		if (hitpointY < topLimit)
        {
			topLimit = hitpointY;
        }

		return Random.Range (Mathf.Min(bottomLimit, topLimit), topLimit);
	}

    public float GetRandomHeight ()
	{
		float topLimit = transform.position.y + m_Center.y + m_Height / 2;
		float bottomLimit = transform.position.y + m_Center.y - m_Height / 2;

		return Random.Range (bottomLimit, topLimit);
	}

	public float GetRandomWidth ()
	{
		// leftLimit holds the larger x, so the range still runs across the full width.
		float leftLimit = transform.position.x + m_Center.x + m_Width / 2;
		float rightLimit = transform.position.x + m_Center.x - m_Width / 2;

		return Random.Range (rightLimit, leftLimit);
	}

	void OnDrawGizmos ()
	{
		Gizmos.color = new Color(1,.5f,0,1);

		Gizmos.DrawLine (transform.position + m_Center, transform.position + m_Center + Vector3.up * m_Height / 2);
		Gizmos.DrawLine (transform.position + m_Center, transform.position + m_Center - Vector3.up * m_Height / 2);
		Gizmos.DrawLine (transform.position + m_Center, transform.position + m_Center + Vector3.right * m_Width / 2);
		Gizmos.DrawLine (transform.position + m_Center, transform.position + m_Center - Vector3.right * m_Width / 2);
	}
}
