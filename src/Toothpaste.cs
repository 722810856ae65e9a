/*
 * Refills a toothbrush it touches while pressed, playing a sound only when the brush actually
 * changed state; while m_AudioObject exists, later contacts are ignored.
 */
using UnityEngine;

public class Toothpaste : InteractableObject
{
    private GameObject m_AudioObject;

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (!m_Pressed)
            return;

        if (m_AudioObject != null)
            return;

        var tB = c.GetComponent<ToothBrush>();

        if (tB != null)
        {
            if (tB.EnableToothPaste(true))
                m_AudioObject = App._Instance.m_Sounds.CreateAudioShot(CustomSoundType.Shampoo);
        }
    }
}
