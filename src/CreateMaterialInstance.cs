/*
 * At Start, sets the sprite material's "_ColorUnder" colour. Reading renderer.material gives this
 * renderer its own material copy.
 */
using UnityEngine;
public class CreateMaterialInstance : MonoBehaviour
{
    public Color m_Color = Color.white;
    void Start()
    {
        GetComponent<SpriteRenderer>().material.SetColor("_ColorUnder",  m_Color);
    }
}
