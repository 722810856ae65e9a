/*
 * A dirt spot that fades its parent's sprite while a "Clean"-tagged collider stays on it, then
 * plays a sound, spawns a particle and destroys itself.
 */
using UnityEngine;

public class Dirt : MonoBehaviour {

    private SpriteRenderer m_Sprite;
    private const string m_CleanTag = "Clean";

    void Start() {
        m_Sprite = transform.parent.GetComponent<SpriteRenderer>();
    }

    void OnTriggerStay2D(Collider2D c) {
        if (c.CompareTag(m_CleanTag)) {
            Clear();
        }
    }

    private void Clear() {
        // Alpha drops by deltaTime/3 on each call, so about three seconds of continuous contact
        // clears a fully opaque sprite.
        m_Sprite.color = new Color(m_Sprite.color.r, m_Sprite.color.g, m_Sprite.color.b, m_Sprite.color.a - Time.deltaTime / 3f);
        if (m_Sprite.color.a <= 0f) {
            App._Instance.m_Sounds.PlayOneShot(CustomSoundType.Bling);
            App._Instance.m_Particles.CreateParticle(ParticleType.MagicDust, transform.position, 2f);
            // Only this object is destroyed; the faded sprite belongs to the parent.
            Destroy(gameObject);
        }
    }

}
