/*
 * A chair snapper that reshapes the snapped character's BoxCollider2D while seated. On snap it
 * saves the old collider, applies m_ColliderSettings, optionally swaps the body texture by
 * pregnancy, and copies the chair's RotateFactor into the character's ChairMovingFactor.
 * MoveToHolder tweens the character onto the chair's moving part and parents it there. OnReleased
 * restores the saved collider, so each snap must pair with one release.
 */
using UnityEngine;

public class DentistChairSnapper : XRaySnapper
{
    private Transform m_MovingPart;

    /// <summary>
    /// Packs the collider as a Rect: x and y are the offset, width and height are the size.
    /// </summary>
    public Rect m_ColliderSettings;
    private Rect m_InitColliderSettings;

    public bool m_ChangeTexture;
    public Texture2D m_Organs;
    public Texture2D m_Baby;
    private Material m_BodyMaterial;

    protected override void Start()
    {
        m_MovingPart = transform.Find("Chair_Main");
        if (m_ChangeTexture)
        {
            // Renderer.material gives this renderer its own material instance, so the texture
            // swaps in OnSnapped affect only this body.
            m_BodyMaterial = m_Bones.transform.Find("XrayBonesBody/Body0").GetComponent<Renderer>().material;
        }
        base.Start();

        if (m_SnapObject != null)
        {
            m_SnapObject.GetComponent<Animator>().SetFloat("ChairMovingFactor", 0.5f);
        }
    }

    public override void OnSnapped(Snapper g)
    {
        BoxCollider2D coll = g.GetComponent<BoxCollider2D>();
        // Overwritten on every snap, so only the most recently snapped object's collider can be
        // restored.
        m_InitColliderSettings = new Rect(coll.offset.x, coll.offset.y, coll.size.x, coll.size.y);
        coll.offset = new Vector2(m_ColliderSettings.x, m_ColliderSettings.y);
        coll.size = new Vector3(m_ColliderSettings.width, m_ColliderSettings.height);

        base.OnSnapped(g);

        if (m_ChangeTexture)
        {
            if (g.GetComponent<Character>().m_IsPregnant)
            {
                m_BodyMaterial.mainTexture = m_Baby;
            }
            else
            {
                m_BodyMaterial.mainTexture = m_Organs;
            }
        }
        // The chair's own animator value is passed on so the character's pose follows the chair's
        // rotation.
        float root = GetComponent<Animator>().GetFloat("RotateFactor");

        g.GetComponent<Animator>().SetFloat("ChairMovingFactor", root);
    }
    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);
        BoxCollider2D coll = g.GetComponent<BoxCollider2D>();
        coll.offset = new Vector2(m_InitColliderSettings.x, m_InitColliderSettings.y);
        coll.size = new Vector3(m_InitColliderSettings.width, m_InitColliderSettings.height);
        Debug.Log("set back");
    }
    protected override void MoveToHolder(GameObject g, Vector3 offset = default(Vector3), bool fast = false)
    {
        // The target is the chair position moved 0.1 toward the camera on z, minus the character's
        // bottom center, plus offset and the moving part's local position. Example: chair at
        // (2,1,0), center (0,0.5,0), moving part at (0,0.3,0), zero offset gives (2,0.8,-0.1).
        Vector3 target = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f) - g.GetComponent<ObjectBottom>().m_Center + offset + m_MovingPart.transform.localPosition;
        TweenPosition.Begin(g, 0.4f, target, g.transform.position, delegate
        {
            PlaySnapSound();
            PlayEffect();
        }, UITweener.Method.EaseInOut);

        // The snap sound and effect wait for the 0.4 s tween to end, but the animator state and
        // the parent change right away.
        g.GetComponent<Character>().SetAnimatorState(GetStateName(true), true);
        g.transform.SetParent(m_MovingPart);
    }
}
