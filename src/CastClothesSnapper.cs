/*
 * Attaches a set of cast pieces (head, two hands, two feet) to a character's bones while the
 * clothes are worn, and puts them back when the clothes come off. Start finds each piece under
 * m_Parts and caches its local position and Euler angles. OnClothesApplied moves each piece onto a
 * fixed bone path and gives it fixed local angles, positions and sprite flips. It also hides the
 * current shoes and heals four broken-limb conditions. OnClothesRemoved puts the pieces back under
 * m_Parts, restores the cached pose and shows the shoes again, so Start must run before either
 * call.
 */
using UnityEngine;

public class CastClothesSnapper : ClothesSnapper
{
    private GameObject m_Head;
    private GameObject m_LeftHand;
    private GameObject m_RightHand;
    private GameObject m_LeftFoot;
    private GameObject m_RightFoot;

    /// <summary>
    /// Rest local positions relative to m_Parts, read once in Start and written back in
    /// OnClothesRemoved.
    /// </summary>
    private Vector3 m_HeadPos;
    private Vector3 m_LeftHandPos;
    private Vector3 m_RightHandPos;
    private Vector3 m_LeftFootPos;
    private Vector3 m_RightFootPos;

    /// <summary>
    /// Rest local Euler angles relative to m_Parts, used the same way as the cached positions.
    /// </summary>
    private Vector3 m_HeadRot;
    private Vector3 m_LeftHandRot;
    private Vector3 m_RightHandRot;
    private Vector3 m_LeftFootRot;
    private Vector3 m_RightFootRot;
    protected override void Start()
    {
        base.Start();
        // Each of the five named children must exist directly under m_Parts; Transform.Find
        // returns null for a missing name, and the .gameObject access then throws.
        m_Head = m_Parts.transform.Find("Head").gameObject;
        m_LeftHand = m_Parts.transform.Find("LeftHand").gameObject;
        m_RightHand = m_Parts.transform.Find("RightHand").gameObject;
        m_LeftFoot = m_Parts.transform.Find("LeftFoot").gameObject;
        m_RightFoot = m_Parts.transform.Find("RightFoot").gameObject;

        // These are read before any reparenting, so they describe the pose under m_Parts that
        // OnClothesRemoved restores.
        m_HeadPos = m_Head.transform.localPosition;
        m_LeftHandPos = m_LeftHand.transform.localPosition;
        m_RightHandPos = m_RightHand.transform.localPosition;
        m_LeftFootPos = m_LeftFoot.transform.localPosition;
        m_RightFootPos = m_RightFoot.transform.localPosition;

        m_HeadRot = m_Head.transform.localEulerAngles;
        m_LeftHandRot = m_LeftHand.transform.localEulerAngles;
        m_RightHandRot = m_RightHand.transform.localEulerAngles;
        m_LeftFootRot = m_LeftFoot.transform.localEulerAngles;
        m_RightFootRot = m_RightFoot.transform.localEulerAngles;
    }
    public override void OnClothesApplied(Character c)
    {
        base.OnClothesApplied(c);

        // SetParent without a second argument keeps the world pose, so the local angles and
        // positions set below are what actually place each piece on its bone.
        m_Head.transform.SetParent(c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1"));
        m_LeftHand.transform.SetParent(c.transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/LeftArm3 1"));
        m_RightHand.transform.SetParent(c.transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/RightArm3 1"));
        m_LeftFoot.transform.SetParent(c.transform.Find("Body1/LeftLeg1 1/LeftLeg2 1/LeftLeg3 1"));
        m_RightFoot.transform.SetParent(c.transform.Find("Body1/RightLeg1 1/RightLeg2 1/RightLeg3 1"));

        // The hands get mirrored z angles of +21 and -21 degrees, and both feet turn 180 degrees
        // around y.
        m_LeftHand.transform.localEulerAngles = new Vector3(0, 0, 21);
        m_RightHand.transform.localEulerAngles = new Vector3(0, 0, -21);
        m_LeftFoot.transform.localEulerAngles = new Vector3(0, 180, 0);
        m_RightFoot.transform.localEulerAngles = new Vector3(0, 180, 0);

        // These flips are set back to flipY true and flipX false in OnClothesRemoved, not restored
        // from a cached value.
        m_LeftHand.GetComponent<SpriteRenderer>().flipY = false;
        m_RightHand.GetComponent<SpriteRenderer>().flipX = true;

        // The only nonzero values are small z offsets (0.05 head, 0.001 hands, 0.01 feet), which
        // set each piece's depth against its bone.
        m_Head.transform.localPosition = new Vector3(0, 0f, 0.05f);
        m_LeftHand.transform.localPosition = new Vector3(0, 0f, 0.001f);
        m_RightHand.transform.localPosition = new Vector3(0, 0.00f, 0.001f);
        m_LeftFoot.transform.localPosition = new Vector3(0f, 0f, 0.01f);
        m_RightFoot.transform.localPosition = new Vector3(0f, 0f, 0.01f);

        // The character needs a "ShoeTrigger" child with a ShoeTrigger component. Both shoes of
        // the current pair are hidden only when a pair is worn.
        ShoeTrigger st = c.transform.Find("ShoeTrigger").GetComponent<ShoeTrigger>();
        if (st.m_CurrentShoe != null)
        {
            st.m_CurrentShoe.m_RightShoe.gameObject.SetActive(false);
        }
        if (st.m_CurrentShoe != null)
        {
            st.m_CurrentShoe.m_LeftShoe.gameObject.SetActive(false);
        }

        // m_SickMode may be null, and then no condition is healed. Otherwise the four arm and leg
        // breaks are healed together.
        if(c.m_SickMode != null)
        {
            c.m_SickMode.Heal(ConditionType.BrokenArm);
            c.m_SickMode.Heal(ConditionType.BrokenArmRight);
            c.m_SickMode.Heal(ConditionType.BrokenLeg);
            c.m_SickMode.Heal(ConditionType.BrokenLegRight);
        }
    }
    public override void OnClothesRemoved(Character c)
    {
        base.OnClothesRemoved(c);

        // Reparenting comes first because the cached values are local to m_Parts. If they were
        // written before SetParent, the world-pose-keeping reparent would change them.
        m_Head.transform.SetParent(m_Parts.transform);
        m_LeftHand.transform.SetParent(m_Parts.transform);
        m_RightHand.transform.SetParent(m_Parts.transform);
        m_LeftFoot.transform.SetParent(m_Parts.transform);
        m_RightFoot.transform.SetParent(m_Parts.transform);

        m_Head.transform.localPosition = m_HeadPos;
        m_LeftHand.transform.localPosition = m_LeftHandPos;
        m_RightHand.transform.localPosition = m_RightHandPos;
        m_LeftFoot.transform.localPosition = m_LeftFootPos;
        m_RightFoot.transform.localPosition = m_RightFootPos;

        m_LeftHand.GetComponent<SpriteRenderer>().flipY = true;
        m_RightHand.GetComponent<SpriteRenderer>().flipX = false;

        m_Head.transform.localEulerAngles = m_HeadRot;
        m_LeftHand.transform.localEulerAngles = m_LeftHandRot;
        m_RightHand.transform.localEulerAngles = m_RightHandRot;
        m_LeftFoot.transform.localEulerAngles = m_LeftFootRot;
        m_RightFoot.transform.localEulerAngles = m_RightFootRot;

        // Shows both shoes again only if a pair is currently worn. Other shoe state is left as it
        // is.
        ShoeTrigger st = c.transform.Find("ShoeTrigger").GetComponent<ShoeTrigger>();
        if (st.m_CurrentShoe != null)
        {
            st.m_CurrentShoe.m_RightShoe.gameObject.SetActive(true);
            st.m_CurrentShoe.m_LeftShoe.gameObject.SetActive(true);
        }
    }
}
