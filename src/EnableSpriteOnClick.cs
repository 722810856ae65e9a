/*
 * Shows this object's SpriteRenderer when pressed; nothing here hides it again.
 */
using UnityEngine;

public class EnableSpriteOnClick : InteractableObject 
{
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        GetComponent<SpriteRenderer>().enabled = true;
    }
}
