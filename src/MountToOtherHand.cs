/*
 * An animating mount tied to one arm. For Left or Right, a slot whose name lacks that side is
 * swapped for that side's arm slot, found by a fixed path under the character, and the item is
 * parented there. Both, or a matching name, uses normal parenting.
 */
using UnityEngine;
public class MountToOtherHand : AnimatingMount {

    private CharacterTrigger m_OtherHand;

    public enum HandType {
        Both,
        Left,
        Right
    }
    public HandType m_HandType;

    public override void SetParent (Transform t) {

        if(m_HandType == HandType.Left) {
            if(!t.name.Contains("Left")) {
                
                // Only the transform moves. The slot that called SetParent still holds the item in
                // its m_MountedObject.
                m_OtherHand = t.GetComponent<CharacterTrigger>().m_Parent.transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/LeftArm3 1").GetComponent<CharacterTrigger>();
                transform.SetParent(m_OtherHand.transform);
            }
            else {
                base.SetParent(t);
            }
        }
        else if(m_HandType == HandType.Right) {
            if(!t.name.Contains("Right")) {

                m_OtherHand = t.GetComponent<CharacterTrigger>().m_Parent.transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/RightArm3 1").GetComponent<CharacterTrigger>();
                transform.SetParent(m_OtherHand.transform);
            }
            else {
                base.SetParent(t);
            }
        }
        else {
            base.SetParent(t);
        }
        
    }

    
}
