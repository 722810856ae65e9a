/*
 * A character's attachment slot. Its trigger collider lets a held MountRefactor item attach when
 * it is let go over the slot, and Update blends an arm animation layer toward a hand target.
 * OnTriggerEnter2D, which OnTriggerStay2D re-runs on a timer, registers an Up handler on each item
 * that qualifies. When that handler fires, the slot drops its current item through
 * RemoveCurrentMount, attaches the new one through MountObject, and registers a Down handler that
 * later detaches it through ReleaseObject. m_MountedObject is the state these steps share.
 * m_HandTarget and m_HandWeightTarget drive the layer blend in Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class CharacterTrigger : InteractableObject {

    /// <summary>
    /// Owning character. While its own m_Pressed is set, trigger entry and exit are ignored.
    /// Released items take its m_Floor, and its Animator receives the hand layer weight.
    /// </summary>
    public Character m_Parent;
    /// <summary>
    /// Item held by this slot, or null when empty. If it is assigned before Start, the slot begins
    /// with that item attached.
    /// </summary>
    public MountRefactor m_MountedObject;
    /// <summary>
    /// Weight currently applied to animator layer m_HandLayer + 2. Update moves it toward
    /// m_HandWeightTarget by 3 per second.
    /// </summary>
    public float m_CurrentHandWeight;
    public float m_HandWeightTarget;
    /// <summary>
    /// Start sets this to 2 for names containing "Right" and 3 for names containing "Left", giving
    /// animator layer 4 or 5. A value of 0 turns off OnEnable and Update.
    /// </summary>
    [HideInInspector] public int m_HandLayer;
    public ArmsUpMount m_HandTarget;

    /// <summary>
    /// Only items whose m_Type is in this list can attach here.
    /// </summary>
    public List<MountType> m_AvailableTypes = new List<MountType>();
    /// <summary>
    /// Countdown for the OnTriggerStay2D re-check. The first re-check comes after about 1 s; after
    /// that the countdown restarts at 0.6.
    /// </summary>
    float m_Timer = 1.0f;

    protected override void Start() {
        base.Start();

        // The preset item attaches with no sound, effect or expression. Its Down handler removes
        // itself before releasing, so only the first press detaches it.
        if(m_MountedObject != null) {
            // start with item attached
            MountObject(m_MountedObject, false);
            m_MountedObject.AddEvent(ActionType.Down, gameObject, delegate {
                m_MountedObject.RemoveEvent(ActionType.Down, gameObject);
                ReleaseObject(m_MountedObject, false);
            });
        }

        // "Right" is tested first, so a name containing both words gets layer 2.
        if(name.Contains("Right")) {
            m_HandLayer = 2;
        }
        else if(name.Contains("Left")) {
            m_HandLayer = 3;
        }
    }

    void OnTriggerEnter2D(Collider2D c) {
        if(m_Parent.m_Pressed)
            return;

        // Each MountRefactor on the collider is checked on its own. It passes only if it is held,
        // its type is accepted here and its CanMount allows this slot.
        MountRefactor[] mounts = c.GetComponents<MountRefactor>();
        for(int i = 0; i < mounts.Length; i++) {
            MountRefactor mountComponent = mounts[i];

            if(mountComponent.m_Pressed == false)
                continue;
            if(m_AvailableTypes.Contains(mountComponent.m_Type) == false)
                continue;
            if(mountComponent.CanMount(this) == false) 
                continue;

            // The hand target is set before the locked-animation check, so an arm-raising item can
            // steer the hand even when it is then skipped.
            if(mountComponent.GetComponent<ArmsUpMount>())
                m_HandTarget = mountComponent.GetComponent<ArmsUpMount>();

            // While the character's animation is locked, AnimatingMount items cannot attach.
            if(mountComponent is AnimatingMount) {
                if(m_Parent.m_LockedAnimation) {
                    Debug.Log("cant add on locked");
                    continue;
                }
                
            }

            // Attaching waits for the item to be let go inside the trigger. OnTriggerExit2D
            // removes this handler, so letting go outside does nothing.
            mountComponent.AddEvent(ActionType.Up, gameObject, delegate {

                // A LimitedPositionMount makes the character's other slots let go of any
                // LimitedPositionMount from a different m_MountGroup. Those releases are not
                // forced, so an item with m_CanUnmount false stays.
                if(mountComponent.GetComponent<LimitedPositionMount>()) {
                    CharacterTrigger[] triggers = m_Parent.GetComponentsInChildren<CharacterTrigger>();
                    
                    foreach(var item in triggers) {
                        
                        if(item != this && item.m_MountedObject != null) {
                            if(item.m_MountedObject.GetComponent<LimitedPositionMount>()) {
                                if(mountComponent.GetComponent<LimitedPositionMount>().m_MountGroup != item.m_MountedObject.GetComponent<LimitedPositionMount>().m_MountGroup) {
                                    item.ReleaseObject(item.m_MountedObject);
                                }

                            }
                        }
                        
                    }


                }

                // The handler removes itself first, then the previous item is dropped. The new
                // item is passed to RemoveCurrentMount so it can judge whether the two types
                // clash.
                mountComponent.RemoveEvent(ActionType.Up, transform.gameObject);
                RemoveCurrentMount(mountComponent);
                MountObject(mountComponent);

                // Any later press on the attached item detaches it without forcing.
                mountComponent.AddEvent(ActionType.Down, transform.gameObject, delegate {
                    ReleaseObject(mountComponent, false);
                }, 3.0f);

                // Arm-raising items flip the hand sprite vertically. RemoveCurrentMount and
                // ReleaseObject flip it back.
                if(mountComponent.GetComponent<ArmsUpMount>() && transform.Find("Hand")) {
                    transform.Find("Hand").GetComponent<SpriteRenderer>().flipY = true;
                }

            });

        }
        
        
    }

    /// <summary>
    /// Leaving the trigger cancels pending attach handlers. A null entry ends the loop early.
    /// </summary>
    void OnTriggerExit2D(Collider2D c) {
        if(m_Parent.m_Pressed)
            return;

        MountRefactor[] mounts = c.GetComponents<MountRefactor>();
        for(int i = 0; i < mounts.Length; i++) {
            if(mounts[i] == null) return;
            
            MountRefactor mountComponent = mounts[i];
            mountComponent.RemoveEvent(ActionType.Up, gameObject);
        }
    }

    /// <summary>
    /// Re-runs the entry logic every 0.6 s of physics time. An item that is picked up or becomes
    /// eligible after entering can then still register.
    /// </summary>
    protected virtual void OnTriggerStay2D(Collider2D c) {
        if(m_Timer < 0)
        {
            OnTriggerEnter2D(c);
            m_Timer = 0.6f;
        }
        else {
            m_Timer -= Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// With no nextMount the current item is always dropped. A nextMount of a different type drops
    /// it only when IsHandsType pairs them; for example, a held RightHand item with an incoming
    /// BothHands item is dropped. The base class ignores callFromSelf.
    /// </summary>
    public virtual void RemoveCurrentMount(MountRefactor nextMount = null, bool callFromSelf = true) {
        if(m_MountedObject != null) {

            if(nextMount != null) {
                if(nextMount.m_Type != m_MountedObject.m_Type)
                    if(IsHandsType(nextMount, m_MountedObject) == false)
                        return;

                // If the incoming item does not raise the arms, the hand target is cleared and
                // Update blends the layer back to 0.
                if(nextMount.GetComponent<ArmsUpMount>() == false) {
                    m_HandTarget = null;
                    m_HandWeightTarget = 0;
                }
            }
            
            // m_MountedObject is not cleared here. MountObject overwrites it, or the subclasses
            // and callers set it to null.
            MountRefactor currentMount = m_MountedObject;

            // The item's release-on-press handler is removed. The item is then unparented to the
            // scene root and given back its physics, sorting, visual and floor.
            currentMount.RemoveEvent(ActionType.Down, gameObject);
            currentMount.EnableGravity(true);
            currentMount.EnableOrder(true);
            currentMount.transform.SetParent(null);
            currentMount.ResetVisual(this);
            currentMount.m_Floor = m_Parent.m_Floor;
            currentMount.ApplyGravity();

            // Items that still use gravity are tweened down to the floor below the character.
            if(!currentMount.m_DisabledGravity)
                TweenMountDown(currentMount.gameObject, Vector3.zero);

            if(currentMount.GetComponent<ArmsUpMount>() && transform.Find("Hand"))
                transform.Find("Hand").GetComponent<SpriteRenderer>().flipY = false;

            // A liquid container is turned back to its idle rotation when dropped.
            if(currentMount.GetComponent<LiquidContainer>())
                currentMount.GetComponent<LiquidContainer>().RotateToIdle();


        }
    }

    /// <summary>
    /// True only when one item is BothHands and the other is LeftHand or RightHand, in either
    /// order. Two BothHands items give false.
    /// </summary>
    bool IsHandsType(MountRefactor mount1, MountRefactor mount2) {
        bool val = false;

        if(mount1.m_Type == MountType.BothHands && mount2.m_Type == MountType.LeftHand)
            val = true;

        if(mount1.m_Type == MountType.BothHands && mount2.m_Type == MountType.RightHand)
            val = true;

        if(mount2.m_Type == MountType.BothHands && mount1.m_Type == MountType.LeftHand)
            val = true;

        if(mount2.m_Type == MountType.BothHands && mount1.m_Type == MountType.RightHand)
            val = true;

        return val;
    }

    /// <summary>
    /// A null mount is ignored. Parenting happens before ApplyMountVisual because the visual sets
    /// local position, rotation and scale relative to the new parent.
    /// </summary>
    protected virtual void MountObject(MountRefactor mount, bool playExpression = true) {
        if(mount != null) {

            
            mount.EnableOrder(false);
            
            // An empty m_CustomParentPath parents the item to this slot. Any other value is looked
            // up as a child path under the character's root.
            if(mount.m_CustomParentPath == string.Empty)
                mount.SetParent(transform);
            else
                mount.SetParent(m_Parent.transform.Find(mount.m_CustomParentPath));

            mount.ApplyMountVisual(this);
            mount.EnableGravity(false);
            mount.m_IsMounted = true;

            // When playExpression is false, as in Start, sound, effect and emotion are skipped. A
            // Neutral emotion never changes the face.
            if(playExpression) {
                mount.MountSound();
                mount.MountEffect();

                if(mount.m_Emotion != ExpressionType.Neutral)
                    m_Parent.PlayFacialExpression(mount.m_Emotion);
            }
            
            m_MountedObject = mount;
        }
    }

    /// <summary>
    /// Does nothing unless the item is mounted, and unless it allows unmounting or force is set.
    /// The item is reparented under the camera's floor object for the character's current floor.
    /// </summary>
    public void ReleaseObject(MountRefactor mount, bool force = false) {
        if(mount.m_IsMounted) {
            if(mount.m_CanUnmount || force) {

                if(mount.GetComponent<ArmsUpMount>() && transform.Find("Hand")) {
                    transform.Find("Hand").GetComponent<SpriteRenderer>().flipY = false;
                }

                // The press that released it here no longer releases it from this slot.
                mount.RemoveEvent(ActionType.Down, gameObject);
                mount.m_Floor = m_Parent.m_Floor;
                mount.transform.SetParent(App._Instance.m_Camera.m_FloorObjects[m_Parent.m_Floor].transform);
                mount.EnableGravity(true);
                mount.EnableOrder(true);
                mount.ResetVisual(this);

                // m_CanKillMyAnim is read from this slot's current item, not from the mount
                // argument, before the slot is emptied.
                if(m_MountedObject.m_CanKillMyAnim)
                    m_Parent.PlayFacialExpressionFast(ExpressionType.Neutral);

                m_MountedObject = null;

            }
        }
    }

    /// <summary>
    /// The target x is the item's x. The start point is the character's position moved 0.1 toward
    /// the camera. A raycast down of up to 100 units on the item's gravity mask sets the drop,
    /// which is then adjusted by the item's bottom-centre offset.
    /// </summary>
    protected virtual void TweenMountDown(GameObject g, Vector3 offset) {

        Vector3 pos = m_Parent.transform.position - Vector3.forward * 0.1f;
        pos.x = g.transform.position.x;

        RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.down, 100, (int)g.GetComponent<GravityObject>().m_Mask);
        pos.y -= hit.distance;
        pos.y -= g.GetComponent<ObjectBottom>().m_Center.y;

        // If the slot is below the current floor rectangle's y, the target is clamped to 0.2 above
        // that floor.
        if(transform.position.y < App._Instance.m_Camera.GetCurrentFloorRect().y) {
            pos.y = App._Instance.m_Camera.GetCurrentFloorRect().y + 0.2f;
        }

        // The 0.2 s tween ends by handing the item back to gravity.
        TweenPosition.Begin(g.gameObject, 0.2f, pos, g.transform.position + offset, delegate {
            g.GetComponent<GravityObject>().ApplyGravity(true);
        });
    }

    /// <summary>
    /// Reapplies the stored weight to the hand layer when the slot is enabled again.
    /// </summary>
    void OnEnable() {
        if (m_HandLayer == 0) return;
        m_Parent.m_Animator.SetLayerWeight(m_HandLayer + 2, m_CurrentHandWeight);
    }

    /// <summary>
    /// Within 0.5 units of the hand target, the target weight is 0.5 with an empty slot and 1 while
    /// holding. Farther than 0.5 with the target no longer held, the target is dropped.
    /// </summary>
    void Update() {

        if (m_HandLayer == 0) return;

        if(m_HandTarget != null) {
            if(Vector2.Distance(transform.position, m_HandTarget.transform.position) < 0.5f) {
                if(m_MountedObject == null) {
                    m_HandWeightTarget = 0.5f;
                }
                else {
                    m_HandWeightTarget = 1.0f;
                }
                
            }
            else if(m_HandTarget.m_Pressed == false) {
                m_HandTarget = null;
                m_HandWeightTarget = 0f;
            }

            // Beyond 1 unit, an empty slot forgets the target. A held arm-raising item keeps
            // weight 1, and any other held item sets 0.
            if(m_HandTarget != null && Vector2.Distance(transform.position, m_HandTarget.transform.position) > 1.0f) {
                if(m_MountedObject == null) {
                    m_HandWeightTarget = 0;
                    m_HandTarget = null;
                }
                else if(m_MountedObject.GetComponent<ArmsUpMount>()) {
                    m_HandWeightTarget = 1.0f;
                }
                else {
                    m_HandWeightTarget = 0.0f;
                }
               
            }

        }
        else {
            // With no hand target the layer always heads to 0.
            m_HandWeightTarget = 0;
        }
        
        if(m_CurrentHandWeight != m_HandWeightTarget) {
            // At 3 per second, a blend from 0 to 1 takes about 0.33 s. The animator is
            // recalculated every frame the weight changes, with true while the target is above 0.
            m_CurrentHandWeight = Mathf.MoveTowards(m_CurrentHandWeight, m_HandWeightTarget, Time.deltaTime * 3.0f);
            m_Parent.m_Animator.SetLayerWeight(m_HandLayer + 2, m_CurrentHandWeight);

            if (m_HandWeightTarget > 0)
            {
                m_Parent.RecalculateAnimator(true);
            }
            else { 
                m_Parent.RecalculateAnimator(false);
            }
            
        }
    }
}
