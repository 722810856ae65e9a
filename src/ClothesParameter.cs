using UnityEngine;

[System.Serializable]
public class ClothesParameter {//Parameter class, that holds clothes parameters for applying it in a character
	public string m_Name;
	public BodyPart m_BodyPart;
	public int m_TexturePriority;

	public Color m_Color = Color.white;

	public TransformStruct m_Right1;
	public TransformStruct m_Right2;
	public TransformStruct m_Left1;
	public TransformStruct m_Left2;
	public Vector3 m_SkirtPosition;

	/// <summary>
	/// The Full* transforms and sprites are used only by BodyPart.Full, for the legs.
	/// </summary>
	public TransformStruct m_FullRight1;
	public TransformStruct m_FullRight2;
	public TransformStruct m_FullLeft1;
	public TransformStruct m_FullLeft2;

	public TransformStruct m_Body; // body bone, same for both body parts

	public Sprite m_BodySprite;
	public Sprite m_BodySprite2;

	public Sprite m_Sprite1;
	public Sprite m_Sprite2; // arm/leg sprites, depend on BodyPart.

	public Sprite m_FullSprite1;
	public Sprite m_FullSprite2; // arm/leg sprites, depend on full body part.

	public Texture2D m_BodyTexture; // arm / leg / body sprites

	public Texture2D m_FullBodyTexture; // leg / body sprites

	public Texture2D m_SkirtTexture;

	/// <summary>
	/// Flips the left-limb sprites, letting one sprite serve both sides.
	/// </summary>
	public bool m_MirrorSprites;
	public bool m_CanAddLogo;
}
