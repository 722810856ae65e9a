/*
 * Dresses a character's sprite rig from a list of ClothesParameter entries, found by name or by
 * list index. ApplyClothes branches on the entry's body part: lower sets the leg and lower-body
 * sprites and the "_MainTex1" skin texture, upper sets the arm and upper-body sprites, the skirt
 * and "_MainTex", and full sets both. SetTransform is the shared step that shows, places or hides
 * each piece depending on whether it has a sprite. After any branch, the character's stored lower
 * and upper IDs decide the "_LowerInFront" shader flag, and ResetClothes empties the same slots.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ClothesManager : MainComponent {//Script that manages clothes and character clothes

	public Character m_Char;

	public List<ClothesParameter> m_Clothes = new List<ClothesParameter>();

	public ClothesParameter GetParameters(string ClothesName){//Get clothes parameter by name
		// FirstOrDefault returns null when no entry has that name; with duplicate names the first
		// entry wins.
		return m_Clothes.FirstOrDefault(x=>x.m_Name == ClothesName);
	}

	public int GetClothesID(string clothesName){//Get clothes ID by name
		// An unknown name makes GetParameters return null, and IndexOf then yields -1 unless the
		// list itself holds a null entry.
		return m_Clothes.IndexOf(GetParameters(clothesName));
	}

	public void ApplyClothes(Character c, int id){//Apply clothes parameter to character by searching parameter by ID
		// The id is used directly as a list index, so -1 or any out-of-range value throws.
		ApplyClothes(c, m_Clothes[id]);
	}

	public bool IsFullBodyClothes(int id){//Get if clothes is a complete clothes (with lower and upper)
		return m_Clothes[id].m_BodyPart == BodyPart.Full;
	}

	public void ApplyClothes(Character c, ClothesParameter p){//Apply clothes parameter to character
		if(p.m_BodyPart == BodyPart.Lower){
			SetTransform(c.m_LegRightSprite1, p.m_Right1, p.m_Sprite1);
			SetTransform(c.m_LegRightSprite2, p.m_Right2, p.m_Sprite2);
			// Left legs reuse the right-side sprites and are flipped horizontally when
			// m_MirrorSprites is set; arm sprites are never flipped.
			SetTransform(c.m_LegLeftSprite1, p.m_Left1, p.m_Sprite1, p.m_MirrorSprites);
			SetTransform(c.m_LegLeftSprite2, p.m_Left2, p.m_Sprite2, p.m_MirrorSprites);

			SetTransform(c.m_BodySprite2, p.m_Body, p.m_BodySprite2);

			// Lower clothes write "_MainTex1" and upper clothes write "_MainTex", so applying one
			// half keeps the other half's texture.
			c.m_BodySkin.GetComponent<Renderer>().material.SetTexture("_MainTex1", p.m_BodyTexture);
		} else if(p.m_BodyPart == BodyPart.Upper){
			SetTransform(c.m_ArmRightSprite1, p.m_Right1, p.m_Sprite1);
			SetTransform(c.m_ArmRightSprite2, p.m_Right2, p.m_Sprite2);
			SetTransform(c.m_ArmLeftSprite1, p.m_Left1, p.m_Sprite1);
			SetTransform(c.m_ArmLeftSprite2, p.m_Left2, p.m_Sprite2);

			SetTransform(c.m_BodySprite, p.m_Body, p.m_BodySprite);

			// A skirt texture turns the skirt on and moves its bone; without one the skirt is
			// hidden, so upper clothes without a skirt remove any earlier skirt.
			if(p.m_SkirtTexture != null){
				if(c.m_Skirt.gameObject.activeSelf == false){
					c.m_Skirt.gameObject.SetActive(true);
				}
				c.m_Skirt.GetComponent<Renderer>().material.mainTexture = p.m_SkirtTexture;
				c.m_SkirtBone.localPosition = p.m_SkirtPosition;
			} else {
				if(c.m_Skirt.gameObject.activeSelf == true){
					c.m_Skirt.gameObject.SetActive(false);
				}
			}

			c.m_BodySkin.GetComponent<Renderer>().material.SetTexture("_MainTex", p.m_BodyTexture);
		} else if(p.m_BodyPart == BodyPart.Full){
			SetTransform(c.m_ArmRightSprite1, p.m_Right1, p.m_Sprite1);
			SetTransform(c.m_ArmRightSprite2, p.m_Right2, p.m_Sprite2);
			SetTransform(c.m_ArmLeftSprite1, p.m_Left1, p.m_Sprite1);
			SetTransform(c.m_ArmLeftSprite2, p.m_Left2, p.m_Sprite2);

			// Full clothes place the legs from the separate Full fields and sprites, while the
			// arms use the same fields as upper clothes.
			SetTransform(c.m_LegRightSprite1, p.m_FullRight1, p.m_FullSprite1);
			SetTransform(c.m_LegRightSprite2, p.m_FullRight2, p.m_FullSprite2);
			SetTransform(c.m_LegLeftSprite1, p.m_FullLeft1, p.m_FullSprite1, p.m_MirrorSprites);
			SetTransform(c.m_LegLeftSprite2, p.m_FullLeft2, p.m_FullSprite2, p.m_MirrorSprites);

			SetTransform(c.m_BodySprite2, p.m_Body, p.m_BodySprite2);
			SetTransform(c.m_BodySprite, p.m_Body, p.m_BodySprite);

			c.m_BodySkin.GetComponent<Renderer>().material.SetTexture("_MainTex1", p.m_FullBodyTexture);
			c.m_BodySkin.GetComponent<Renderer>().material.SetTexture("_MainTex", p.m_BodyTexture);

			if(p.m_SkirtTexture != null){
				if(c.m_Skirt.gameObject.activeSelf == false){
					c.m_Skirt.gameObject.SetActive(true);
				}
				c.m_Skirt.GetComponent<Renderer>().material.mainTexture = p.m_SkirtTexture;
				c.m_SkirtBone.localPosition = p.m_SkirtPosition;
			} else {
				if(c.m_Skirt.gameObject.activeSelf == true){
					c.m_Skirt.gameObject.SetActive(false);
				}
			}
		}

		// The IDs come from the character, not from p, so they must already be set; if either is
		// negative the flag keeps its old value.
		if(c.m_ClothesLowerID < 0 || c.m_ClothesUpperID < 0)
			return;

		// Example: lower priority 3 against upper priority 2 sets 1, drawing the lower layer in
		// front; equal priorities set 0.
		if(m_Clothes[c.m_ClothesLowerID].m_TexturePriority > m_Clothes[c.m_ClothesUpperID].m_TexturePriority){
			c.m_BodySkin.GetComponent<Renderer>().material.SetFloat("_LowerInFront", 1);
		} else {
			c.m_BodySkin.GetComponent<Renderer>().material.SetFloat("_LowerInFront", 0);
		}
	}

	public void ResetClothes(Character c){//Reset character clothes;
		c.m_ArmRightSprite1.GetComponent<SpriteRenderer>().sprite = null;
		c.m_ArmRightSprite2.GetComponent<SpriteRenderer>().sprite = null;
		c.m_ArmLeftSprite1.GetComponent<SpriteRenderer>().sprite = null;
		c.m_ArmLeftSprite2.GetComponent<SpriteRenderer>().sprite = null;

		c.m_LegRightSprite1.GetComponent<SpriteRenderer>().sprite = null;
		c.m_LegRightSprite2.GetComponent<SpriteRenderer>().sprite = null;
		c.m_LegLeftSprite1.GetComponent<SpriteRenderer>().sprite = null;
		c.m_LegLeftSprite2.GetComponent<SpriteRenderer>().sprite = null;

		c.m_BodySprite.GetComponent<SpriteRenderer>().sprite = null;
		c.m_BodySprite2.GetComponent<SpriteRenderer>().sprite = null;

		c.m_BodySkin.GetComponent<Renderer>().material.SetTexture("_MainTex1", null);
		c.m_BodySkin.GetComponent<Renderer>().material.SetTexture("_MainTex", null);

		// Unlike SetTransform, the sprite objects stay active here with null sprites; only the
		// skirt object is deactivated.
		c.m_Skirt.gameObject.SetActive(false);
	}

	private void SetTransform(Transform t, TransformStruct ts, Sprite s, bool mirrorSprite = false){//Set transform
		// Transform values are applied only when there is a sprite, so a hidden piece keeps its
		// last position, rotation and scale.
		t.gameObject.SetActive(s != null);

		if(s != null){
			t.GetComponent<SpriteRenderer>().sprite = s;
			t.GetComponent<SpriteRenderer>().flipX = mirrorSprite;
			t.localPosition = ts.m_Position;
			t.localEulerAngles = ts.m_Rotation;
			t.localScale = ts.m_Scale;
		} else {
			t.GetComponent<SpriteRenderer>().sprite = null;
		}
	}
}
