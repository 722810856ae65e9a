/*
 * Runs the scanner while held. Pressing plays the forward tweens, swaps the monitor for its line
 * display, enables the animator, starts the audio and launches a beeping coroutine. Releasing
 * reverses each step and stops that coroutine.
 */
using System.Collections;
using UnityEngine;

public class BabyScanner : InteractableObject
{
    public UITweener m_Tween;
    public UITweener m_Tween1, m_Tween2, m_Tween3;
    public Animator m_Animator;
    public EchoscopeClicks m_Echoscope;

    private Coroutine m_Routine;

    public GameObject m_Monitor;
    public GameObject m_MonitorLines;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        m_Tween.Play(true);
        // The three secondary tweens are reset before playing, so each press restarts them from
        // the beginning.
        m_Tween1.Reset();
        m_Tween2.Reset();
        m_Tween3.Reset();

        m_Tween1.Play(true);
        m_Tween2.Play(true);
        m_Tween3.Play(true);

        m_Monitor.SetActive(false);
        m_MonitorLines.SetActive(true);

        m_Animator.enabled = true;

        GetComponent<AudioSource>().Play();

        m_Routine = StartCoroutine(PlayBeeps());
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        m_Tween.Play(false);
        m_Tween1.Play(false);
        m_Tween2.Play(false);
        m_Tween3.Play(false);

        m_MonitorLines.SetActive(false);
        m_Monitor.SetActive(true);

        m_Animator.enabled = false;

        GetComponent<AudioSource>().Stop();

        StopCoroutine(m_Routine);
    }

    IEnumerator PlayBeeps()
    {
        while (true)
        {
            // A random clip from the echoscope's list plays every 1.3 seconds; the int
            // Random.Range excludes the upper bound, so every index is valid.
            App._Instance.m_Sounds.PlayOneShot(m_Echoscope.m_Sounds[Random.Range(0, m_Echoscope.m_Sounds.Length)]);
            yield return new WaitForSeconds(1.3f);
        }
    }
}
