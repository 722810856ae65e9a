/*
 * When applied, the mount hands the character its own mouth sprites and shows the first on the
 * character's mouth renderer. It spawns a clothes particle only if more than a second has passed
 * since Start, so mounts applied at startup stay quiet. Resetting also restores unit scale and
 * zero rotation.
 */
using UnityEngine;

public class ToothMount : MountRefactor
{
    public Sprite[] m_MouthSprites;
    private float m_AwakeTime;

    protected override void Start()
    {
        base.Start();
        m_AwakeTime = Time.realtimeSinceStartup;
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);

        ct.m_Parent.m_MouthSprites = m_MouthSprites;
        ct.m_Parent.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Mouth").GetComponent<SpriteRenderer>().sprite = m_MouthSprites[0];

        if (Mathf.Abs(Time.realtimeSinceStartup - m_AwakeTime) > 1.0f && m_AwakeTime != 0.0f)
            App._Instance.m_Particles.CreateParticle(ParticleType.ClothesWear, ct.transform.position - new Vector3(0.0f, 0.0f, 1.0f), 2.0f);
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;
    }
}
