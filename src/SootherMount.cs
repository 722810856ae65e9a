/*
 * Plays the soother's sound and bob tween while it is mounted, and stops the tween when it is
 * reset.
 */
using UnityEngine;

public class SootherMount : MountRefactor
{
    public TweenLocalPosition m_Tween;

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);
        EnableSootherAnimation(true);
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);
        EnableSootherAnimation(false);
    }

    /// <summary>
    /// Turning on starts the sound; turning off leaves any playing sound alone. In both cases the
    /// tween restarts from its beginning, and enabled decides whether it runs.
    /// </summary>
    public void EnableSootherAnimation(bool value)
    {
        if (value)
        {
            GetComponent<AudioSource>().Play();
        }
        m_Tween.Reset();
        m_Tween.enabled = value;
    }

    /// <summary>
    /// Plays the tween and sound once, whatever the mount state is.
    /// </summary>
    public void PlaySootherSound()
    {
        m_Tween.Reset();
        m_Tween.Play(true);
        GetComponent<AudioSource>().Play();
    }
}
