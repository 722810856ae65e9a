// The characters waiting in the selection panel (J11), as the game's scene holds them: six of them in
// CharSelection/Rig and in CharSelectionRefactor's lists, in different clothes and idle poses, with
// the clothes catalogue their clothes IDs index.
using UnityEngine;

namespace Player
{
    public class CharacterSelection : Room
    {
        public override void Build(Hospital h)
        {
            ClothesManager clothes = h.m_AppScript.m_Clothes;
            int shirt = Clothes(clothes, "Shirt", BodyPart.Upper, false);
            int trousers = Clothes(clothes, "Trousers", BodyPart.Lower, false);
            int dress = Clothes(clothes, "Dress", BodyPart.Full, true);

            Characters.AddToPanel(h, "Character0", 0, shirt, trousers);
            Characters.AddToPanel(h, "Character1", -1, dress, -1);
            Characters.AddToPanel(h, "Character2", 0, -1, trousers);
            Characters.AddToPanel(h, "Character3", -1, shirt, -1);
            Characters.AddToPanel(h, "Character4", 0, dress, -1);
            Characters.AddToPanel(h, "Character5", 0, -1, -1).m_IsPregnant = true;
        }

        /// <summary>A catalogue entry with blank art; returns its ID (its index in m_Clothes).</summary>
        internal static int Clothes(ClothesManager clothes, string name, BodyPart part, bool skirt)
        {
            TransformStruct bone = new TransformStruct { m_Scale = Vector3.one };
            Sprite s = Make.Blank(0.1f);
            clothes.m_Clothes.Add(new ClothesParameter
            {
                m_Name = name, m_BodyPart = part, m_Right1 = bone, m_Right2 = bone, m_Left1 = bone, m_Left2 = bone, m_Body = bone,
                m_FullRight1 = bone, m_FullRight2 = bone, m_FullLeft1 = bone, m_FullLeft2 = bone,
                m_Sprite1 = s, m_Sprite2 = s, m_FullSprite1 = s, m_FullSprite2 = s,
                m_BodySprite = part == BodyPart.Lower ? null : s, m_BodySprite2 = part == BodyPart.Upper ? null : s,
                m_BodyTexture = new Texture2D(4, 4), m_FullBodyTexture = new Texture2D(4, 4), m_SkirtTexture = skirt ? new Texture2D(4, 4) : null
            });
            return clothes.m_Clothes.Count - 1;
        }
    }
}
