/*
 * A body slot: dropping its item also empties the character's left and right hand slots. Those
 * calls pass callFromSelf false, so a CharacterTriggerHand does not pass the drop back.
 */
using UnityEngine;
public class CharacterTriggerBody : CharacterTrigger {

    private CharacterTrigger m_LeftTrigger;
    private CharacterTrigger m_RightTrigger;

    protected override void Start() {
        base.Start();

    }

    public override void RemoveCurrentMount(MountRefactor nextMount = null, bool callFromSelf = true) {
        // Only nextMount reaches the base call. callFromSelf is used solely for the hand cascade
        // below.
        base.RemoveCurrentMount(nextMount);     

        // The hand slots are fetched from the character the first time they are needed.
        if(m_LeftTrigger == null)
            m_LeftTrigger = m_Parent.m_LeftTrigger;

        if(m_RightTrigger == null)
            m_RightTrigger = m_Parent.m_RightTrigger;

        if(callFromSelf) {
            m_LeftTrigger.RemoveCurrentMount(null, false);
            m_LeftTrigger.m_MountedObject = null;

            m_RightTrigger.RemoveCurrentMount(null, false);
            m_RightTrigger.m_MountedObject = null;
        }
    }
}
