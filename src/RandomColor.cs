/*
 * At start, tints the sprite with a colour picked at random from m_Colors.
 */
using UnityEngine;

public class RandomColor : MonoBehaviour
{
	public Color[] m_Colors;

	void Start ()
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer> ();

		int randomColorIndex = Random.Range(0, m_Colors.Length);

		spriteRenderer.color = m_Colors [randomColorIndex];
	}
}
