using UnityEngine;

/// <summary>
/// An X-ray printer. When pressed while its lights object is inactive, it captures the X-ray render
/// texture into a new photo copy. The copy is tweened toward an output point, and picking it up
/// moves it onto the camera's current floor. Every press also plays its sound and restarts its
/// tweens.
/// </summary>
public class XrayPrinter : InteractableObject
{
    public GameObject m_PrinterLights;
    public RenderTexture m_XRayTexture;
    /// <summary>
    /// A hidden template photo child that is copied for each print.
    /// </summary>
    GameObject m_PhotoReference;
    public UITweener[] m_Tweens;
    Transform m_TweenTarget;

    protected override void Start()
    {
        m_PhotoReference = transform.Find("XRay_Photo").gameObject;
        m_TweenTarget = transform.Find("TweenTarget");
        base.Start();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        GetComponent<AudioSource>().Play();

        // No photo is printed while m_PrinterLights is active.
        if (!m_PrinterLights.activeSelf)
        {
            var photo = CreatePhoto();
            TweenLocalPosition.Begin(photo, 0.8f, m_TweenTarget.position);
        }

        base.ActionDown(mousePosition);

        foreach (var tween in m_Tweens)
        {
            tween.Reset();
            tween.Play(true);
        }

    }

    GameObject CreatePhoto()
    {
        // Copies the render texture's current pixels, so each photo keeps the image from the
        // moment it was printed.
        Texture2D tex = new Texture2D(m_XRayTexture.width, m_XRayTexture.height, TextureFormat.ARGB32, false);
        RenderTexture.active = m_XRayTexture;
        tex.ReadPixels(new Rect(0, 0, m_XRayTexture.width, m_XRayTexture.height), 0, 0);
        tex.Apply();
        // Clears the active render texture so later rendering is not affected by the capture.
        RenderTexture.active = null; 

        GameObject photo = Instantiate(m_PhotoReference, m_PhotoReference.transform.position, Quaternion.identity);
        photo.transform.Find("XRay_Photo/Texture").GetComponent<Renderer>().material.mainTexture = tex;
        photo.SetActive(true);
        // Renamed so the copy carries the template's name and not Unity's "(Clone)" suffix.
        photo.name = "XRay_Photo";

        photo.GetComponent<GravityObject>().AddEvent(ActionType.Down, gameObject, delegate() {
            // Looked up each time the photo is pressed, so it moves to the floor shown at that
            // moment.
            int floor = App._Instance.m_Camera.m_CurrentFloor;
            photo.transform.SetParent(App._Instance.m_Camera.m_FloorObjects[floor].transform);
        }, 1);

        return photo;
    }
}
