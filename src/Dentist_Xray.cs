/*
 * An x-ray device that is on only while pressed. Pressing enables its child camera, plays the lamp
 * tween forward, shows m_OnObjects, starts the looping audio and plays a light-on sound; releasing
 * reverses each step. Both handlers clear the camera's target texture to transparent colour and
 * depth.
 */
using UnityEngine;
public class Dentist_Xray : MovingObject {
    AudioSource m_Audio;
    bool m_IsOn;
    public UITweener m_LampLight;
    public GameObject m_OnObjects;
    public GameObject m_OffObjects;
    void OnEnable()
    {
        // Re-syncs the audio with the on state when re-enabled; before Start has run, m_Audio is
        // unset and nothing happens.
        if (m_Audio)
        {
            if (m_IsOn)
            {
                m_Audio.Play();
            }
            else
            {
                m_Audio.Stop();
            }
        }
    }
    Camera m_Camera;
    Material m_RayMaterial;
    protected override void Start()
    {
        base.Start();
        m_Camera = transform.Find("Camera").GetComponent<Camera>();
        m_RayMaterial = transform.Find("DantistXRay").GetComponent<Renderer>().sharedMaterial;
        // Alpha is set to 0 on the shared material, so every renderer using that material sees the
        // change.
        m_RayMaterial.color = new Color(m_RayMaterial.color.r, m_RayMaterial.color.g, m_RayMaterial.color.b, 0f);
        m_Audio = GetComponent<AudioSource>();
    }
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_IsOn = true;
        m_LampLight.delay = 0f;
        m_LampLight.GetComponent<UITweener>().Play(m_IsOn);
        m_Camera.enabled = m_IsOn;
        m_OnObjects.SetActive(m_IsOn);
        m_OffObjects.SetActive(!m_IsOn);
        m_Audio.Play();
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.LightOn);
        Graphics.SetRenderTarget(m_Camera.targetTexture);
        GL.Clear(true, true, Color.clear);
    }
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        m_IsOn = false;
        m_LampLight.delay = 0f;
        m_LampLight.GetComponent<UITweener>().Play(m_IsOn);
        m_Camera.enabled = m_IsOn;
        m_OnObjects.SetActive(m_IsOn);
        m_OffObjects.SetActive(!m_IsOn);
        m_Audio.Stop();
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.LightOff);
        Graphics.SetRenderTarget(m_Camera.targetTexture);
        GL.Clear(true, true, Color.clear);
    }

}
