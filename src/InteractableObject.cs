/*
 * Routes pointer input (down, hold, up, click) to optional callbacks stored in four dictionaries,
 * each entry keyed by a partner GameObject and holding a delegate plus a distance limit.
 * ActionDown stamps the press time and sets the pressed flag on every InteractableObject component
 * of the GameObject. ActionUp clears that flag, runs the click path when CanClick accepts the
 * press, then runs its own callbacks. Each action fires at most one callback, chosen by
 * GetClosestEvent. The add, remove and lookup helpers always edit the tables of the first
 * InteractableObject component on the GameObject. m_CanInteract gates every action.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractableObject : OrderedObject
{
    /// <summary>
    /// Backing field for m_GravityObject; it can be set in the inspector, otherwise it is filled on
    /// first access.
    /// </summary>
    public GravityObject m_GravityObj;
    [HideInInspector]
    public bool m_IsHolding;
    [HideInInspector]
    public bool m_Pressed;
    /// <summary>
    /// Time.time of the last accepted ActionDown; CanClick and MovingObject.ProcessOffset measure
    /// elapsed press time from it.
    /// </summary>
    protected float m_PressedTime;
    public bool m_CanInteract = true;
    /// <summary>
    /// These four tables map a partner GameObject to its callback and range. A partner can appear
    /// once per table, and an action invokes only the one entry GetClosestEvent selects.
    /// </summary>
    public Dictionary<GameObject, ActionAndDistance> m_ExtraDownEvent = new Dictionary<GameObject, ActionAndDistance>();
    public Dictionary<GameObject, ActionAndDistance> m_ExtraUpEvent = new Dictionary<GameObject, ActionAndDistance>();
    public Dictionary<GameObject, ActionAndDistance> m_ExtraClickEvent = new Dictionary<GameObject, ActionAndDistance>();
    public Dictionary<GameObject, ActionAndDistance> m_ExtraHoldEvent = new Dictionary<GameObject, ActionAndDistance>();

    public GravityObject m_GravityObject{
        get
        {
            // Unity's bool test on a component is false once it has been destroyed, so a destroyed
            // cached reference is fetched again.
            if (m_GravityObj)
            {
                return m_GravityObj;
            }
            m_GravityObj = GetComponent<GravityObject>();
            if (m_GravityObj == null)
            {
                // The getter still returns null in this case, so callers must handle a missing
                // GravityObject.
                Debug.Log("Cant get gravity object");
            }
            return m_GravityObj;
        }
        set
        {
            m_GravityObj = value;
        }
    }

    public virtual void ActionDown(Vector3 mousePosition)
    {
        if (!m_CanInteract)
        {
            return;
        }
        // The pressed flag is set before any callback runs, so callbacks and trigger handlers such
        // as MountOnly.CanAddToTarget already see the press.
        SetPressed(true);
        m_PressedTime = Time.time;
        // Down callbacks ignore each entry's range, so any registered partner qualifies and the
        // nearest one wins.
        var e = GetClosestEvent(ref m_ExtraDownEvent, true);
        if (e != null)
        {
            e.Invoke();
        }
    }

    public virtual void ActionUp(Vector3 mousePosition)
    {
        if (!m_CanInteract)
        {
            return;
        }

        // The flag is cleared before the click check and the up callbacks, so both see the object
        // as released.
        SetPressed(false);

        // The click runs before the up callbacks. Subclasses can narrow CanClick, as MovingObject
        // does with a movement limit.
        if (CanClick())
        {
            ActionClick(mousePosition);
        }
        // Up callbacks obey each entry's range and also need line of sight, tested by a 3D
        // raycast.
        var e = GetClosestEvent(ref m_ExtraUpEvent, false, true);
        if (e != null)
        {
            e.Invoke();
        }
    }

    public virtual void ActionStay(Vector3 mousePosition)
    {
        if (!m_CanInteract)
        {
            return;
        }
        // Hold and click callbacks use each entry's range and skip the raycast.
        var e = GetClosestEvent(ref m_ExtraHoldEvent);
        if (e != null)
        {
            e.Invoke();
        }
    }

    public virtual void ActionClick(Vector3 mousePosition)
    {
        if (!m_CanInteract)
        {
            return;
        }
        var e = GetClosestEvent(ref m_ExtraClickEvent);
        if (e != null)
        {
            e.Invoke();
        }
    }

    public void AddEvent(ActionType type, GameObject g, ActionDelegate del, float distance = 1f)
    {
        // Registration goes to the first InteractableObject on the GameObject, whichever component
        // this call is made on.
        var io = GetComponents<InteractableObject>()[0];
        // A second registration for the same partner and type is ignored and the existing delegate
        // is kept. Without this check Dictionary.Add would throw.
        if (!io.IsKeyExists(type, g))
        {
            ActionAndDistance a = new ActionAndDistance();
            a.m_Action = del;
            a.m_Distance = distance;

            switch (type)
            {
                case ActionType.Click:
                    io.m_ExtraClickEvent.Add(g, a);
                    break;
                case ActionType.Down:
                    io.m_ExtraDownEvent.Add(g, a);
                    break;
                case ActionType.Hold:
                    io.m_ExtraHoldEvent.Add(g, a);
                    break;
                case ActionType.Up:
                    io.m_ExtraUpEvent.Add(g, a);
                    break;
            }
        }
    }

    public void RemoveEvent(ActionType type, GameObject g)
    {
        var io = GetComponents<InteractableObject>()[0];
        if (io.IsKeyExists(type, g))
        {
            switch (type)
            {
                case ActionType.Click:
                    io.m_ExtraClickEvent.Remove(g);
                    break;
                case ActionType.Down:
                    io.m_ExtraDownEvent.Remove(g);
                    break;
                case ActionType.Hold:
                    io.m_ExtraHoldEvent.Remove(g);
                    break;
                case ActionType.Up:
                    io.m_ExtraUpEvent.Remove(g);
                    break;
            }
        }
    }

    public void RemoveAllEvents(ActionType type)
    {
        var io = GetComponents<InteractableObject>()[0];
        switch (type)
        {
            case ActionType.Click:
                io.m_ExtraClickEvent.Clear();
                break;
            case ActionType.Down:
                io.m_ExtraDownEvent.Clear();
                break;
            case ActionType.Hold:
                io.m_ExtraHoldEvent.Clear();
                break;
            case ActionType.Up:
                io.m_ExtraUpEvent.Clear();
                break;
        }
    }

    public void RemoveAllEvents()
    {
        RemoveAllEvents(ActionType.Up);
        RemoveAllEvents(ActionType.Down);
        RemoveAllEvents(ActionType.Click);
        RemoveAllEvents(ActionType.Hold);
    }

    /// <summary>
    /// Every InteractableObject and every Collider2D on the GameObject is switched together, so
    /// disabling also takes the object out of 2D physics contacts.
    /// </summary>
    public void EnableInteraction(bool value)
    {
        InteractableObject[] ios = gameObject.GetComponents<InteractableObject>();

        for (int i = 0; i < ios.Length; i++)
        {
            ios[i].m_CanInteract = value;
        }
        m_CanInteract = value;

        Collider2D[] cols = gameObject.GetComponents<Collider2D>();
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].enabled = value;
        }
    }

    /// <summary>
    /// The first pass keeps partners whose 2D distance is below their own m_Distance, or every
    /// partner when ignoreDistance is set. The second pass returns the action of the nearest kept
    /// partner by 3D distance. Example: A at 0.5 with limit 1, B at 2 with limit 3, C at 1.5 with
    /// limit 1 keeps A and B and returns A's action.
    /// </summary>
    public ActionDelegate GetClosestEvent(ref Dictionary<GameObject, ActionAndDistance> dic, bool ignoreDistance = false, bool useRaycast = false)
    {
        ActionDelegate toReturn = null;
        if (dic.Keys.Count == 0)
        {
            return toReturn;
        }

        Dictionary<GameObject, ActionAndDistance> pres = new Dictionary<GameObject, ActionAndDistance>();

        float dis = float.MaxValue;
        GameObject g = null;
        foreach (var pre in dic.Keys)
        {
            float newDis = Vector2.Distance(pre.transform.position, transform.position);
            if (newDis < (ignoreDistance ? float.MaxValue : dic[pre].m_Distance))
            {
                g = pre;
                dis = newDis;
                pres.Add(g, dic[g]);
            }
        }
        // The minimum is reset so that the selection pass compares only the kept candidates.
        dis = float.MaxValue;
        foreach (var pre in pres.Keys)
        {
            float newDis = Vector3.Distance(pre.transform.position, transform.position);

            if (useRaycast)
            {
                Ray r = new Ray(transform.position, pre.transform.position - transform.position);
                var d = Vector3.Distance(transform.position, pre.transform.position);
                
                Debug.DrawRay(transform.position, pre.transform.position - transform.position, Color.red, 3f);
                RaycastHit t;
                // The ray is limited to the partner's distance. If it hits some other collider
                // first, the partner is skipped. If nothing is hit, the partner still qualifies.
                Physics.Raycast(r, out t, d);
                if (t.collider != null)
                {
                    Debug.Log("GO " + gameObject.transform.name + " TARGET " + pre.transform.name + " HIT " + t.transform.name);
                    if (t.transform != pre.transform)
                    {
                        continue;
                    }
                }
            }

            // The comparison is strict, so on equal distances the partner enumerated first is
            // kept.
            if (newDis < dis)
            {
                g = pre;
                dis = newDis;
                toReturn = dic[g].m_Action;
            }
        }
        return toReturn;
    }

    /// <summary>
    /// The lookup reads the first component's tables, matching AddEvent and RemoveEvent. A type
    /// outside the four cases returns false.
    /// </summary>
    public bool IsKeyExists(ActionType type, GameObject g)
    {
        var io = GetComponents<InteractableObject>()[0];
        switch (type)
        {
            case ActionType.Click:
                return io.m_ExtraClickEvent.ContainsKey(g);
            case ActionType.Down:
                return io.m_ExtraDownEvent.ContainsKey(g);
            case ActionType.Hold:
                return io.m_ExtraHoldEvent.ContainsKey(g);
            case ActionType.Up:
                return io.m_ExtraUpEvent.ContainsKey(g);
        }
        return false;
    }

    /// <summary>
    /// A press counts as a click when it is released within 0.3 s. For example, a press at 10.00
    /// and a release at 10.25 gives 0.25 &lt; 0.3, so it is a click.
    /// </summary>
    public virtual bool CanClick()
    {
        return Time.time - m_PressedTime < 0.3f;
    }

    /// <summary>
    /// The flag is mirrored to every InteractableObject component on the GameObject, so subclasses
    /// sharing it see the same pressed state.
    /// </summary>
    private void SetPressed(bool value)
    {
        InteractableObject[] ios = gameObject.GetComponents<InteractableObject>();

        for (int i = 0; i < ios.Length; i++)
        {
            ios[i].m_Pressed = value;
        }
        m_Pressed = value;
    }
}
