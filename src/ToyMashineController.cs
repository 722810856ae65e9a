using UnityEngine;

/// <summary>
/// A joystick that drives a toy car sideways while held. Pressing lowers the stick, plays a press
/// sound and starts the engine audio. Every held frame the car moves along x, as long as a raycast
/// ahead still finds m_Mask ground. When nothing is found it stops and plays one hit effect.
/// Releasing raises the stick and stops the engine.
/// </summary>
public class ToyMashineController : InteractableObject
{
    public Transform m_Car;
    public Transform m_WheelL;
    public Transform m_WheelR;
    GravityObject m_CarGravity;

    /// <summary>
    /// Sign of travel along x: 1 is right and -1 is left.
    /// </summary>
    public float m_Dirrection = 1;
    public float m_Speed = 3;
    Vector3 m_InitPosition;
    /// <summary>
    /// Local y of the stick while pressed; x and z keep their starting values.
    /// </summary>
    float m_PressedPosition = 0.18f;

	/// <summary>
	/// Set while the car is blocked, so the hit effect plays once per stop and not every frame.
	/// </summary>
	bool m_Hit;
    public ParticleSystem m_ParticleFront;
    public LayerMask m_Mask;

    protected override void Start()
    {
        // Start is the first thing to use these references, so it runs before base.Start.
        m_ParticleFront.Stop();
        m_InitPosition = transform.localPosition;
        m_CarGravity = m_Car.GetComponent<GravityObject>();
        base.Start();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        transform.localPosition = new Vector3( m_InitPosition.x, m_PressedPosition, m_InitPosition.z);
        base.ActionDown(mousePosition);
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.JoystickDown);
        m_Car.GetComponent<AudioSource>().Play();
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        transform.localPosition = m_InitPosition; ;
        base.ActionUp(mousePosition);
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.JoystickUp);
        m_Car.GetComponent<AudioSource>().Stop();

    }

    public override void ActionStay(Vector3 mousePosition)
    {
        MoveCar();
        base.ActionStay(mousePosition);
    }

    /// <summary>
    /// Plays the front particles and hit sound only on the first blocked frame.
    /// </summary>
    void CarHit(){
		if(m_Hit)
			return;
		m_ParticleFront.Play();
        App._Instance.m_Sounds.CreateAudioShot(CustomSoundType.CarHit);
    }

    void MoveCar(){

        // An inactive car is neither moved nor hit-tested.
        if(!m_Car.gameObject.activeInHierarchy)
            return;

        Vector2 carPos = m_Car.transform.position;
        // The probe starts 0.2 below the car's pivot and 0.3 ahead in the travel direction, then
        // reaches 0.7 further.
        carPos.y -= 0.2f;

        // The car keeps moving only while the ray hits something in m_Mask.
        if(Physics2D.Raycast(carPos + Vector2.right * (m_Dirrection * 0.3f), Vector2.right * m_Dirrection, 0.7f, m_Mask).collider == null)
        {
            CarHit();
            m_Hit = true;
            return;
        }

		m_Hit = false;

        // Example: direction 1 at speed 3 and 60 frames per second moves about 0.05 units per
        // frame.
        Vector3 direction = new Vector3(m_Dirrection * m_Speed * Time.deltaTime, 0, 0);
        m_Car.transform.position += direction;

        // Re-layers the car's position for the current floor after moving it.
        m_Car.transform.position = m_CarGravity.GetOrderedPosition(m_Car.transform.position, ZLayer.Idle, m_Floor);

        // Wheels turn 360 degrees per second against the direction of travel, whatever m_Speed is.
        Vector3 wheelRotation = new Vector3(0, 0, m_Dirrection * Time.deltaTime * -360);
        m_WheelL.localEulerAngles += wheelRotation;
        m_WheelR.localEulerAngles += wheelRotation;
    }
}
