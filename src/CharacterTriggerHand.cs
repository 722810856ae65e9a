/*
 * A hand slot: dropping its item also empties the character's body slot, passing callFromSelf
 * false so the body does not cascade back into the hands.
 */
using UnityEngine;
public class CharacterTriggerHand : CharacterTrigger {

    private CharacterTrigger m_BodyTrigger;

    protected override void Start() {
        base.Start();
    }

    public override void RemoveCurrentMount(MountRefactor nextMount = null, bool callFromSelf = true) {
        base.RemoveCurrentMount(nextMount);    

        if(m_BodyTrigger == null)
            m_BodyTrigger = m_Parent.m_BodyTrigger;

        if(callFromSelf) {
            
            m_BodyTrigger.RemoveCurrentMount(null, false);
            m_BodyTrigger.m_MountedObject = null;
        }
    }
}
