/*
 * Scrolls the main texture of the renderer's own material instance at m_XSpeed and m_YSpeed units
 * per second.
 */
using UnityEngine;

public class MaterialOffsetAnimation : MonoBehaviour {

	Vector2 offset;
	private Material m_Material;
	public float m_XSpeed;
	public float m_YSpeed;

	void Start () {
		m_Material = GetComponent <Renderer> ().material;
		offset = m_Material.GetTextureOffset ("_MainTex");
	}

	void Update () {
		offset += new Vector2 (m_XSpeed * Time.deltaTime, m_YSpeed * Time.deltaTime);
		// % 1 keeps each component between -1 and 1, while the stored offset keeps growing.
		m_Material.mainTextureOffset = new Vector2 (offset.x % 1, offset.y % 1);
	}
}
