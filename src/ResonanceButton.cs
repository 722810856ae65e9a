/*
 * Toggle for the scanner. Each press flips m_On, swaps the lights and monitor objects, enables the
 * tween and restarts the sound coroutine. Switching on with a snapped patient and slider value
 * above 0.3 heals a sick Character's BrokenHead. ProcessSound fades m_Source in or out over 0.5 s,
 * and while on PlayBeeps plays a random beep every 1.3 s. The button graphic moves to its pressed
 * position on down and back on up.
 */
using UnityEngine;
using System.Collections;

public class ResonanceButton : InteractableObject
{
    [HideInInspector]
    public bool m_On;
    public GameObject m_LightsOn;
    public GameObject m_LightsOff;
    public GameObject m_MonitorFace;
    public GameObject m_MonitorLines;
    public UITweener m_Tween;
    public Transform m_Button;

    public Vector3 m_ButtonInitPosition;
    public Vector3 m_ButtonPressPosition;

    public AudioSource m_Source;

    public ResonanceChairHorizontal m_MoveButton;
    public ResonanceBedSnapper m_Snapper;
    AudioController m_AudioCont;

    public AudioClip[] m_Beeps;
    Coroutine m_Routine;
    public AudioSource m_BeepsSource;

    /// <summary>
    /// Brings m_Source back in line with m_On each time the component is enabled.
    /// </summary>
    void OnEnable()
    {
        if(m_Source)
        {
            if(m_On)
            {
                m_Source.Play();
            }
            else
            {
                m_Source.Stop();
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        m_AudioCont = GetComponent<AudioController>();
        // The AudioController stays off until the switch turns on.
        m_AudioCont.enabled = false;
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_Button.localPosition = m_ButtonPressPosition;
        m_On = !m_On;
        m_Tween.enabled = m_On;
        m_LightsOn.SetActive(m_On);
        m_LightsOff.SetActive(!m_On);
        m_MonitorFace.SetActive(!m_On);
        m_MonitorLines.SetActive(m_On);

        // Stopping all coroutines also halts PlayBeeps and any unfinished fade, so rapid presses
        // never leave two fades running.
        StopAllCoroutines();
        StartCoroutine(ProcessSound(m_On));

        if(m_On)
        {
            if(m_Snapper.m_SnapObject != null)
            {
                if (m_MoveButton.m_Value > 0.3f)
                {
                    if (m_Snapper.m_SnapObject.GetComponent<Character>().m_SickMode.m_IsSick)
                    {
                        m_Snapper.m_SnapObject.GetComponent<Character>().m_SickMode.Heal(ConditionType.BrokenHead);
                    }
                }
            }
        }
    }

    IEnumerator ProcessSound (bool on)
    {
        if(on)
        {
            m_Routine = StartCoroutine(PlayBeeps());
            m_Source.Play();
            m_AudioCont.enabled = true;
        }

        float value = 0;

        // The volume ramps from 0 toward 0.5 when on, or from 0.5 toward 0 when off. After 0.25 s
        // it is 0.25 either way.
        while (value < 0.5)
        {
            m_Source.volume = on ? value : 0.5f - value;
            value += Time.deltaTime;
            yield return null;
        }

        if(!on)
        {
            if(m_Routine != null)
            {
                StopCoroutine(m_Routine);
            }

            m_Source.Stop();
            m_AudioCont.enabled = false;
        }
    }

    IEnumerator PlayBeeps ()
    {
        while(true)
        {
            m_BeepsSource.Stop();
            // Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can
            // be picked.
            m_BeepsSource.clip = m_Beeps[Random.Range(0, m_Beeps.Length)];
            m_BeepsSource.Play();
            yield return new WaitForSeconds(1.3f);
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        m_Button.localPosition = m_ButtonInitPosition;
    }
}
