/*
 * Sets the mouth sprite from the linked baby's m_MouthSprites; SetMouthSprite fetches the renderer
 * itself if called before Start, and does nothing when no baby is linked.
 */
using UnityEngine;

public class BabyMouth : MonoBehaviour
{
    public Baby m_Baby;
    private SpriteRenderer m_Renderer;

    // Use this for initialization
    private void Start()
    {
        m_Renderer = GetComponent<SpriteRenderer>();
    }

    public void SetMouthSprite(int ID)
    {
        if (m_Baby != null)
        {
            if (m_Renderer == null)
                m_Renderer = GetComponent<SpriteRenderer>();

            m_Renderer.sprite = m_Baby.m_MouthSprites[ID];
        }
    }
}
