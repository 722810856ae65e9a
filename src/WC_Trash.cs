/*
 * A bin that disposes of paper. A GravityObject tagged "WCPaper" entering its trigger gets an Up
 * handler keyed to this bin, and leaving removes that handler. Dropping the paper inside disables
 * its gravity and starts a two-stage tween. The paper shrinks to 0.6 while moving to MovePosition,
 * then to 0.1 while moving to MovePosition2, and is then destroyed. Both target transforms are
 * found by child name in Start.
 */
using UnityEngine;

public class WC_Trash : InteractableObject 
{
    private Transform m_InMashinePosition;
    private Transform m_PreInMashinePosition;
 
    protected override void Start()
    {
        base.Start();
        m_InMashinePosition = transform.Find("MovePosition2");
        m_PreInMashinePosition = transform.Find("MovePosition");
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        GravityObject go = c.GetComponent<GravityObject>();
        if (go == null)
        {
            return;
        }
        if (go.tag != "WCPaper")
        {
            return;
        }

      
        // The handler is keyed by this bin's GameObject, which lets OnTriggerExit2D remove it
        // again with the same key.
        go.AddEvent(ActionType.Up,gameObject, delegate { go.EnableGravity(false); PreMoveToMashine(go.gameObject); }, 1f);
    }
    void OnTriggerExit2D(Collider2D c)
    {
        GravityObject go = c.GetComponent<GravityObject>();
        if (go == null)
        {
            return;
        }
        // Removal runs for any GravityObject leaving, tagged or not.
        go.RemoveEvent(ActionType.Up, gameObject);
    }
    void PreMoveToMashine(GameObject g)
    {
        UITweener.OnFinished o1 = delegate
        {
            MoveToMashine(g);
        };
        TweenScale.Begin(g, 0.4f, Vector3.one * 0.6f);
        TweenPosition.Begin(g, 0.4f, m_PreInMashinePosition.position, g.transform.position, o1, UITweener.Method.EaseInOut);
    }
    void MoveToMashine(GameObject g)
    {
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.Trash);
        UITweener.OnFinished o1 = delegate
        {
            Destroy(g);
        };
        // The z is copied from MovePosition2 before the tween, so both tween endpoints share it
        // and depth stays fixed during the move.
        g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, m_InMashinePosition.position.z);
        TweenScale.Begin(g, 0.4f, Vector3.one * 0.1f);
        TweenPosition.Begin(g, 0.4f, m_InMashinePosition.position, g.transform.position, o1, UITweener.Method.EaseInOut);
    }
}
