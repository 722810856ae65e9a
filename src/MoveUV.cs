/*
 * Scrolls the shared material's main texture along U or V at m_Speed per second, wrapping the
 * offset with % 1.
 */
using UnityEngine;

public class MoveUV : MonoBehaviour {

	public enum Direction {
		U,
		V
	};

	public Direction m_MoveDirection = Direction.V;
	public float m_Speed;
	private float m_Offset;
	private Material m_Material;

	// Use this for initialization
	void Start () {
		// sharedMaterial is the material asset itself, so every renderer that uses it scrolls as
		// well.
		m_Material = GetComponent <Renderer> ().sharedMaterial;
	}
	
	// Update is called once per frame
	void Update () {
		m_Offset = (m_Offset + Time.deltaTime * m_Speed) % 1f;
		m_Material.mainTextureOffset = new Vector2 ((m_MoveDirection == Direction.U) ? m_Offset : 0, (m_MoveDirection == Direction.V) ? m_Offset : 0);

	}
}
