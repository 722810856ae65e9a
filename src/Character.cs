/*
 * Runs a draggable character built on GravityObject. Start caches child bones, sprites and
 * triggers by fixed hierarchy paths, applies saved clothes and registers with the app's reposition
 * service. A drag runs through ActionDown, ActionStay and ActionUp: down moves the hierarchy to
 * the UI layer, stay turns the pointer into a world position through either the selection camera
 * or the main camera and can hand the character between the selection panel and the game, and up
 * restores the layers and fades animator layer 3 out. Expressions take a clip from a per-emotion
 * SoundList, keep the spawned audio object in m_AudioSource, play a mouth animator state and
 * return to Neutral after the clip's length.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hands out its clips in order and wraps back to the first. With 3 clips, calls return clips 0, 1,
/// 2, 0, 1 and so on.
/// </summary>
[Serializable]
public class SoundList
{
    /// <summary>
    /// Index of the next clip to return. It can end up at or past Count if the list shrinks, and
    /// GetSound handles that case.
    /// </summary>
    private int index = 0;
    public List<AudioClip> m_Sounds = new List<AudioClip>();

    public AudioClip GetSound()
    {
        // An empty list yields null, so callers must handle a null clip.
        if (m_Sounds.Count == 0)
            return null;

        AudioClip result = null;

        // Wraps once the index has reached or passed the end. With Count 2 and index 2, this
        // returns clip 0 and sets index to 0, and the increment below makes the next call return
        // clip 1.
        if (index >= m_Sounds.Count)
        {
            result = m_Sounds[0];
            index = 0;
        }
        else
        {
            result = m_Sounds[index];
        }
        index++;
        return result;
    }
}

public class Character : GravityObject
{
    /// <summary>
    /// Decides which camera converts the pointer into world space, and whether a drag can hand the
    /// character out of the panel into the game.
    /// </summary>
    public bool m_InGUI;
    /// <summary>
    /// Set once a drag has left the panel, started in the game, or pulled upward more than 0.1
    /// units. It gates both position updates and the drag animation.
    /// </summary>
    bool m_MovedToGame;
    public GameObject m_LowerPart;
    public GameObject m_UpperPart;
    /// <summary>
    /// The last bool parameter set through SetAnimatorState. OnEnable applies it again, and while
    /// it is non-empty RecalculateAnimator keeps the Animator enabled.
    /// </summary>
    [HideInInspector] public string m_AnimationStateName = string.Empty;
    /// <summary>
    /// Current weight of animator layer 3. Both ProcessDragging and MoveToLayerWeight ease it.
    /// </summary>
    float m_DragLayerWeight;
    /// <summary>
    /// Only one MoveToLayerWeight runs at a time, because ActionDown and ActionUp stop the previous
    /// one before starting another.
    /// </summary>
    Coroutine m_LayerWeightRoutine;
    /// <summary>
    /// Smoothed drag values that are written to the DragPowerHorizontal and DragPowerVertical
    /// parameters.
    /// </summary>
    Vector2 m_AnimationDragPower;
    public bool m_AnimationStateValue;
    [HideInInspector] public Animator m_Animator;
    Animator m_PrivateEyeAnimator;
    /// <summary>
    /// Holds the last value written through the write-only m_ClosedEyes, so that OnEnable can apply
    /// it again.
    /// </summary>
    bool m_PrivateClosedEyes;
    [HideInInspector]
    public Animator m_EyeAnimator
    {
        get
        {
            if (!m_PrivateEyeAnimator)
                m_PrivateEyeAnimator = transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Eyes").GetComponent<Animator>();
            return m_PrivateEyeAnimator;
        }
    }
    /// <summary>
    /// Write-only. It sets InverseBlinking on the eye animator and records the value.
    /// </summary>
    public bool m_ClosedEyes
    {
        set
        {
            m_EyeAnimator.SetBool("InverseBlinking", value);
            m_PrivateClosedEyes = value;
        }
    }

    Transform m_Spine1;
    Transform m_Spine2;
    [HideInInspector] public Transform m_BodySkin;
    [HideInInspector] public Transform m_LegRightSprite1;
    [HideInInspector] public Transform m_LegRightSprite2;
    [HideInInspector] public Transform m_LegLeftSprite1;
    [HideInInspector] public Transform m_LegLeftSprite2;
    [HideInInspector] public Transform m_ArmRightSprite1;
    [HideInInspector] public Transform m_ArmRightSprite2;
    [HideInInspector] public Transform m_ArmLeftSprite1;
    [HideInInspector] public Transform m_ArmLeftSprite2;
    [HideInInspector] public Transform m_BodySprite2;
    [HideInInspector] public Transform m_BodySprite;
    [HideInInspector] public Transform m_Skirt;
    [HideInInspector] public Transform m_SkirtBone;
    [HideInInspector] public CharacterTrigger m_RightTrigger;
    [HideInInspector] public CharacterTrigger m_LeftTrigger;
    [HideInInspector] public CharacterTrigger m_BodyTrigger;
    public bool m_IsPregnant;
    Transform m_Logos;
    public ParticleSystem m_MouthParticle;
    public Sprite[] m_MouthSprites;
    /// <summary>
    /// Indexed by (int)ExpressionType, and each entry cycles through its own clips.
    /// </summary>
    public List<SoundList> m_EmotionSound;
    public bool m_LockedAnimation;
    [HideInInspector] public ExpressionType m_CurrentEmotion;

    [HideInInspector] public GameObject m_AudioSource;
    public int m_IdleIndex;
    public int m_YogaBallIndex;
    public int m_YogaPoseIndex;
    /// <summary>
    /// Volume for every expression other than Talk, Open and Eat, which use fixed lower values.
    /// </summary>
    float m_Volume = 0.8f;

    /// <summary>
    /// Rolling windows holding up to 10 recent clamped touch deltas per axis. They are averaged to
    /// drive the drag blend.
    /// </summary>
    List<float> m_HorizontalValues = new List<float>();
    List<float> m_VertivalValues = new List<float>();

    /// <summary>
    /// Pushes the stored idle, yoga and sickness values and the remembered bool state into the
    /// Animator on each enable. m_Animator is only assigned in Start or SetAnimatorState, so on the
    /// first enable only LateStart runs, and on first activation LateStart is also started a second
    /// time from Start.
    /// </summary>
    private void OnEnable()
    {
        if(m_Animator != null)
        {
            m_Animator.SetInteger("IdleIndex", m_IdleIndex);
            m_Animator.SetInteger("YogaBallIndex", m_YogaBallIndex);
            m_Animator.SetInteger("YogaPoseIndex", m_YogaPoseIndex);
            if (m_SickMode != null && m_SickMode.m_IsSick)
            {
                // The animator index is the sick type minus one. For example, a type whose value
                // is 1 sets SickIndex to 0.
                m_Animator.SetInteger("SickIndex", (int)m_SickMode.m_SickType - 1);
                m_ClosedEyes = true;
                m_EmotionsPlayer.SetFloat("Sickness", 1.0f);
            }
            else
            {
                m_ClosedEyes = m_PrivateClosedEyes;
            }
        }
        if (m_AnimationStateName != string.Empty && m_Animator != null)
        {
            m_Animator.SetBool(m_AnimationStateName, m_AnimationStateValue);
        }
        StartCoroutine(LateStart());
    }

    /// <summary>
    /// Enables the Animator only when forced, when any of layers 1 to 3 has weight above zero, or
    /// when a bool state name is stored. Otherwise it disables the Animator, which freezes the
    /// current pose.
    /// </summary>
    public void RecalculateAnimator(bool force = false)
    {
        bool state = force;
        if(m_Animator == null)
        {
            return;
        }
        if (m_Animator.GetLayerWeight(1) > 0)
            state = true;

        if (m_Animator.GetLayerWeight(2) > 0)
            state = true;

        if (m_Animator.GetLayerWeight(3) > 0)
            state = true;

        if (m_AnimationStateName != string.Empty)
            state = true;

        m_Animator.enabled = state;
    }

    /// <summary>
    /// Links every child CharacterTrigger back to this character before any Start runs.
    /// </summary>
    void Awake()
    {
        SetParentForChildren();
    }

    protected override void Start()
    {
        base.Start();
        // With a HatTrigger present, the rest of setup is skipped and m_Animator stays null. This
        // is why other methods check it for null.
        if (GetComponent<HatTrigger>() != null)
            return;
        m_Animator = GetComponent<Animator>();
        // Any value other than -1 is replaced by 0, 1, 2 or 3, since the integer Range excludes
        // its upper bound. A value of -1 is kept and sent to the Animator as is.
        if (m_IdleIndex != -1)
        {
            m_IdleIndex = UnityEngine.Random.Range(0, 4);
        }
        m_Animator.SetInteger("IdleIndex", m_IdleIndex);
        m_BodySkin = transform.Find("Body0");
        m_LegRightSprite1 = transform.Find("Body1/RightLeg1 1/RightSprite1");
        m_LegRightSprite2 = transform.Find("Body1/RightLeg1 1/RightLeg2 1/RightSprite2");
        m_LegLeftSprite1 = transform.Find("Body1/LeftLeg1 1/LeftSprite1");
        m_LegLeftSprite2 = transform.Find("Body1/LeftLeg1 1/LeftLeg2 1/LeftSprite2");
        m_ArmLeftSprite1 = transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftSprite1");
        m_ArmLeftSprite2 = transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/LeftSprite2");
        m_ArmRightSprite1 = transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/RightSprite1");
        m_ArmRightSprite2 = transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/RightSprite2");
        // These three nodes must each carry a CharacterTrigger.
        m_RightTrigger = transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/RightArm3 1").GetComponent<CharacterTrigger>();
        m_LeftTrigger = transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/LeftArm3 1").GetComponent<CharacterTrigger>();
        m_BodyTrigger = transform.Find("BodyTrigger").GetComponent<CharacterTrigger>();
        m_Logos = transform.Find("Body1/Spine1/Spine2/LogoPositions");
        m_Spine1 = transform.Find("Body1/Spine1");
        m_Spine2 = transform.Find("Body1/Spine1/Spine2");
        m_BodySprite = transform.Find("Body1/BodySprite");
        m_BodySprite2 = transform.Find("Body1/BodySprite2");
        m_Skirt = transform.Find("Skirt");
        m_SkirtBone = transform.Find("Body1/BodySkirt");
        m_MouthParticle = transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Mouth/Particle_eating").GetComponent<ParticleSystem>();
        // Runs after all the child references are cached, because the clothes system receives this
        // character and reads its parts.
        ApplyClothes();
        StartCoroutine(LateStart());
        App._Instance.m_Reposition.RegisterCharacter(this);
        if(m_SickMode)
        {
            m_SickMode.Init();
        }

    }

    /// <summary>
    /// Holds the eye animator off for a random 0.1 to 0.7 seconds and then gives it a random speed
    /// between 0.85 and 1.1, so the blinking of several characters drifts apart. Finally it
    /// force-enables the body Animator; the next unforced RecalculateAnimator may turn it off
    /// again.
    /// </summary>
    IEnumerator LateStart()
    {
        m_EyeAnimator.enabled = false;
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.700f));
        m_EyeAnimator.enabled = true;
        m_EyeAnimator.speed = UnityEngine.Random.Range(0.85f, 1.1f);
        RecalculateAnimator(true);

    }

    int m_LastLogosID = -1;

    /// <summary>
    /// Indices into the app's clothes list, where -1 means nothing is worn. ApplyUpper and
    /// ApplyLower set them through IndexOf.
    /// </summary>
    public int m_ClothesUpperID = -1;
    public int m_ClothesLowerID = -1;

    /// <summary>
    /// True while the upper slot holds a full-body item. Applying an upper or lower item clears it
    /// after resetting the clothes.
    /// </summary>
    public bool m_HasFullBody;

    /// <summary>
    /// Children that were on the Dragged layer when the hierarchy moved to UI. ActionUp returns
    /// them to Dragged instead of Default.
    /// </summary>
    public List<GameObject> m_MountObjects = new List<GameObject>();


    /// <summary>
    /// Only objects on the Default, UI, Ground or Dragged layer are retagged. Objects on other
    /// layers keep their layer, but their children are still visited.
    /// </summary>
    void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (null == obj)
            return;

        if (obj.layer == (int)Layers.Default || obj.layer == (int)Layers.UI || obj.layer == (int)Layers.Ground || obj.layer == (int)Layers.Dragged)
        {
            if (obj.layer == (int)Layers.Dragged && newLayer == (int)Layers.UI)
                m_MountObjects.Add(obj);

                // Despite the indentation, this runs for all four accepted layers, not only for
                // recorded mount objects.
                obj.layer = newLayer;
        }

        foreach (Transform child in obj.transform)
        {
            if (null == child)
                continue;
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    /// <summary>
    /// Runs each frame the Animator is enabled and updates. Spine2 is a child of Spine1, so
    /// Spine2's children end up at 1.2 × 0.8 = 0.96 scale.
    /// </summary>
    void OnAnimatorMove()
    {
        if (m_IsPregnant)
        {
            m_Spine1.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            m_Spine2.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }

    /// <summary>
    /// Restores the saved clothes by ID. Only the upper ID is checked for full-body clothing.
    /// </summary>
    void ApplyClothes()
    {
        if (m_ClothesUpperID != -1)
        {
            if (App._Instance.m_Clothes.IsFullBodyClothes(m_ClothesUpperID))
                m_HasFullBody = true;
            App._Instance.m_Clothes.ApplyClothes(this, m_ClothesUpperID);
        }
        if (m_ClothesLowerID != -1)
        {
            App._Instance.m_Clothes.ApplyClothes(this, m_ClothesLowerID);
        }
    }

    /// <summary>
    /// Keeps at most 10 entries. When full, it shifts everything left, drops the oldest value and
    /// writes the newest at index 9, so [a..j] plus k becomes [b..j, k].
    /// </summary>
    void AddDragSpeed(float value, ref List<float> array)
    {
        if (array.Count >= 10)
        {
            for (int i = 0; i < array.Count - 1; i++)
            {
                array[i] = array[i + 1];
            }
            array[9] = value;
        }
        else
        {
            array.Add(value);
        }
    }

    /// <summary>
    /// Overwrites the existing entries without changing the count. It zeroes the history whenever
    /// the layer weight is faded.
    /// </summary>
    void FillDragSpeed(float value, ref List<float> array)
    {
        for (int i = 0; i < array.Count; i++)
        {
            array[i] = value;
        }
    }

    float GetAvarageDragPower(ref List<float> array)
    {
        float result = 0;
        for (int i = 0; i < array.Count; i++)
        {
            result += array[i];
        }
        // An empty list divides by 1 and returns 0.
        result /= array.Count == 0 ? 1 : array.Count;
        return result;
    }

    /// <summary>
    /// Moves the whole hierarchy to the UI layer, records where the pointer grabbed the character,
    /// and forces the Animator on for the drag.
    /// </summary>
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        App._Instance.m_BubblesController.RequestShowBubble(this);
        SetLayerRecursively(gameObject, (int)Layers.UI);
        RecalculateAnimator(true);
        if (m_InGUI)
        {
            m_MovedToGame = false;
            // The grab offset keeps the pointer at the same spot on the character, so it does not
            // jump to its pivot. The offset is measured with the camera that currently shows the
            // character.
            m_StartDragOffset = App._Instance.m_CharSelectionR.m_Camera.ScreenToWorldPoint(mousePosition) - this.transform.position;
        }
        else
        {
            // A character already in the game counts as moved, so ActionStay follows the pointer
            // at once.
            m_MovedToGame = true;
            m_StartDragOffset = Camera.main.ScreenToWorldPoint(mousePosition) - this.transform.position;
        }
        // Layer 3 is faded in here only for panel characters. In the game, ProcessDragging eases
        // layer 3 itself.
        if (m_InGUI)
        {
            if (m_LayerWeightRoutine != null)
                StopCoroutine(m_LayerWeightRoutine);
            m_LayerWeightRoutine = StartCoroutine(MoveToLayerWeight(1));
        }
        // Changing floors is allowed only while the limiter count is zero or less.
        m_CanChangeFloor = m_LimiterCount <= 0;
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        if (!m_CanDrag)
            return;
        Vector3 newPosition = Vector3.zero;
        if (m_InGUI)
        {
            newPosition = App._Instance.m_CharSelectionR.m_Camera.ScreenToWorldPoint(mousePosition) - m_StartDragOffset;
            // If the drag leaves the GUI area while the panel is open, the character is moved into
            // the game and its position is recomputed with the main camera.
            if (!App._Instance.m_Inputs.IsInGUIArea(newPosition + m_Bottom.m_Center, m_InGUI) && App._Instance.m_CharSelectionR.m_Opened)
            {
                App._Instance.m_CharSelectionR.MoveCharactersToGame(this, mousePosition);
                m_MovedToGame = true;
                newPosition = Camera.main.ScreenToWorldPoint(mousePosition) - m_StartDragOffset;
            }
        }
        else
        {
            base.ActionStay(mousePosition);
            newPosition = Camera.main.ScreenToWorldPoint(mousePosition) - m_StartDragOffset;
            // In the game, the position is clamped first by the border and then by the radius, and
            // only then tested against the GUI area.
            newPosition = GetBoarderLimitPosition(newPosition);
            newPosition = GetRadiusLimitPosition(newPosition);
            // Returning to the panel requires that neither limiter is active.
            if (App._Instance.m_Inputs.IsInGUIArea(newPosition + m_Bottom.m_Center, m_InGUI) && App._Instance.m_CharSelectionR.m_Opened && !IsLimited() && !m_LimitBorder)
            {
                App._Instance.m_CharSelectionR.MoveCharacterToGUI(this, mousePosition);
                App._Instance.m_CharSelectionR.FindPosition(this, newPosition);
                newPosition = App._Instance.m_CharSelectionR.m_Camera.ScreenToWorldPoint(mousePosition) - m_StartDragOffset;
            }
        }

        if (m_MovedToGame)
        {
            ProcessDragging();
        }

        // A panel character starts following only after the pointer pulls it more than 0.1 units
        // above its current position. A pull of 0.05 leaves it in place.
        if (m_MovedToGame || newPosition.y - this.transform.position.y > 0.1f)
        {
            m_MovedToGame = true;

            if (m_CanOrderWhileDragging)
            {
                this.transform.position = GetOrdered(newPosition, ZLayer.Selected, m_Floor);
            }
            else
                this.transform.position = newPosition;

        }
    }

    /// <summary>
    /// Order matters here. The recursive pass returns UI objects to Default, then the recorded
    /// mount objects are set back to Dragged, and the list is cleared for the next drag before the
    /// base handler runs.
    /// </summary>
    public override void ActionUp(Vector3 mousePosition)
    {
        App._Instance.m_BubblesController.RequestHideBubble(this);
        if (m_LayerWeightRoutine != null)
            StopCoroutine(m_LayerWeightRoutine);
        m_LayerWeightRoutine = StartCoroutine(MoveToLayerWeight(0));
        SetLayerRecursively(gameObject, (int)Layers.Default);
        for (int i = 0; i < m_MountObjects.Count; i++)
        {
            m_MountObjects[i].layer = (int)Layers.Dragged;
        }
        m_MountObjects.Clear();
        base.ActionUp(mousePosition);
    }

    /// <summary>
    /// Ignores an empty name. It remembers the name and value, so OnEnable can apply them again.
    /// Because the stored name stays non-empty even for false, the Animator stays enabled
    /// afterwards.
    /// </summary>
    public void SetAnimatorState(string name, bool value)
    {
        if (name == string.Empty)
        {
            return;
        }

        if (m_Animator == null)
        {
            m_Animator = GetComponent<Animator>();
        }
        {
            m_Animator.SetBool(name, value);
            m_AnimationStateName = name;
            m_AnimationStateValue = value;
            RecalculateAnimator(false);
        }
    }

    void ProcessDragging()
    {
        // Goes on only while layer 1 is in Idle or in a transition.
        if (!m_Animator.GetCurrentAnimatorStateInfo(1).IsName("Idle") && !m_Animator.IsInTransition(1))
            return;

        // Eases layer 3 toward full weight at 5 per second, so a drag starting at 0 reaches 1
        // after about 0.2 seconds.
        if (m_DragLayerWeight != 1)
        {
            m_DragLayerWeight = Mathf.MoveTowards(m_DragLayerWeight, 1, Time.deltaTime * 5);
            m_Animator.SetLayerWeight(3, m_DragLayerWeight);
        }
        float power = 0;
        float powerY = 0;
        int fingerID = App._Instance.m_Inputs.GetDraggID(this.gameObject);
        // Reads the touch that the input system assigns to this object, so the drag blend responds
        // only to touch input.
        Vector2 deltaPosition = Input.GetTouch(fingerID).deltaPosition;
        // The delta is multiplied by 1.5 and clamped to [-1, 1]. A delta of 0.4 gives 0.6, and a
        // delta of 2 gives 1.
        power = Mathf.Clamp(deltaPosition.x * 1.5f, -1f, 1f);
        powerY = Mathf.Clamp(deltaPosition.y * 1.5f, -1f, 1f);
        AddDragSpeed(power, ref m_HorizontalValues);
        AddDragSpeed(powerY, ref m_VertivalValues);
        // Moves toward the window average at 5 per second when the latest value exceeds 0.3 in
        // magnitude, and at 2 per second otherwise.
        m_AnimationDragPower.x = Mathf.MoveTowards(m_AnimationDragPower.x, GetAvarageDragPower(ref m_HorizontalValues), Time.deltaTime * (Mathf.Abs(power) > 0.3f ? 5 : 2));
        m_AnimationDragPower.y = Mathf.MoveTowards(m_AnimationDragPower.y, GetAvarageDragPower(ref m_VertivalValues), Time.deltaTime * (Mathf.Abs(powerY) > 0.3f ? 5 : 2));
        m_Animator.SetFloat("DragPowerHorizontal", m_AnimationDragPower.x);
        m_Animator.SetFloat("DragPowerVertical", m_AnimationDragPower.y);
    }

    void SetParentForChildren()
    {
        // Without includeInactive, triggers on inactive children are not found and get no parent.
        CharacterTrigger[] ct = GetComponentsInChildren<CharacterTrigger>();
        for (int i = 0; i < ct.Length; i++)
        {
            ct[i].m_Parent = this;
        }
    }

    void TweenClothesDown(GameObject g, Vector3 offset)
    {
        // The item starts slightly in front of the character, at z minus 0.1. If the character is
        // below the floor's line, the start is lifted to 0.2 above it, and the item tweens over
        // 0.2 seconds to its own position plus the offset.
        Vector3 startPosition = transform.position - Vector3.forward * 0.1f;

        if (transform.position.y < App._Instance.m_Camera.m_FloorRects[m_Floor].y)
        {
            startPosition.y =  App._Instance.m_Camera.m_FloorRects[m_Floor].y + 0.2f;
        }
        TweenPosition.Begin(g, 0.2f, startPosition, g.transform.position + offset);
    }

    /// <summary>
    /// Returns the worn lower item to the current floor: it gets this floor, is shown again, is
    /// reparented under the floor's container and its snapper is told, and then it is tweened down.
    /// The reference is cleared at the end.
    /// </summary>
    void RemoveLower()
    {
        m_LowerPart.GetComponent<InteractableObject>().RemoveEvent(ActionType.Up, this.gameObject);
        m_LowerPart.GetComponent<OrderedObject>().m_Floor = m_Floor;
        m_LowerPart.SetActive(true);
        m_LowerPart.transform.SetParent(App._Instance.m_Camera.m_FloorObjects[m_Floor].transform);
        m_LowerPart.GetComponent<ClothesSnapper>().EnablePackedObject(true);
        m_LowerPart.GetComponent<ClothesSnapper>().OnClothesRemoved(this);
        TweenClothesDown(m_LowerPart, new Vector3(0, 0.3f, 0));
        m_LowerPart = null;
    }

    void RemoveUpper()
    {
        {
            m_UpperPart.GetComponent<OrderedObject>().m_Floor = m_Floor;
            m_UpperPart.GetComponent<InteractableObject>().RemoveEvent(ActionType.Up, this.gameObject);
            m_UpperPart.SetActive(true);
            m_UpperPart.transform.SetParent(App._Instance.m_Camera.m_FloorObjects[m_Floor].transform);
            m_UpperPart.GetComponent<ClothesSnapper>().EnablePackedObject(true);
            m_UpperPart.GetComponent<ClothesSnapper>().OnClothesRemoved(this);
            TweenClothesDown(m_UpperPart, new Vector3(0, 0.3f, 0));
            m_UpperPart = null;
        }
    }

    /// <summary>
    /// Parents the item under the character and hides it. The stored ID is the item's parameter
    /// index in the clothes list, or -1 if it is absent.
    /// </summary>
    void ApplyLower(Transform c, ClothesParameter cp)
    {
        m_LowerPart = c.gameObject;
        m_LowerPart.transform.SetParent(transform);
        m_LowerPart.transform.localPosition = Vector3.zero + new Vector3(0, 0.1f, 0);
        m_LowerPart.SetActive(false);
        m_LowerPart.GetComponent<ClothesSnapper>().OnClothesApplied(this);
        m_ClothesLowerID = App._Instance.m_Clothes.m_Clothes.IndexOf(cp);
    }

    void ApplyUpper(Transform c, ClothesParameter cp)
    {
        m_UpperPart = c.gameObject;
        m_UpperPart.transform.SetParent(transform);
        m_UpperPart.transform.localPosition = Vector3.zero + new Vector3(0, 0.1f, 0);
        m_UpperPart.SetActive(false);
        m_UpperPart.GetComponent<ClothesSnapper>().OnClothesApplied(this);
        m_ClothesUpperID = App._Instance.m_Clothes.m_Clothes.IndexOf(cp);
    }

    /// <summary>
    /// Swaps clothing by slot. Lower removes the current lower item, and with a full-body item worn
    /// it also removes the upper item and resets the clothes. Upper removes the current upper item,
    /// which is the full-body item if one is worn. Full removes both and is stored in the upper
    /// slot. In every case the clothes system then applies the visuals.
    /// </summary>
    public void ApplyClothes(Transform c, ClothesParameter cp)
    {
        if(cp.m_BodyPart == BodyPart.Lower)
        {
            if(m_LowerPart != null)
            {
                RemoveLower();
            }
            if (m_HasFullBody)
            {
                if(m_UpperPart != null)
                {
                    RemoveUpper();
                }
                App._Instance.m_Clothes.ResetClothes(this);
                m_HasFullBody = false;
            }
            ApplyLower(c, cp);
        }
        else if(cp.m_BodyPart == BodyPart.Upper)
        {
            if (m_UpperPart != null)
            {
                RemoveUpper();
            }
            if (m_HasFullBody)
            {
                App._Instance.m_Clothes.ResetClothes(this);
                m_HasFullBody = false;
            }
            ApplyUpper(c, cp);
        }
        else if (cp.m_BodyPart == BodyPart.Full)
        {
            if (m_UpperPart != null)
            {
                RemoveUpper();
            }

            if (m_LowerPart != null)
            {
                RemoveLower();
            }

            m_HasFullBody = true;
            ApplyUpper(c, cp);
        }
        App._Instance.m_Clothes.ApplyClothes(this, cp);
    }

    public void StopSound()
    {
        // Stopping means destroying the audio object. IsPlayingSound then reports false, because
        // destroyed Unity objects compare equal to null.
        if (m_AudioSource != null)
            Destroy(m_AudioSource);
    }

    public bool IsPlayingSound()
    {
        return m_AudioSource != null;
    }

    public void PlayNoseSounds()
    {
        // The integer Range returns 34, 35 or 36. The shot is not stored in m_AudioSource, so
        // StopSound does not end it.
        int random = UnityEngine.Random.Range(34, 37);
        GameObject audioObject = App._Instance.m_Sounds.CreateAudioShot((CustomSoundType)random);
        audioObject.AddComponent<AudioController>();
        audioObject.transform.SetParent(this.transform);
        audioObject.transform.localPosition = Vector3.zero;
    }

    public void PlayFacialExpression(ExpressionType type, Color c = default(Color), bool loop = false)
    {
        // Breath and Talk always loop, and other types use the caller's flag. Playback begins
        // after DelayedExpression's 0.3 second wait.
        if (type == ExpressionType.Breath || type == ExpressionType.Talk)
            loop = true;
        StartCoroutine(DelayedExpression(type, c, loop));
    }

    public void PlayVibratingFacialExpression(ExpressionType type)
    {
        StartCoroutine(VibratingSound(type));
    }

    /// <summary>
    /// Plays at once with no delay. m_EmotionSound must have an entry for type. Talk, Open and Eat
    /// spawn at 0.6 volume but with a controller maximum of 0.45. The reset runs after the clip
    /// length, or after 0 without a clip, and then invokes del.
    /// </summary>
    public void PlayFacialExpressionFast(ExpressionType type, Color c = default(Color), ActionDelegate del = null)
    {
        StopSound();
        m_CurrentEmotion = type;
        if (type != ExpressionType.Neutral)
        {
            AudioClip ac = m_EmotionSound[(int)type].GetSound();
            m_AudioSource = App._Instance.m_Sounds.CreateAudioShot(ac, type == ExpressionType.Talk || type == ExpressionType.Open || type == ExpressionType.Eat ? 0.6f : m_Volume, false);
            if (m_AudioSource)
            {
                m_AudioSource.AddComponent<AudioController>().m_MaxVolume = type == ExpressionType.Talk || type == ExpressionType.Open || type == ExpressionType.Eat ? 0.45f : m_Volume;
            }
            StartCoroutine(ResetExpressionState(ac != null ? ac.length : 0, del));
        }
        else
        {
            StopSound();
        }
        m_EmotionsPlayer.Play(type.ToString());
        if (type == ExpressionType.Eat)
        {
            StartCoroutine(EatParticles(c));
        }
    }

    /// <summary>
    /// The current sound stops immediately, while the new expression starts only after 0.3 seconds.
    /// Types beyond the sound list play no audio.
    /// </summary>
    IEnumerator DelayedExpression(ExpressionType type, Color c = default(Color), bool loop = false)
    {
        StopSound();
        yield return new WaitForSeconds(0.3f);
        m_CurrentEmotion = type;
        if (type != ExpressionType.Neutral)
        {
            AudioClip ac = null;
            if ((int)type < m_EmotionSound.Count)
            {
                ac = m_EmotionSound[(int)type].GetSound();
                m_AudioSource = App._Instance.m_Sounds.CreateAudioShot(ac, type == ExpressionType.Talk || type == ExpressionType.Open || type == ExpressionType.Eat ? 0.45f : m_Volume, loop);
                if (m_AudioSource)
                {
                    m_AudioSource.AddComponent<AudioController>().m_MaxVolume = type == ExpressionType.Talk || type == ExpressionType.Open || type == ExpressionType.Eat ? 0.45f : m_Volume;
                    m_AudioSource.GetComponent<AudioSource>().loop = loop;
                    // The looping sound is parented to the character at its origin, so it follows
                    // the character.
                    m_AudioSource.transform.SetParent(transform);
                    m_AudioSource.transform.localPosition = Vector3.zero;
                }
            }
            if (ac == null)
            {
                // Without a clip, this only logs. The mouth animation still plays, and the emotion
                // stays set because no reset is scheduled.
                Debug.Log("no sound on " + gameObject.name + " type " + type.ToString());
            }
            else
            if (loop == false)
            {
                StartCoroutine(ResetExpressionState(ac.length, null));
            }
        }
        m_EmotionsPlayer.Play(type.ToString());
        if (type == ExpressionType.Eat)
        {
            StartCoroutine(EatParticles(c));
        }
    }

    /// <summary>
    /// Alternates pitch between 1.2 and 1.1 every 0.1 seconds while the audio source exists. The
    /// loop ends once the audio object is destroyed, for example by StopSound.
    /// </summary>
    IEnumerator VibratingSound(ExpressionType type)
    {
        StopSound ();
        m_CurrentEmotion = type;
        if(type != ExpressionType.Neutral)
        {
            AudioClip ac = m_EmotionSound[(int)type].GetSound();
            m_AudioSource = App._Instance.m_Sounds.CreateAudioShot(ac, type == ExpressionType.Talk || type == ExpressionType.Open || type == ExpressionType.Eat ? 0.6f : m_Volume, false);
            AudioSource source = m_AudioSource != null ? m_AudioSource.GetComponent<AudioSource>() : null;
            StartCoroutine(ResetExpressionState(ac != null ? ac.length : 0, null));
            m_EmotionsPlayer.Play(type.ToString());
            while (source != null)
            {
                if (source != null)
                    source.pitch = 1.2f;
                yield return new WaitForSeconds(0.1f);
                if (source != null)
                    source.pitch = 1.1f;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    IEnumerator EatParticles(Color c)
    {
        // The default Color is transparent black, so passing it leaves the particle start color
        // unchanged.
        if (c != default(Color))
        {
            ParticleSystem.MainModule settings = m_MouthParticle.main;
            settings.startColor = c;
        }
        ParticleSystem.EmissionModule em = m_MouthParticle.emission;
        em.enabled = true;
        // Emits eating particles for one second.
        yield return new WaitForSeconds(1.0f);
        em.enabled = false;
    }

    /// <summary>
    /// After the delay, it stops any mouth particles still emitting, returns the emotion to Neutral
    /// and then calls the optional delegate.
    /// </summary>
    IEnumerator ResetExpressionState(float delay, ActionDelegate del)
    {
        yield return new WaitForSeconds(delay);
        if (m_MouthParticle.emission.enabled == true)
        {
            ParticleSystem.EmissionModule em = m_MouthParticle.emission;
            em.enabled = false;
        }
        m_CurrentEmotion = ExpressionType.Neutral;
        if(del != null)
        {
            del();
        }
    }

    /// <summary>
    /// Zeroes the drag history and starts from layer 3's actual weight. Each frame it eases the
    /// drag power to zero at 3 per second and the weight toward the target at 5 per second. The
    /// exact-equality loop ends because MoveTowards lands exactly on its target, so going from 1 to
    /// 0 takes about 0.2 seconds.
    /// </summary>
    IEnumerator MoveToLayerWeight(float weight)
    {
        if (m_Animator != null)
        {
            FillDragSpeed(0, ref m_HorizontalValues);
            FillDragSpeed(0, ref m_VertivalValues);
            m_DragLayerWeight = m_Animator.GetLayerWeight(3);

            while (m_DragLayerWeight != weight)
            {
                m_AnimationDragPower = Vector2.MoveTowards(m_AnimationDragPower, Vector2.zero, Time.deltaTime * 3);
                m_Animator.SetFloat("DragPowerHorizontal", m_AnimationDragPower.x);
                m_Animator.SetFloat("DragPowerVertical", m_AnimationDragPower.y);
                m_DragLayerWeight = Mathf.MoveTowards(m_DragLayerWeight, weight, Time.deltaTime * 5);

                m_Animator.SetLayerWeight(3, m_DragLayerWeight);
                yield return null;
            }
            yield return null;
            // After one more frame, the Animator is re-evaluated, so it turns off if nothing else
            // needs it.
            RecalculateAnimator(false);
        }
        yield return null;
    }

    public ExpressionType GetCurrentExpression()
    {
        return m_CurrentEmotion;
    }

    Animator m_PrivateEmotionsPlayer;
    /// <summary>
    /// Lazily finds the mouth animator. On first access it also links that object's CharacterMouth
    /// back to this character, which SetMouthSprite requires.
    /// </summary>
    public Animator m_EmotionsPlayer
    {
        get
        {
            if (!m_PrivateEmotionsPlayer)
            {
                m_PrivateEmotionsPlayer = transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Mouth").GetComponent<Animator>();
                m_PrivateEmotionsPlayer.GetComponent<CharacterMouth>().m_Character = this;
            }
            return m_PrivateEmotionsPlayer;
        }
    }
    SickMode m_PrivateSickMode;
    /// <summary>
    /// Cached from this object. If it is missing, each access tries GetComponent again.
    /// </summary>
    public SickMode m_SickMode
    {
        get
        {
            if (!m_PrivateSickMode)
            {
                m_PrivateSickMode = GetComponent<SickMode>();
            }
            return m_PrivateSickMode;
        }
    }


    public bool m_NeedToRemoveUpperSprite;
    public bool m_NeedToRemoveLowerSprite;

}


/// <summary>
/// Shows one of the owning character's mouth sprites by index. It does nothing until
/// Character.m_EmotionsPlayer has assigned m_Character.
/// </summary>
public class CharacterMouth : MonoBehaviour
{
    SpriteRenderer m_Renderer;
    public Character m_Character;
    // Use this for initialization
    void Start()
    {
        m_Renderer = GetComponent<SpriteRenderer>();
    }

    public void SetMouthSprite(int ID)
    {
        if (m_Character != null)
        {
            // The renderer is fetched here as well, in case this is called before Start has run.
            if (m_Renderer == null)
            {
                m_Renderer = GetComponent<SpriteRenderer>();
            }
            // ID must be a valid index into the character's m_MouthSprites.
            m_Renderer.sprite = m_Character.m_MouthSprites[ID];
        }
    }
}
