/*
 * This X-ray holder mirrors a snapped character's skeleton onto its own bone sprites. OnSnapped
 * looks up the character's leg, arm, body and head transforms by fixed paths, swaps the monitor
 * for the bones view, and starts the light, ray camera and audio. It also picks broken or healthy
 * bone sprites from the character's condition. Update then copies each found transform's rotation
 * every frame, and its position shifted 1 unit in negative z. OnReleased reverses the visuals, and
 * OnEnable keeps the audio in step with whether something is held.
 */
using UnityEngine;

public class XRaySnapper : AnimationSnapper
{
    public Sprite m_BrokenLeg;
    public Sprite m_BrokenArm;
    public Sprite m_HealthyArm;
    public Sprite m_HealthyLeg;
    public GameObject m_Monitor;
    public GameObject m_PrinterLights;

    public TweenMaterialColor m_Light;
    public GameObject m_RayCamera;
    public GameObject m_Bones;
    /// <summary>
    /// These display bones are assigned in the inspector, and their indices must match the path
    /// arrays: 3 per limb, counted from the root outward, and 4 for the body.
    /// </summary>
    public Transform[] m_LeftLeg;
    public Transform[] m_RightLeg;
    public Transform[] m_LeftArm;
    public Transform[] m_RightArm;
    public Transform[] m_Body;
    public Transform m_Head;

    private AudioSource m_Audio;

    /// <summary>
    /// OnSnapped fills these with the character's transforms. An entry stays null if its path is
    /// not found in that character.
    /// </summary>
    private Transform m_CharHead;
    private Transform[] m_CharLeftLeg = new Transform[3];
    private Transform[] m_CharRightLeg = new Transform[3];
    private Transform[] m_CharLeftArm = new Transform[3];
    private Transform[] m_CharRightArm = new Transform[3];
    private Transform[] m_CharBody = new Transform[4];
    /// <summary>
    /// The paths are relative to the snapped object's transform. Each entry extends the previous
    /// one, so index i is the i-th joint counted from the root.
    /// </summary>
    readonly string[] m_LeftLegPath = new string[] {"Body1/LeftLeg1 1", "Body1/LeftLeg1 1/LeftLeg2 1", "Body1/LeftLeg1 1/LeftLeg2 1/LeftLeg3 1" };
    readonly string[] m_RightLegPath = new string[] { "Body1/RightLeg1 1", "Body1/RightLeg1 1/RightLeg2 1", "Body1/RightLeg1 1/RightLeg2 1/RightLeg3 1" };
    readonly string[] m_LeftArmPath = new string[] { "Body1/Spine1/Spine2/Spine3/LeftArm1 1", "Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1", "Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/LeftArm3 1"};
    readonly string[] m_RightArmPath = new string[] { "Body1/Spine1/Spine2/Spine3/RightArm1 1", "Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1", "Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/RightArm3 1" };
    readonly string[] m_BodyPath = new string[] { "Body1", "Body1/Spine1", "Body1/Spine1/Spine2", "Body1/Spine1/Spine2/Spine3" };
    readonly string m_HeadPath = "Body1/Spine1/Spine2/Spine3/Head 1";

    /// <summary>
    /// Re-enabling the holder restarts or stops the sound to match whether it holds something. This
    /// step is skipped before Start has fetched the AudioSource.
    /// </summary>
    void OnEnable()
    {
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
        m_Audio = GetComponent<AudioSource>();
        // The light starts in its off state.
        if(m_Light)
            m_Light.Play(false);
        base.Start();
        // If an object is already snapped after base.Start, OnSnapped runs here so that mirroring
        // and visuals are set up for it.
        if (m_SnapObject != null)
            OnSnapped(m_SnapObject);
    }

    void Update()
    {
        if (m_SnapObject == null)
            return;
        if (m_Bones == null)
            return;
        // Only the first left-leg joint is tested, as the sign that the lookups have been done.
        if (m_CharLeftLeg[0] == null)
            return;
        // Each limb array has 3 entries, so one index walks all four limbs at once.
        for (int i = 0; i < m_CharLeftLeg.Length; i++)
        {
            m_LeftLeg[i].rotation = m_CharLeftLeg[i].rotation;
            m_RightLeg[i].rotation = m_CharRightLeg[i].rotation;
            m_LeftArm[i].rotation = m_CharLeftArm[i].rotation;
            m_RightArm[i].rotation = m_CharRightArm[i].rotation;
            // The copy is placed 1 unit lower in z, so it sits at a different depth from the
            // character it follows.
            m_LeftLeg[i].position = m_CharLeftLeg[i].position - new Vector3(0, 0, 1.0f);
            m_RightLeg[i].position = m_CharRightLeg[i].position - new Vector3(0, 0, 1.0f);
            m_LeftArm[i].position = m_CharLeftArm[i].position - new Vector3(0, 0, 1.0f);
            m_RightArm[i].position = m_CharRightArm[i].position - new Vector3(0, 0, 1.0f);
        }
        for (int i = 0; i < m_CharBody.Length; i++)
        {
            m_Body[i].rotation = m_CharBody[i].rotation;
            m_Body[i].position = m_CharBody[i].position - new Vector3(0, 0, 1.0f);
        }
        // The head is optional. A character without the head path leaves the display head where it
        // is.
        if (m_CharHead != null)
        {
            m_Head.rotation = m_CharHead.rotation;
            m_Head.position = m_CharHead.position - new Vector3(0, 0, 1.0f);
        }
    }

    public override void OnSnapped(Snapper g)
    {
        if (m_Bones != null)
            m_Bones.SetActive(true);
        if(m_Monitor != null)
            m_Monitor.SetActive(false);

        // One loop of 3 fills all four limb arrays, and a loop of 4 fills the body, matching the
        // array sizes.
        for (int i = 0; i < 3; i++)
        {
            m_CharLeftLeg[i] = g.transform.Find(m_LeftLegPath[i]);
            m_CharRightLeg[i] = g.transform.Find(m_RightLegPath[i]);
            m_CharLeftArm[i] = g.transform.Find(m_LeftArmPath[i]);
            m_CharRightArm[i] = g.transform.Find(m_RightArmPath[i]);
        }
        for (int i = 0; i < 4; i++)
        {
            m_CharBody[i] = g.transform.Find(m_BodyPath[i]);
        }
        m_CharHead = g.transform.Find(m_HeadPath);
        if (m_PrinterLights != null)
            m_PrinterLights.SetActive(false);
        base.OnSnapped(g);
        if (m_Light != null)
            m_Light.Play(true);
        if (m_RayCamera != null)
            m_RayCamera.SetActive(true);
        // The snapped object should carry a Character, whose condition CalcBrokenParts reads.
        CalcBrokenParts(g.GetComponent<Character>());
        if (m_Audio)
            m_Audio.Play();
    }

    void CalcBrokenParts(Character c)
    {
        // Unless both broken sprites are assigned, the display sprites are left unchanged.
        if (m_BrokenArm == null || m_BrokenLeg == null)
            return;
        // Each limb's middle joint holds the bone sprite: the second child for arms and the first
        // child for legs. A limb shows broken only if the character is sick with that exact
        // condition. For example, BrokenArmRight changes just the right arm and leaves the other
        // three healthy.
        m_LeftArm[1].transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = (c.m_SickMode.m_SickType == ConditionType.BrokenArm && c.m_SickMode.m_IsSick) ? m_BrokenArm : m_HealthyArm;
        m_RightArm[1].transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = (c.m_SickMode.m_SickType == ConditionType.BrokenArmRight && c.m_SickMode.m_IsSick) ? m_BrokenArm : m_HealthyArm;
        m_LeftLeg[1].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = (c.m_SickMode.m_SickType == ConditionType.BrokenLeg && c.m_SickMode.m_IsSick) ? m_BrokenLeg : m_HealthyLeg;
        m_RightLeg[1].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = (c.m_SickMode.m_SickType == ConditionType.BrokenLegRight && c.m_SickMode.m_IsSick) ? m_BrokenLeg : m_HealthyLeg;
    }

    public override void OnReleased(Snapper g)
    {
        // This undoes each visual change made in OnSnapped before the base release runs. The joint
        // references that were found are left in place.
        if (m_Bones)
            m_Bones.SetActive(false);
        if (m_Monitor)
            m_Monitor.SetActive(true);
        if (m_PrinterLights != null)
            m_PrinterLights.SetActive(true);
        if (m_Light)
            m_Light.Play(false);
        if (m_RayCamera)
            m_RayCamera.SetActive(false);
        if (m_Audio)
            m_Audio.Stop();
        base.OnReleased(g);
    }

}
