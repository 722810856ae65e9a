using UnityEngine;

/// <summary>
/// The pair of shoes a character wears, one part on each foot.
/// </summary>
[System.Serializable]
public class Shoes
{
	public Transform m_LeftShoe;
	public Transform m_RightShoe;
}

/// <summary>
/// Sits on the character's "ShoeTrigger" child and knows the shoes it wears (m_CurrentShoe, null
/// when barefoot). Casts hide the shoe they cover and show it again when taken off.
/// </summary>
public class ShoeTrigger : MonoBehaviour
{
	public Shoes m_CurrentShoe;
}
