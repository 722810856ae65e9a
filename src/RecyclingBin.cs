/*
 * Takes recyclable GravityObjects. While one overlaps the trigger, an Up-action event keyed by
 * this bin is registered on it, and leaving removes that event. On release, gravity turns off and
 * two 0.4 s tween stages run: shrink to 0.6 while moving to "MovePosition", then the bin animation
 * and trash sound, shrink to 0.1 at "MovePosition2", and destroy.
 */
using UnityEngine;

public class RecyclingBin : InteractableObject
{
    /// <summary>
    /// Child transforms found once in Start. They are the end points of the two tween stages.
    /// </summary>
    Transform m_InMashinePosition;
    Transform m_PreInMashinePosition;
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

        if (!go.m_CanRecycle)
        {
            return;
        }

        // Keying the event by this GameObject lets OnTriggerExit2D remove exactly this
        // registration.
        go.AddEvent(ActionType.Up, gameObject, delegate ()
        {
            go.EnableGravity(false);
            PreMoveToMashine(go.gameObject);
        });
    }

    void OnTriggerExit2D(Collider2D c)
    {
        GravityObject go = c.GetComponent<GravityObject>();

        if (go == null)
        {
            return;
        }

        go.RemoveEvent(ActionType.Up, gameObject);
    }

    void PreMoveToMashine(GameObject g)
    {
        UITweener.OnFinished d = delegate ()
        {
            MoveToMashine(g);
        };

        TweenScale.Begin(g, 0.4f, Vector3.one * 0.6f);
        TweenPosition.Begin(g, 0.4f, m_PreInMashinePosition.position, g.transform.position, d);
    }

    void MoveToMashine(GameObject g)
    {
        if (transform.Find("RecyclingBin"))
        {
            transform.Find("RecyclingBin").GetComponent<Animation>().Stop();
            transform.Find("RecyclingBin").GetComponent<Animation>().Play();
        }

        // The bin's own scale tween is reset and restarted on each item that goes in.
        if(GetComponent<TweenScale>())
        {
            GetComponent<TweenScale>().Reset();
            GetComponent<TweenScale>().enabled = true;
        }

        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.Trash);

        UITweener.OnFinished d = delegate ()
        {
            Destroy(g);
        };

        // The z is set first, so the second tween starts and ends at the final slot's depth.
        g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, m_InMashinePosition.position.z);
        TweenScale.Begin(g, 0.4f, Vector3.one * 0.1f);
        TweenPosition.Begin(g, 0.4f, m_InMashinePosition.position, g.transform.position, d);
    }
}
