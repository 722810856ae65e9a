/*
 * Carpet holder that cycles a snapped character through yoga poses the same way the ball holder
 * does, and closes the character's eyes while it is held. Poses 1 and 2 start the audio and a
 * particle effect above the head at snap. Release reopens the eyes, sets a neutral face, restores
 * the saved collider and stops the audio and particles. OnEnable plays or stops the audio to match
 * whether something is held.
 */
using UnityEngine;

public class YogaCarpetSnapper : AnimationSnapper
{
    private int m_Random;
    public ParticleSystem m_Particle;
    public Rect[] m_ColliderSettings;
    private Rect m_InitColliderSettings;
    private Animator m_Animator;

    AudioSource m_Audio;

    private void OnEnable()
    {
        // m_Audio is set only in Start, and OnEnable runs before Start, so the first enable skips
        // this.
        if (m_Audio)
        {
            if (m_HoldingObject)
                m_Audio.Play();
            else
                m_Audio.Stop();
        }
    }
    protected override void Start()
    {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }

    public override void OnSnapped(Snapper g)
    {
        base.OnSnapped(g);

        m_Random = (m_Random + 1) % m_ColliderSettings.Length;
        g.GetComponent<Character>().m_YogaPoseIndex = m_Random;
        g.GetComponent<Character>().m_Animator.SetInteger("YogaPoseIndex", m_Random);
        g.GetComponent<Character>().m_ClosedEyes = true;

        var col = g.GetComponent<BoxCollider2D>();
        m_InitColliderSettings = new Rect(col.offset.x, col.offset.y, col.size.x, col.size.y);
        col.offset = new Vector2(m_ColliderSettings[m_Random].x, m_ColliderSettings[m_Random].y);
        col.size = new Vector2(m_ColliderSettings[m_Random].width, m_ColliderSettings[m_Random].height);
    }

    protected override void PlaySnapSound()
    {
        base.PlaySnapSound();
        if (m_Random == 1 || m_Random == 2)
        {
            m_Audio.Play();
            // The offset places the effect 0.15 above the head and 0.1 lower on z.
            m_Particle.transform.position = m_SnapObject.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1").position + new Vector3(0.0f, 0.15f, -0.1f);
            var emission = m_Particle.emission;
            emission.enabled = true;
        }
    }

    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);
        g.GetComponent<Character>().m_ClosedEyes = false;
        g.GetComponent<Character>().PlayFacialExpression(ExpressionType.Neutral);

        var col = g.GetComponent<BoxCollider2D>();
        col.offset = new Vector2(m_InitColliderSettings.x, m_InitColliderSettings.y);
        col.size = new Vector2(m_InitColliderSettings.width, m_InitColliderSettings.height);

        // The particle goes back under this holder before its emission is turned off.
        m_Particle.transform.SetParent(transform);
        var emission = m_Particle.emission;
        emission.enabled = false;
        m_Audio.Stop();
    }
}
