/*
 * A mouth trigger. A held Food or ToothBrush, or a ToothMount, makes the mouth open after a short
 * delay and empties the soother slot. Letting go of food inside sends it into the mouth with an
 * Eat face, tinted by the food colour, and heals for pills. Leaving the trigger restores the
 * Neutral face. m_InTriggerObject and m_StillInTrigger gate DelayedOpen; m_HadFood and m_Food let
 * OnTriggerStay2D reset the face.
 */
using UnityEngine;
public class MouthOpen : InteractableObject {

    /// <summary>
    /// Held item whose entry scheduled DelayedOpen.
    /// </summary>
    InteractableObject m_InTriggerObject;
    bool m_StillInTrigger;
    CharacterTrigger m_MouthTrigger;
    /// <summary>
    /// Set while a held food item is tracked in the mouth area.
    /// </summary>
    bool m_HadFood = false;
    GameObject m_Food;
    bool m_Down = false;

    public Character m_Character;

    

    protected override void Start() {
        base.Start();

        // Assumes the mouth sits five levels below the Character's transform.
        if(m_Character == null)
            m_Character = transform.parent.parent.parent.parent.parent.GetComponent<Character>();

        if(transform.Find("SootherTrigger"))
            m_MouthTrigger = transform.Find("SootherTrigger").GetComponent<CharacterTrigger>();

    }

    void OnTriggerEnter2D(Collider2D c) {
        if(c.CompareTag("Food") || c.CompareTag("ToothBrush")) {
            MovingObject mo = c.GetComponent<MovingObject>();

            ObjectColor oc = c.GetComponent<ObjectColor>();
            // Fallback tint for the Eat face when the item has no ObjectColor.
            Color col = new Color(0.49411765f, 0.4117647f, 0.14117648f);
            if(oc != null)
                col = oc.m_Color;

            // Food this character may not eat (CanEatFood) is refused: the mouth stays shut.
            CanEatFood food = c.GetComponent<CanEatFood>();
            if(food != null && !food.CanEat(m_Character)) return;

            // Only an item currently held opens the mouth.
            if(mo.m_Pressed == true) {

                m_InTriggerObject = mo;

                m_StillInTrigger = true;
                // The mouth opens 0.4 s later, and only if the item is still inside and still
                // held.
                Invoke("DelayedOpen", 0.4f);

                // A soother in the mouth is taken out: detached, stripped of its handlers and
                // cleared from the slot.
                if(m_MouthTrigger.m_MountedObject != null) {
                    InteractableObject i = m_MouthTrigger.m_MountedObject;
                    m_MouthTrigger.RemoveCurrentMount(null, true);
                    m_MouthTrigger.ReleaseObject(m_MouthTrigger.m_MountedObject);
                    i.RemoveAllEvents(ActionType.Down);
                    i.RemoveAllEvents(ActionType.Up);
                    m_MouthTrigger.m_MountedObject = null;
                }

                // Toothbrushes open the mouth but are never eaten.
                if (c.CompareTag("ToothBrush")) return;

                // Runs when the food is let go inside. The tracking fields are cleared first so
                // the Stay fallback and a pending DelayedOpen do nothing.
                mo.AddEvent(ActionType.Up, gameObject, delegate {
                    m_HadFood = false;
                    m_Food = null;                    
                    m_InTriggerObject = null;
                    m_StillInTrigger = false;
                    
                    // Gravity is switched off so it does not fight the 0.4 s shrink to 0.4 scale
                    // and the move to 0.05 above the mouth.
                    mo.GetComponent<GravityObject>().EnableGravity(false);

                    TweenScale.Begin(mo.gameObject, 0.4f, Vector3.one * 0.4f);
                    TweenPosition.Begin(mo.gameObject, 0.4f, transform.position + Vector3.up * 0.05f,  mo.transform.position, delegate {

                        // For a pill, healing runs as the Eat expression's callback; other food
                        // just plays the Eat face.
                        MedsPill mp = c.GetComponent<MedsPill>();

                        if(mp != null)
                        {
                            m_Character.PlayFacialExpressionFast(ExpressionType.Eat, col, delegate
                            {
                                m_Character.m_SickMode.Heal(mp.m_HealType);
                            });
                        }
                        else
                        {
                            m_Character.PlayFacialExpressionFast(ExpressionType.Eat, col);
                        }

                        Destroy(mo.gameObject);
                    }, UITweener.Method.EaseIn);
		           
                
                });

                

                // The food is recorded after its handler is registered; the handler clears these
                // fields when it fires.
                m_Food = c.gameObject;
                m_HadFood = true;

                
                
            }

        }
        else if(c.GetComponent<ToothMount>()) {
            MovingObject mo = c.GetComponent<MovingObject>();
            if(mo.m_Pressed == true) {
                m_InTriggerObject = mo;
                m_StillInTrigger = true;

                Invoke("DelayedOpen", 0.3f);

                if(m_MouthTrigger.m_MountedObject != null) {
                    InteractableObject i = m_MouthTrigger.m_MountedObject;
                    m_MouthTrigger.RemoveCurrentMount(null, true);
                    m_MouthTrigger.ReleaseObject(m_MouthTrigger.m_MountedObject);
                    i.RemoveAllEvents(ActionType.Down);
                    i.RemoveAllEvents(ActionType.Up);
                    m_MouthTrigger.m_MountedObject = null;
                }
            }
        }
    }

    void OnTriggerStay2D (Collider2D c) {
        // A destroyed Unity object compares equal to null, so this resets the face once a tracked
        // food object is gone by some other route.
        if (m_HadFood && m_Food == null) {
            m_Character.PlayFacialExpressionFast(ExpressionType.Neutral);
            m_HadFood = false;
        }
    }

    /// <summary>
    /// Called through Invoke from OnTriggerEnter2D.
    /// </summary>
    void DelayedOpen() {
        if(m_StillInTrigger && m_InTriggerObject.m_Pressed) {
            m_Character.PlayFacialExpressionFast(ExpressionType.Open);
        }
    }


    void OnTriggerExit2D(Collider2D c) {
        if(c.CompareTag("Food") || c.CompareTag("ToothBrush")) {
            MovingObject mo = c.GetComponent<MovingObject>();
            // A foreign item passing by leaves the face and the mouth state alone unless held or
            // tracked.
            if(mo.m_Pressed || mo == m_InTriggerObject) {
                mo.RemoveEvent(ActionType.Up, gameObject);
                m_Character.StopSound();
                m_Character.PlayFacialExpressionFast(ExpressionType.Neutral);
            }
            else {
                return;
            }

            // Clearing these stops a pending DelayedOpen from opening the mouth.
            m_StillInTrigger = false;
            m_InTriggerObject = null;

            if (m_Food != null) {
                m_Character.PlayFacialExpressionFast(ExpressionType.Neutral);
            }

            m_Food = null;
            m_HadFood = false;

        }
        else if(c.GetComponent<ToothMount>()) {
            MovingObject mo = c.GetComponent<MovingObject>();
            // Only a held ToothMount resets the face. m_InTriggerObject is left as it is.
            if(mo.m_Pressed) {
                mo.RemoveEvent(ActionType.Up, gameObject);
                m_Character.StopSound();
                m_Character.PlayFacialExpressionFast(ExpressionType.Neutral);
                m_StillInTrigger = false;
            }
        }
    }
}
