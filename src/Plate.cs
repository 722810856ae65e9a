/*
 * Carries small objects. A held or falling GravityObject that enters the trigger and fits is
 * parented to the plate, and leaving while held or falling parents it back to the floor object
 * indexed by m_Floor. On landing, the set delegate moves the object to the floor if its bottom
 * center lies below the plate's pivot. Otherwise it shifts the object 0.8 in negative z.
 */
using UnityEngine;

public class Plate : GravityObject
{
    public bool m_CheckHeight;
    /// <summary>
    /// Compared against the sprite's full width, or its full height when m_CheckHeight is set.
    /// </summary>
    public float m_MaxWidth = 0.55f;
    void OnTriggerEnter2D(Collider2D c)
    {
        GravityObject go = c.GetComponent<GravityObject>();

        if (go == null)
        {
            return;
        }

        if (!go.m_Pressed && !go.m_IsFalling)
        {
            return;
        }

        if (!CanFitInOnPlate(go))
        {
            return;
        }

        go.transform.SetParent(transform);
        go.m_HitGroundDelegate = delegate ()
        {
            if (transform.position.y > go.GetComponent<ObjectBottom>().GetCenterPoint().y)
            {
                go.transform.SetParent(App._Instance.m_Camera.m_FloorObjects[m_Floor].transform);
            }
            else
            {
                go.transform.position += Vector3.forward * 0.8f * -1;
            }
        };
    }

    void OnTriggerExit2D(Collider2D c)
    {
        GravityObject go = c.GetComponent<GravityObject>();

        if (go == null)
        {
            return;
        }

        if (go.transform.parent != transform)
        {
            return;
        }

        if (!go.m_Pressed && !go.m_IsFalling)
        {
            return;
        }

        go.transform.SetParent(App._Instance.m_Camera.m_FloorObjects[m_Floor].transform);
        // Clearing the delegate keeps a later landing from re-parenting the object as if it were
        // still on the plate.
        go.m_HitGroundDelegate = null;
    }

    /// <summary>
    /// Characters never fit. The size comes from the object's own SpriteRenderer, or else the first
    /// one found in its children. For example, extents.x 0.25 gives a width of 0.5, which is under
    /// 0.55 and fits.
    /// </summary>
    bool CanFitInOnPlate(GravityObject g)
    {
        float width = 1;

        if (g.GetComponent<Character>())
        {
            return false;
        }

        if (g.GetComponent<SpriteRenderer>())
        {
            if (!m_CheckHeight)
            {
                width = g.GetComponent<SpriteRenderer>().bounds.extents.x * 2;
            }
            else
            {
                width = g.GetComponent<SpriteRenderer>().bounds.extents.y * 2 ;
            }
        }
        else
        {
            if (!m_CheckHeight)
            {
                width = g.GetComponentInChildren<SpriteRenderer>().bounds.extents.x * 2;
            }
            else
            {
                width = g.GetComponentInChildren<SpriteRenderer>().bounds.extents.y * 2;
            }
        }

       

        return width < m_MaxWidth;
    }
}
