/*
 * A click-driven printer that feeds out a copy of a document sheet. A click starts AnimatePrinter
 * unless a run is in progress. That run clones the white-sheet template, calls CreateDoc half a
 * second later, and frees the printer one second after that. CreateDoc replays three tweens, drops
 * any previous sheet nobody has picked up, and clones the DocSheet template. It keeps at most ten
 * copies, destroying the oldest first. m_LastDoc links runs: it holds the newest sheet until
 * someone presses it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Printer : InteractableObject 
{
	public CustomSoundType m_Sound;
    private TextMesh m_Text;

    public GameObject m_WhiteReference;
    public GameObject m_DocReference;
    private bool isPlaying;
    private InteractableObject m_LastDoc;
    public List<GameObject> m_CreatedDocs = new List<GameObject>();

    public UITweener m_Tween1;
    public UITweener m_Tween2;
    public UITweener m_Tween3;

    protected override void Start()
    {
        // Both templates are looked up by child name here, replacing anything assigned in the
        // inspector; the children must exist.
        m_DocReference = transform.Find("DocSheet").gameObject;
        m_WhiteReference = transform.Find("Printer_E_A").gameObject;

        m_WhiteReference.GetComponent<TweenLocalPosition>().onFinished = delegate
        {
            m_WhiteReference.GetComponent<TweenLocalPosition>().enabled = false;
            m_WhiteReference.GetComponent<TweenScale>().enabled = false;
        };
    }

    public override void ActionClick(Vector3 mousePosition)
    {
        // isPlaying blocks a second click until the current run finishes, about 1.5 seconds later.
        if(!isPlaying)
        {
            StartCoroutine(AnimatePrinter());
            GetComponent<AudioSource>().Play();
           
        }
    }

    void CreateDoc()
    {
        m_Tween1.Reset();
        m_Tween2.Reset();
        m_Tween3.Reset();
        m_Tween1.Play(true);
        m_Tween2.Play(true);
        m_Tween3.Play(true);
        // A sheet still in the tray from the last print is nudged sideways by a random amount
        // within ±0.1 and released, so it falls out of the way.
        if (m_LastDoc)
        {
            App._Instance.m_Gravity.TweenHorizontal(m_LastDoc.m_GravityObject, UnityEngine.Random.Range(-0.1f, 0.1f));
            m_LastDoc.ActionUp(Vector3.zero);
        }
        GameObject g = Instantiate(m_DocReference, m_DocReference.transform.position, m_DocReference.transform.rotation);
        g.transform.SetParent(this.transform);
        g.SetActive(true);
        m_CreatedDocs.Add(g);
        // With a cap of 10, the eleventh sheet pushes the first out of the list and destroys it.
        if (m_CreatedDocs.Count > 10)
        {
            GameObject g2 = m_CreatedDocs[0];
            m_CreatedDocs.RemoveAt(0);
            Destroy(g2);
        }

        m_LastDoc = g.GetComponent<InteractableObject>();
        InteractableObject doc = m_LastDoc;
        // The Down handler unregisters itself and clears m_LastDoc, so a sheet that has been
        // touched is never pushed out by the next print.
        m_LastDoc.AddEvent(ActionType.Down, doc.gameObject, delegate
        {
            doc.RemoveEvent(ActionType.Down, doc.gameObject);
            m_LastDoc = null;
        }, 1f);
    }

    IEnumerator AnimatePrinter()
    {
        isPlaying = true;
        GameObject g = Instantiate(m_WhiteReference, m_WhiteReference.transform.position, m_WhiteReference.transform.rotation);
        g.transform.SetParent(this.transform);
        // Each clone of the white sheet gets a 2-second slide and destroys itself when that slide
        // finishes.
        g.GetComponent<TweenLocalPosition>().duration = 2;
        g.GetComponent<TweenLocalPosition>().onFinished = delegate
        {
            Destroy(g);
        };
        g.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        CreateDoc();
        yield return new WaitForSeconds(1);
        // The last list entry is the sheet CreateDoc just made; its collider is turned on a second
        // after it appears.
        m_CreatedDocs[m_CreatedDocs.Count - 1].GetComponent<PolygonCollider2D>().enabled = true;
        isPlaying = false;
    }
}
