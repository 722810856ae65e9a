/*
 * Banknote that, once mounted, sheds its colliders and handling components and stacks on its
 * mount, with each note offset and rotated by its place in the stack.
 */
using UnityEngine;

public class MoneyMountOnly : MountOnly
{
    private int m_Count = 1;

    public Sprite[] m_Sprites;

    public ATM atmRef;

    protected override void Start()
    {
        base.Start();
        // Random.Range with int arguments excludes the upper bound, so every index from 0 to
        // Length-1 can be picked.
        GetComponent<SpriteRenderer>().sprite = m_Sprites[Random.Range(0, m_Sprites.Length)];
    }

    public override void ApplyMountVisual()
    {
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.SnapSound);
        App._Instance.m_Particles.CreateParticle(ParticleType.ClothesWear, m_CurrentMount.transform.position - new Vector3(0, 0, 1), 2f);
        Destroy(GetComponent<ArmsUpMount>());
        Destroy(GetComponent<BoxCollider2D>());
        Destroy(GetComponent<PolygonCollider2D>());
        Destroy(GetComponent<RotateOnGround>());
        m_IsMounted = true;
        // Reads the mount's counter and then increments it. A mount at 1 gives this note 1 and
        // moves to 2, so the next note gets 2, and the clamp stops the offsets growing past 5.
        m_Count = m_CurrentMount.GetComponent<MoneyMountOnly>().m_Count++;
        m_Count = Mathf.Clamp(m_Count, 1, 5);
        transform.localEulerAngles = m_Rotation * m_Count;
        transform.localScale = m_Scale;
        transform.localPosition = m_Position * m_Count;
        atmRef.m_CreatedMoney.Remove(gameObject);
    }
}
