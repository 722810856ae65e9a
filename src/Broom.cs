/*
 * This draggable broom's sound grows louder with its drag speed. Objects named Fallen that it
 * touches fade out, and each is destroyed once it is fully transparent.
 */
using UnityEngine;

public class Broom : InteractableObject
{
    float m_Volume;

    Vector3 m_LastPosition;

    AudioSource m_AudioSource;

    protected override void Start()
    {
        base.Start();
        m_AudioSource = GetComponent<AudioSource>();
    }
    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.transform.name == "Fallen")
        {
            Color temp = c.GetComponent<SpriteRenderer>().color;
            // Each touch removes 0.2 alpha, so a fully opaque object is gone after five touches.
            temp.a -= 0.2f;
            if (temp.a <= 0)
                Destroy(c.gameObject);
            else
                c.GetComponent<SpriteRenderer>().color = temp;
        }
    }
    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        Vector3 TempVec = (transform.position - m_LastPosition) / Time.deltaTime;
        // Any speed of 10 units per second or more gives full volume. Volume moves halfway toward
        // the target on each call, which smooths jumps. For example, at 4 units per second
        // starting from 0, the volume goes to 0.2, then 0.3.
        m_Volume += (Mathf.Min(TempVec.magnitude / 10, 1) - m_Volume) * 0.5f;
        m_AudioSource.volume = m_Volume;
        m_LastPosition = transform.position;
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        GetComponent<AudioSource>().Play();
        base.ActionDown(mousePosition);
    }
    public override void ActionUp(Vector3 mousePosition)
    {
        GetComponent<AudioSource>().Stop();
        base.ActionUp(mousePosition);
    }
}
