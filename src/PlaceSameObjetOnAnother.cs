/*
 * Stacks dragged objects onto others of the same kind, where kind means the GameObject name with
 * its digits removed. While an object is dragged or falling, trigger entry counts each suitable
 * overlap and then snaps it at once if falling, or queues the snap for the next release. Trigger
 * exit removes the count and, when leaving the object it sits on, clears both links and unparents
 * it. SnapToObject links the pair, parents this object to the target, and tweens it to the
 * target's SnapPoint with gravity off.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SocialPlatforms;

public class PlaceSameObjetOnAnother : GravityObject
{
    /// <summary>
    /// m_SnappedTop and m_SnappedBelow link stacked objects, so an object has at most one neighbour
    /// above and one below.
    /// </summary>
    public PlaceSameObjetOnAnother m_SnappedTop;
    public PlaceSameObjetOnAnother m_SnappedBelow;

    Transform m_SnapPoint;
    /// <summary>
    /// Counts the suitable same-kind overlaps; SnapToObject does nothing while this is zero.
    /// </summary>
    int m_InTrigger;

    protected override void Start()
    {
        base.Start();

        // The target's SnapPoint is where a snapped object lands, so every stackable object needs
        // a child with this name.
        m_SnapPoint = transform.Find("SnapPoint");
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        // An object that is already stacked settles back onto its lower object instead of the
        // normal drop.
        if (m_SnappedBelow != null)
        {
            SnapToObject(m_SnappedBelow);
        }
        else
        {
            base.ActionUp(mousePosition);
        }
    }


    void OnTriggerEnter2D(Collider2D c)
    {
        if (!m_Pressed && !m_IsFalling)
        {
            return;
        }

        PlaceSameObjetOnAnother psooa = c.GetComponent<PlaceSameObjetOnAnother>();
        if (psooa == null)
        {
            return;
        }

        // Not same kind
        if (!AreStringsEquals(psooa.name, gameObject.name))
        {
            return;
        }

        // Same obj
        if (m_SnappedBelow == psooa)
        {
            return;
        }

        // Cycle
        if (m_SnappedBelow == this || psooa.m_SnappedBelow == this)
        {
            return;
        }

        // Already has an object above it    
        if (psooa.m_SnappedTop != null)
        {
            return;
        }

        m_InTrigger++;

        if (m_IsFalling)
        {
            SnapToObject(psooa);
        }
        else
        {
            // The queued snap runs on release and, through the m_InTrigger check, only takes
            // effect if an overlap is still counted then.
            AddEvent(ActionType.Up, gameObject, () =>
            {
                SnapToObject(psooa);
            });
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (!m_Pressed && !m_IsFalling)
        {
            return;
        }

        PlaceSameObjetOnAnother psooa = c.GetComponent<PlaceSameObjetOnAnother>();
        if (psooa == null)
        {
            return;
        }

        // Not same kind
        if (!AreStringsEquals(psooa.name, gameObject.name))
        {
            return;
        }

        // Decrements before the snapped-below check, but not for an item that something else sits
        // on: its entry was skipped, so this stays balanced with the entry count.
        if (psooa.m_SnappedTop == null || psooa.m_SnappedTop == this)
        {
            m_InTrigger--;
        }

        // Not is snapped
        if (psooa != m_SnappedBelow)
        {
            return;
        }

        // If the objects form a cycle
        if (m_SnappedBelow == this || m_SnappedBelow == this)
        {
            return;
        }

        if (m_SnappedBelow != null)
        {
            transform.SetParent(null);
            m_SnappedBelow.m_SnappedTop = null;
            m_SnappedBelow = null;
        }
    }

    public void SnapToObject(PlaceSameObjetOnAnother target)
    {
        // Stops queued snaps that fire after the objects have moved apart.
        if (m_InTrigger == 0)
        {
            return;
        }

        m_SnappedBelow = target;
        target.m_SnappedTop = this;

        transform.SetParent(target.transform);

        EnableGravity(false);

        // Gravity stays off during the 0.4 s tween so it does not pull the object off its course,
        // and is turned back on when the tween completes.
        TweenPosition.Begin(gameObject, 0.4f, target.m_SnapPoint.position, transform.position, () =>
        {
            EnableGravity(true);
        });
    }

    bool AreStringsEquals(string s1, string s2)
    {
        // For example, "Box1" and "Box12" both reduce to "Box" and so count as the same kind.
        string s1_numeric = new string(s1.Where(x => char.IsDigit(x) == false).ToArray());
        string s2_numeric = new string(s2.Where(x => char.IsDigit(x) == false).ToArray());

        return s1_numeric == s2_numeric;
    }
}
