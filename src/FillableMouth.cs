/*
 * A mouth container whose pour sets the character's Drink face, through the HatTrigger on the same
 * object. The pour also empties the "SootherTrigger" child slot: its item is detached, all its
 * Down and Up handlers are removed, and the slot is cleared. EndPour restores the Neutral face.
 * SetWaterLevel ignores the value.
 */
using UnityEngine;
public class FillableMouth : LiquidContainer {

    private CharacterTrigger m_MouthTrigger;

    protected override void Start() {
        base.Start();

        if(transform.Find("SootherTrigger"))
            m_MouthTrigger = transform.Find("SootherTrigger").GetComponent<CharacterTrigger>();


    }

    public override void StartPour() {

        GetComponent<HatTrigger>().m_Parent.PlayFacialExpressionFast(ExpressionType.Drink);

        if(m_MouthTrigger.m_MountedObject != null) {
            // The item reference is kept before the slot is emptied so its handlers can still be
            // removed afterward.
            InteractableObject i = m_MouthTrigger.m_MountedObject;
            m_MouthTrigger.RemoveCurrentMount(null, true);
            m_MouthTrigger.ReleaseObject(m_MouthTrigger.m_MountedObject);
            i.RemoveAllEvents(ActionType.Down);
            i.RemoveAllEvents(ActionType.Up);
            m_MouthTrigger.m_MountedObject = null;
        }
    }

    public override void EndPour() {
        GetComponent<HatTrigger>().m_Parent.PlayFacialExpressionFast(ExpressionType.Neutral);
    }

    public override void SetWaterLevel (float value){
        
    }
}
