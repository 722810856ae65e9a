/*
 * Toggles the ambulance's sliding side door on click while the car is in the hospital. The click
 * is refused with a "Fail" animation when no BreathMaskCar sits under the door's parent, or when
 * the electroshock or the breath mask is currently pressed. Closing with a patient on the inner
 * stretcher disables that patient's colliders through SavePatientColliders, and opening re-enables
 * the cached colliders. After each toggle, interaction stays off until a 0.5 s Invoke turns it
 * back on.
 */
using UnityEngine;

public class CarSlidingDoor : InteractableObject {

    public Ambulance m_Car;
    public InteractableObject m_BreathMask;
    public InteractableObject m_Elektroshock;
    public bool m_isOpen;
    public PolygonCollider2D m_CarCollider;
    public CarBedAnimationSnapper m_StretchersInner;
    private Collider2D[] m_CollRef;
    /// <summary>
    /// Colliders of the inner stretcher's snapped object, filled by SavePatientColliders and set to
    /// null entry by entry when the door reopens.
    /// </summary>
    private Collider2D[] m_CollRef2;
    public AudioClip m_SoundOpen;
    public AudioClip m_SoundClose;
    private AudioSource m_Audio;



    protected override void Start() {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }

    private void OnEnable() {
        if (m_isOpen)
            GetComponent<Animator>().SetTrigger("Opened");
        else
            GetComponent<Animator>().SetTrigger("Closed");
    }

    public override void ActionDown(Vector3 mousePosition) {
        if (!m_CanInteract)
            return;
        if (!m_Car.m_InHospital)
            return;
        base.ActionDown(mousePosition);

        // The Fail branch returns before m_CanInteract is cleared, so a refused click can be tried
        // again at once.
        if (gameObject.transform.parent.gameObject.GetComponentInChildren<BreathMaskCar>() == null || m_Elektroshock.m_Pressed || m_BreathMask.m_Pressed) {
            GetComponent<Animator>().SetTrigger("Fail");
            return;
        }
        m_CanInteract = false;
        GetComponent<Animator>().SetTrigger("Change");
        if (m_isOpen) {
            m_isOpen = false;
            m_Audio.clip = m_SoundClose;
            m_Audio.Play();
            if (m_StretchersInner.m_HoldingObject) {
                SavePatientColliders();
            }
        }
        else {
            m_isOpen = true;
            m_Audio.clip = m_SoundOpen;
            m_Audio.Play();
            if (m_StretchersInner.m_HoldingObject) {
                // Expects m_CollRef2 to have been filled by SavePatientColliders while the door
                // was closed.
                for (int i = 0; i < m_CollRef2.Length; i++) {
                    m_CollRef2[i].enabled = true;
                    m_CollRef2[i] = null;
                }
            }
        }
        Invoke("ResetInteraction", 0.5f);
    }

    /// <summary>
    /// Finds every Collider2D on the stretcher's snapped object and its children, disables them,
    /// and keeps them so that opening the door can switch them back on.
    /// </summary>
    public void SavePatientColliders() {
        m_CollRef2 = m_StretchersInner.m_SnapObject.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D c in m_CollRef2)
            c.enabled = false;
    }

    /// <summary>
    /// Interaction stays off if the car has left the hospital by the time this runs.
    /// </summary>
    private void ResetInteraction() {
        if (m_Car.m_InHospital)
            m_CanInteract = true;
    }
}
