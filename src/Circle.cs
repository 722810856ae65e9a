/*
 * Gives a self-animating object a squash and a sound. Pressing resets scale to one, dropping
 * flattens the height to 60 percent, mounting plays the attached AudioSource and resetting the
 * visual stops it.
 */
using UnityEngine;

public class Circle : SelfAnimating
{
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        transform.localScale = Vector3.one;
    }
    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);
        GetComponent<AudioSource>().Play();
    }
    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);
        GetComponent<AudioSource>().Stop();
    }
    public override void DropSound()
    {
        base.DropSound();
        // Scale stays at (1, 0.6, 1) until the next ActionDown restores Vector3.one.
        transform.localScale = new Vector3(1f, 0.6f, 1f);
    }
}
