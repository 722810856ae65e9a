using Player;
using UnityEngine;
using Xunit;

/// <summary>J23: the ambulance and the rides in the garage on floor 0.</summary>
public class VehicleTests
{
    static GameObject Find(string path) { return Make.Find("BG/Game/Floors/Floor0/Garage/" + path); }

    /// <summary>Drags a character by its middle so that its feet come to a point, and lets go.</summary>
    static void Put(Character c, Vector3 feet)
    {
        World.Drag(c.transform.position, feet - c.m_Bottom.m_Center + new Vector3(0f, 0.1f, 0f));
        World.Release();
        World.Run(0.6f);
    }

    static bool Enabled(Character c) { return c.GetComponent<Collider2D>().enabled; }

    [Fact]
    public void TheAmbulanceDrivesInWhenTheGarageIsSeenAndADriverThroughTheOpenDoorStartsIt()
    {
        World.EnterFloor(0, "Right");
        Ambulance car = Find("Ambulance").GetComponent<Ambulance>();
        Assert.False(car.m_InHospital);
        Assert.True(car.transform.position.x > 40f);
        World.Run(2.5f);
        Assert.True(car.m_InHospital);
        Assert.Equal(Garage.Parked, car.transform.localPosition);

        GameObject door = Find("Ambulance/FrontDoor");
        CarFrontDoor front = door.GetComponent<CarFrontDoor>();
        Driver seat = Find("Ambulance/Driver").GetComponent<Driver>();
        Character c = Find("Paramedic").GetComponent<Character>();
        World.Tap(door);
        Assert.True(front.m_Open);
        Assert.True(door.GetComponent<Animator>().IsTriggerSet("Change"));
        Assert.Equal(new Vector2(0.92f, -0.05f), front.m_Collider.offset);
        Assert.True(door.GetComponent<AudioSource>().isPlaying);

        // A driver on the seat starts the engine: the start sound, the shake, the exhaust, and the loop.
        Put(c, seat.transform.position);
        Assert.Same(c.gameObject, seat.m_SnapObject.gameObject);
        Assert.True(c.GetComponent<Animator>().GetBool("Drive"));
        Assert.True(seat.m_TurnedOn);
        Assert.True(seat.GetComponent<AudioSource>().isPlaying);
        Assert.True(seat.m_Particles.emission.enabled);
        World.Run(0.7f);
        Assert.True(seat.m_Audio.isPlaying);

        // Shut (a tap on its open edge, past the driver), the door keeps the driver in (its colliders
        // off); open again, the driver can come out.
        World.Run(0.5f);
        World.Touch(new Vector3(36.1f, front.m_Collider.bounds.center.y, 0f));
        World.Release();
        Assert.False(front.m_Open);
        Assert.False(Enabled(c));
        World.Run(0.6f);
        World.Tap(door);
        Assert.True(front.m_Open);
        Assert.True(Enabled(c));
        World.Drag(c.transform.position, c.transform.position + new Vector3(-4f, -1f, 0f));
        World.Release();
        Assert.False(seat.m_TurnedOn);
        Assert.False(seat.m_Audio.isPlaying);
        Assert.False(seat.m_Particles.emission.enabled);
    }

    [Fact]
    public void TheAmbulanceComesOnceTheGarageIsInViewAndItsDoorsWaitTillItIsParked()
    {
        World.EnterFloor(0);
        Ambulance car = Find("Ambulance").GetComponent<Ambulance>();
        World.Run(2f);
        Assert.Equal(Garage.Outside, car.transform.localPosition);

        // Panned to the garage (swipes along the wall's top edge): a second later the ambulance drives in;
        // its door does not open on the way.
        for (int pan = 0; pan < 2; pan++)
        {
            for (int i = 0; i <= 12; i++)
            {
                Input.SetTouch(0, new Vector2(1700f - 1300f * i / 12, 1060f));
                World.Run(1f / 60f);
            }
            World.Run(0.3f);
            World.Release();
        }
        for (int i = 0; i < 300 && car.transform.position.x > 37f; i++) World.Run(1f / 60f);
        Assert.False(car.m_InHospital);
        GameObject door = Find("Ambulance/FrontDoor");
        World.Tap(door);
        Assert.False(door.GetComponent<CarFrontDoor>().m_Open);
        World.Run(1.5f);
        Assert.True(car.m_InHospital);
        Assert.False(Find("GarageSign").GetComponent<GarageTrigger>().m_First);
        World.Tap(door);
        Assert.True(door.GetComponent<CarFrontDoor>().m_Open);
    }

    [Fact]
    public void TheSlidingDoorShutsThePatientInAndDoesNotMoveWhileTheMaskOrPaddlesAreHeld()
    {
        World.EnterFloor(0, "Right");
        World.Run(2.5f);
        GameObject door = Find("Ambulance/SlidingDoor");
        CarSlidingDoor sliding = door.GetComponent<CarSlidingDoor>();
        Character c = Find("Paramedic").GetComponent<Character>();
        Vector3 edge = door.transform.position + new Vector3(0.6f, 0f, 0f);

        // The ambulance brings a sick patient from the panel, lying shut in on the inner stretcher; the
        // door's opening lets it out.
        Character patient = sliding.m_StretchersInner.m_SnapObject.GetComponent<Character>();
        Assert.False(patient.m_InGUI);
        Assert.True(patient.m_SickMode.m_IsSick);
        Assert.True(patient.GetComponent<Animator>().GetBool("Lie"));
        Assert.False(Enabled(patient));
        Assert.False(sliding.m_isOpen);
        World.Tap(door);
        Assert.True(sliding.m_isOpen);
        Assert.True(Enabled(patient));
        World.Drag(patient.transform.position, patient.transform.position + new Vector3(-6f, -1f, 0f));
        World.Release();
        Assert.False(sliding.m_StretchersInner.m_HoldingObject);

        // A patient on the inner stretcher lies down; shut in, it cannot be taken; let out, it can.
        Put(c, Find("Ambulance/Stretcher").transform.position);
        Assert.Same(c.gameObject, sliding.m_StretchersInner.m_SnapObject.gameObject);
        Assert.True(c.GetComponent<Animator>().GetBool("Lie"));
        Assert.True(Enabled(c));
        World.Touch(edge);
        World.Release();
        Assert.False(sliding.m_isOpen);
        Assert.False(Enabled(c));
        World.Run(0.6f);
        World.Touch(edge);
        World.Release();
        Assert.True(sliding.m_isOpen);
        Assert.True(Enabled(c));
        World.Run(0.6f);

        // Laid on the stretcher through the shut door, it is shut in too, and the next opening lets it out.
        World.Drag(c.transform.position, c.transform.position + new Vector3(-4f, -1f, 0f));
        World.Release();
        World.Run(1f);
        World.Touch(edge);
        World.Release();
        Assert.False(sliding.m_isOpen);
        Put(c, Find("Ambulance/Stretcher").transform.position);
        Assert.Same(c.gameObject, sliding.m_StretchersInner.m_SnapObject.gameObject);
        Assert.False(Enabled(c));
        World.Touch(edge);
        World.Release();
        Assert.True(sliding.m_isOpen);
        Assert.True(Enabled(c));
        World.Run(0.6f);

        // With the paddles held (finger 0), a tap on the door (finger 1) only shakes it.
        World.Touch(Find("Ambulance/Defibrillator").transform.position);
        Input.SetTouch(1, Camera.main.WorldToScreenPoint(edge));
        World.Run(1f / 60f);
        Input.ReleaseTouch(1);
        World.Run(1f / 60f);
        Assert.True(door.GetComponent<Animator>().IsTriggerSet("Fail"));
        Assert.True(sliding.m_isOpen);
        World.Release();
    }

    [Fact]
    public void TheSkateboardCarriesItsRiderWhenThrownAndTheWheelchairsWheelsTurnAsItRolls()
    {
        World.EnterFloor(0, "Right");
        Character c = Find("Paramedic").GetComponent<Character>();
        GameObject board = Find("Skateboard");
        Put(c, board.transform.position + new Vector3(0f, -0.25f, 0f));
        Assert.Same(c.gameObject, board.GetComponent<AnimationSnapper>().m_SnapObject.gameObject);
        Assert.Same(board.transform, c.transform.parent);

        // Thrown to the right (a fast swipe on the board, below the rider's feet), it rolls on with the
        // rider riding and dust rising, then stops.
        Vector3 from = board.transform.position + new Vector3(0f, -0.15f, 0f);
        World.Drag(from, from + new Vector3(2f, 0f, 0f), 4);
        World.Release();
        float start = board.transform.position.x;
        World.Run(0.2f);
        Assert.True(c.GetComponent<Animator>().GetBool("SkateRide"));
        Assert.True(board.transform.Find("Particle2").GetComponent<ParticleSystem>().emission.enabled);
        Assert.True(board.transform.position.x > start + 0.3f);
        Assert.Same(board.transform, c.transform.parent);
        Assert.Equal(board.transform.position.x, c.transform.position.x, 3);
        World.Run(2f);
        Assert.False(c.GetComponent<Animator>().GetBool("SkateRide"));
        Assert.False(board.transform.Find("Particle2").GetComponent<ParticleSystem>().emission.enabled);

        // A short flick (three small moves) throws it too, with the rider riding.
        from = board.transform.position + new Vector3(0f, -0.15f, 0f);
        World.Drag(from, from + new Vector3(0.2f, 0f, 0f), 3);
        World.Release();
        start = board.transform.position.x;
        World.Run(0.2f);
        Assert.True(c.GetComponent<Animator>().GetBool("SkateRide"));
        Assert.True(board.transform.position.x > start + 0.1f);
        World.Run(2f);

        GameObject chair = Find("Wheelchair");
        Transform wheel = chair.transform.Find("WheelL");
        World.Drag(chair.transform.position + new Vector3(0f, -0.3f, 0f), chair.transform.position + new Vector3(2f, -0.3f, 0f), 4);
        World.Release();
        World.Run(0.2f);
        float turned = wheel.localEulerAngles.z;
        Assert.NotEqual(0f, turned);
        World.Run(2f);
        float still = wheel.localEulerAngles.z;
        World.Run(0.5f);
        Assert.Equal(still, wheel.localEulerAngles.z);
    }

    [Fact]
    public void TheJoysticksDriveTheToyCarAlongItsRugUntilItBumpsIntoTheEnd()
    {
        World.EnterFloor(0, "Right");
        Transform car = Find("ToyCar").transform;
        Transform stick = Find("ToyControls/JoystickRight").transform;
        float x = car.position.x;
        World.Touch(stick.position);
        World.Run(0.2f);
        Assert.Equal(0.18f, stick.localPosition.y, 3);
        Assert.Equal(x + 0.6f, car.position.x, 1);
        Assert.True(car.GetComponent<AudioSource>().isPlaying);
        Assert.NotEqual(0f, car.Find("WheelL").localEulerAngles.z);
        Assert.False(car.Find("Crash").GetComponent<ParticleSystem>().isPlaying);

        // At the rug's end (x 29.9; its probe starts 0.3 ahead of it) it stops with a bump.
        World.Run(1f);
        Assert.InRange(car.position.x, 29.55f, 29.65f);
        Assert.True(car.Find("Crash").GetComponent<ParticleSystem>().isPlaying);
        World.Release();
        Assert.Equal(0.3f, stick.localPosition.y, 3);
        Assert.False(car.GetComponent<AudioSource>().isPlaying);

        World.Touch(Find("ToyControls/JoystickLeft").transform.position);
        World.Run(0.5f);
        World.Release();
        Assert.InRange(car.position.x, 28.05f, 28.15f);
    }
}
