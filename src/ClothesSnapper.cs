/*
 * A draggable clothing item that shows either a packed form (the ClothesPacked child with a box
 * collider) or its worn look (sprite, Parts, logo positions and a polygon collider). It packs
 * itself when it lands after a fall. Input on a costume part goes to the costume's owner, and
 * input on an item hanging from a line holder goes to that holder, so the pair slides along the
 * line. Releasing the item over a Character dresses that character with parameters looked up by
 * the object's name, together with any attached costume.
 */
using UnityEngine;
using System.Collections.Generic;
public class ClothesSnapper : Snapper {
    private bool m_StartDraggingWithParent;
    [HideInInspector]
    public ClothesParameter m_Parameters;
    public List<Character> m_Targets = new List<Character>();
    public ExpressionType m_Emotion = ExpressionType.Smile;
    protected Transform m_Parts;
    GameObject m_LogoPositions;
    GameObject m_PackedObject;
    public ClothesSnapper m_Costume;
    public GameObject m_CostumeParts;
    public ClothesSnapper m_CostumeParent;
    [HideInInspector]
    public bool m_InitLockPick;
    public Vector3 m_InitPickOffset;
    public bool m_SwitchToPacked = true;
    protected override void Start() {
        base.Start();
        // A child named ClothesPacked must exist, or this lookup throws.
        m_PackedObject = transform.Find("ClothesPacked").gameObject;
        if (transform.Find("LogoPositions"))
        {
            m_LogoPositions = transform.Find("LogoPositions").gameObject;
        }
        m_Parts = transform.Find("Parts");
        // Landing stops the fall and switches to the packed form.
        GetComponent<GravityObject>().m_HitGroundDelegate = delegate ()
        {
            GetComponent<GravityObject>().m_IsFalling = false;
            EnablePackedObject(true);
        };
        m_Parameters = App._Instance.m_Clothes.GetParameters(gameObject.name);
        if (m_Costume != null)
        {
            m_Costume.m_Parameters = App._Instance.m_Clothes.GetParameters(m_Costume.gameObject.name);
        }
        // The pick settings are saved because dragging from a line holder overrides them; they are
        // restored once the item becomes a free drag.
        m_InitLockPick = GetComponent<GravityObject>().m_LockPickPosition;
        m_InitPickOffset = GetComponent<GravityObject>().m_PickOffset;
        gameObject.layer = 0;
    }
    public override void ActionDown(Vector3 mousePosition) {
        gameObject.layer = 0;
        if (m_CostumeParent != null)
        {
            m_CostumeParent.ActionDown(mousePosition);
            return;
        }
        // On a holder that belongs to a line, the grab offset is stored in the holder, and the
        // pick is unlocked with no offset.
        if (m_Parent != null && m_Parent.GetComponent<ClothesSnapperHolder>() != null && m_Parent.GetComponent<ClothesSnapperHolder>().m_Parent != null)
        {
            m_StartDraggingWithParent = true;
            m_Parent.GetComponent<ClothesSnapperHolder>().StartPosition();
            GetComponent<GravityObject>().m_LockPickPosition = false;
            GetComponent<GravityObject>().m_PickOffset = Vector3.zero;
        }
        else
        {
            m_StartDraggingWithParent = false;
        }
        EnablePackedObject(false);
        if (m_Parent != null && m_Parent.GetComponent<ClothesSnapperHolder>() != null && m_Parent.GetComponent<ClothesSnapperHolder>().m_Parent != null)
        {
            // The holder takes the drag, and the item's own base drag is skipped.
            m_Parent.ActionDown(mousePosition);
            return;
        }
        else
        {
            // Free drag: the saved pick offset is restored.
            GetComponent<GravityObject>().m_PickOffset = m_InitPickOffset;
        }
        base.ActionDown(mousePosition);
    }
    public override void ActionStay(Vector3 mousePosition) {
        if (m_CostumeParent != null)
        {
            m_CostumeParent.ActionStay(mousePosition);
            return;
        }
        if (m_Parent != null && m_Parent.GetComponent<ClothesSnapperHolder>() != null && m_Parent.GetComponent<ClothesSnapperHolder>().m_Parent != null)
        {
            m_Parent.ActionStay(mousePosition);
            return;
        }
        else
        {
            // The drag began on a line, but the holder has since let go, because tear-off clears
            // m_Parent. The press therefore restarts as a free drag, and ActionDown clears the
            // flag, so this happens once.
            if (m_StartDraggingWithParent)
            {
                ActionDown(mousePosition);
                return;
            }
            GetComponent<GravityObject>().m_PickOffset = m_InitPickOffset;
        }
        base.ActionStay(mousePosition);
    }
    public override void ActionUp(Vector3 mousePosition) {
        if (m_CostumeParent != null)
        {
            m_CostumeParent.ActionUp(mousePosition);
            return;
        }
        if (m_Parent != null && m_Parent.GetComponent<ClothesSnapperHolder>() != null && m_Parent.GetComponent<ClothesSnapperHolder>().m_Parent != null)
        {
            m_Parent.ActionUp(mousePosition);
            return;
        }
        base.ActionUp(mousePosition);
        // A release under gravity turns off the polygon collider; the landing delegate later
        // enables the packed form and its box collider.
        if (m_SwitchToPacked && GetComponent<GravityObject>().m_UseGravity)
        {
            GetComponent<PolygonCollider2D>().enabled = false;
        }

    }
    /// <summary>
    /// True shows the packed form and false the worn look, flipping colliders, sprite, Parts and
    /// logo positions together; an attached costume follows. Nothing happens when m_SwitchToPacked
    /// is off. The lookups are repeated so a call made before Start still works.
    /// </summary>
    public virtual void EnablePackedObject(bool value)
    {
        if (!m_SwitchToPacked)
        {
            return;
        }
        if(m_LogoPositions != null)
         m_LogoPositions.SetActive(!value);
        if (m_PackedObject == null)
        {
            m_PackedObject = transform.Find("ClothesPacked").gameObject;
        }
        m_PackedObject.SetActive(value);
        if (GetComponent<SpriteRenderer>())
        {
            GetComponent<SpriteRenderer>().enabled = !value;
        }
        // Needs both a PolygonCollider2D and a BoxCollider2D on the object.
        GetComponent<PolygonCollider2D>().enabled = !value;
        GetComponent<BoxCollider2D>().enabled = value;
        if (m_Parts == null)
        {
            m_Parts = transform.Find("Parts");
        }
        if (m_Parts != null)
        {
            m_Parts.gameObject.SetActive(!value);
        }
        if (m_Costume != null)
        {
            m_Costume.EnablePackedObject(value);
            m_CostumeParts.gameObject.SetActive(!value);
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        // Only overlaps while the item is held count.
        if (!GetComponent<GravityObject>().m_Pressed)
            return;
        Character c = col.GetComponent<Character>();
        if (c == null)
            return;
        // Applying is queued for the release, keyed by the character's object so the exit handler
        // can cancel it. Leaving the character before letting go therefore dresses nobody.
        AddEvent(ActionType.Up, c.gameObject, delegate ()
        {
            ApplyClothes(c);
        },10f);
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if (!GetComponent<GravityObject>().m_Pressed)
            return;
        Character c = col.GetComponent<Character>();
        if (c == null)
            return;
        RemoveEvent(ActionType.Up, c.gameObject);
    }
    public void ApplyClothes(Character c)
    {
        Character ch = c;
        m_CostumeParent = null;
        if (ch == null)
            return;
        m_GravityObject.EnableGravity(false);
        // A costume is dressed first, after its separate parts object is destroyed. It is then
        // detached so it no longer forwards input to this item.
        if (m_Costume != null)
        {
            Destroy(m_CostumeParts);
            m_Costume.gameObject.SetActive(true);
            ch.ApplyClothes(m_Costume.transform, m_Costume.m_Parameters);
            m_Costume.m_CostumeParent = null;
            m_Costume = null;
        }
        ch.ApplyClothes(transform, m_Parameters);
        ch.PlayFacialExpression(m_Emotion, default(Color), false);
        m_Targets.Clear();
        m_Costume = null;
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.SnapSound);
        // Particles appear 0.8 above the item and 0.2 lower in z.
        App._Instance.m_Particles.CreateParticle(ParticleType.ClothesWear, transform.position + new Vector3(0f, 0.8f, -0.2f), 2f);
    }
    public virtual void OnClothesApplied(Character c)
    {

    }
    public virtual void OnClothesRemoved(Character c)
    {
        // Taking the item off lets it fall again.
        m_GravityObject.EnableGravity(true);
    }
}
