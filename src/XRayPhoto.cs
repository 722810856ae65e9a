using UnityEngine;

/// <summary>
/// A loose X-ray photo. On landing anywhere except an XrayBoard parent, it tilts its sprite to a
/// resting angle, and picking it up straightens the sprite again. The board uses SetTransparent to
/// make the photo translucent while it is attached.
/// </summary>
public class XRayPhoto : GravityObject
{
    Transform m_PhotoSprite;

    protected override void Start()
    {
        m_PhotoSprite = transform.Find("XRay_Photo");

        // The landing callback is assigned before base.Start runs.
        m_HitGroundDelegate = delegate ()
        {
            if (transform.parent.name != "XrayBoard")
                m_PhotoSprite.eulerAngles = new Vector3(71.0f, 15, 0);
        };

        base.Start();
    }

    public void SetTransparent(bool value)
    {
        // Translucent means 75% alpha; opaque means plain white.
        transform.Find("XRay_Photo").GetComponent<SpriteRenderer>().color = (value) ? new Color(1, 1, 1, 0.75f) : Color.white;
    }
    
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_PhotoSprite.eulerAngles = Vector3.zero;
    }
}
