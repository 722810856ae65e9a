/*
 * Toggles an ambulance's front door on click, but only while the car is in the hospital, switching
 * the door collider's shape, the animator trigger and the open or close sound. When the door
 * closes with something held in the driver seat, the colliders of that seated object are disabled
 * and cached; opening the door re-enables them, so the seated object can only be touched while the
 * door is open. After each toggle, interaction stays off until a 0.5 s Invoke turns it back on.
 */
using UnityEngine;

public class CarFrontDoor : InteractableObject {

    public Ambulance m_Car;
    public bool m_Open;
    public BoxCollider2D m_Collider;
    public Driver m_DriverSeat;
    public AudioClip m_SoundOpen;
    public AudioClip m_SoundClose;
    private AudioSource m_Audio;
    /// <summary>
    /// Colliders of the driver seat's snapped object that were disabled at the last close; each
    /// entry is set to null once it has been re-enabled.
    /// </summary>
    private Collider2D[] m_CollRef;



    protected override void Start() {
        base.Start();
        m_Audio = GetComponent<AudioSource>();
    }

    private void OnEnable() {
        if (m_Open)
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
        // Blocks further clicks until ResetInteraction runs 0.5 s later.
        m_CanInteract = false;
        GetComponent<Animator>().SetTrigger("Change");
        if (!m_Open) {
            m_Collider.offset = new Vector2(0.92f, -0.05f);
            m_Collider.size = new Vector2(0.6f, 2.5f);
            m_Open = true;
            m_Audio.clip = m_SoundOpen;
            m_Audio.Play();
            if (m_DriverSeat.m_HoldingObject && m_CollRef != null) {
                for (int i = 0; i < m_CollRef.Length; i++) {
                    m_CollRef[i].enabled = true;
                    m_CollRef[i] = null;
                }
            }
        }
        else {
            m_Collider.offset = new Vector2(0f, -0.05f);
            m_Collider.size = new Vector2(1.2f, 2.5f);
            m_Open = false;
            m_Audio.clip = m_SoundClose;
            // The close sound starts 0.4 s after the click instead of at once.
            m_Audio.PlayDelayed(0.4f);
            if (m_DriverSeat.m_HoldingObject) {
                // Every Collider2D on the snapped object and its children is captured, so a later
                // open can switch each of them back on.
                m_CollRef = m_DriverSeat.m_SnapObject.GetComponentsInChildren<Collider2D>();
                foreach (Collider2D c in m_CollRef)
                    c.enabled = false;
            }
        }
        Invoke("ResetInteraction", 0.5f);
    }

    /// <summary>
    /// Interaction stays off if the car is no longer in the hospital when this runs.
    /// </summary>
    private void ResetInteraction() {
        if (m_Car.m_InHospital)
            m_CanInteract = true;
    }
}
