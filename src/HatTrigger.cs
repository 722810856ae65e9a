/*
 * A slot that mounts exactly as the base CharacterTrigger. FillableMouth looks up this component
 * type to reach the character.
 */
using UnityEngine;

public class HatTrigger : CharacterTrigger {

    protected override void MountObject(MountRefactor mount, bool playExpression = true) {
        base.MountObject(mount, playExpression);


    }
}
