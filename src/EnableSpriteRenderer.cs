/*
 * Pressing the object shows its SpriteRenderer; nothing here hides it again.
 */
using UnityEngine;

public class EnableSpriteRenderer : InteractableObject
{
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        GetComponent<SpriteRenderer>().enabled = true;
    }
}
