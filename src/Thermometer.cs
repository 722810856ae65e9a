/*
 * Reads a temperature while the thermometer is held against a Character or Baby. After half a
 * second of contact it plays a sound and fills to a random height, then empties after four
 * seconds. Leaving the touched collider resets it so it can read again.
 */
using UnityEngine;

public class Thermometer : InteractableObject
{
    float m_TimePassed;

    /// <summary>
    /// The Character or Baby collider touched while held; null when nothing is being measured.
    /// </summary>
    Collider2D m_Current;

    public bool m_Extended;

    public GameObject m_FillObj;

    protected override void Start()
    {
        base.Start();
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);

        if (m_Current == null)
            return;

        if (m_Extended)
            return;

        // Time is counted only in frames where ActionStay runs, so it builds up only while the
        // thermometer is held.
        if (m_TimePassed < 0.5f)
        {
            m_TimePassed += Time.deltaTime;
        }
        else
        {
            App._Instance.m_Sounds.PlayOneShot(CustomSoundType.TermometrasOn);
            m_Extended = true;
            ExpandTween();
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        // Contacts made while the thermometer is not held are ignored.
        if (!m_Pressed)
            return;

        if (!c.GetComponent<Character>() && !c.GetComponent<Baby>())
            return;

        m_Current = c;
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (!m_Pressed)
            return;

        if (m_Current == null)
            return;

        // Other colliders leaving do not interrupt a reading.
        if (c == m_Current)
        {
            m_Current = null;
            m_Extended = false;
            m_TimePassed = 0;
        }
    }

    void ExpandTween()
    {
        // Cancels a pending ContractTween so an earlier reading cannot empty this one.
        CancelInvoke();

        // The fill height is a random share of full scale, for example 0.6.
        float val = Random.Range(0.45f, 0.8f);

        TweenScale.Begin(m_FillObj, 1, new Vector3(1, 0, 1), new Vector3(1, val, 1), delegate ()
        {
            App._Instance.m_Sounds.PlayOneShot(CustomSoundType.TermometrasJam);
            Invoke("ContractTween", 4);
        });
    }

    void ContractTween()
    {
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.TermometrasJam);

        TweenScale.Begin(m_FillObj, 0.5f, new Vector3(1, 0, 1));
    }
}
