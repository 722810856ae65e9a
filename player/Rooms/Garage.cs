// Floor 0, x 22..39: the garage (J23). The ambulance waits outside (beyond the floor's right end)
// until the garage sign is first seen; then it drives in and parks, a patient from the selection panel
// lying on its inner stretcher behind the shut sliding door. It has a front door over the
// driver's seat (a driver starts the engine: sound, shake, exhaust), a sliding door over the inner
// stretcher, a breath mask and a defibrillator. A wheelchair, a skateboard, a toy car on its rug with
// two joysticks, and a paramedic. Sounds and art are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public class Garage : Room
    {
        /// <summary>The toy car's rug: the car drives only while the rug is ahead of it.</summary>
        public const int TrackLayer = 12;
        /// <summary>The ambulance's places: its z puts it in front of the floor's ground and behind what
        /// stands in the garage.</summary>
        public static readonly Vector3 Parked = new Vector3(33f, 3f, -1f), Outside = new Vector3(46f, 3f, -1f);

        Transform m_Room;

        public override void Build(Hospital h)
        {
            m_Room = Make.Node("Garage", h.Floor(0).transform).transform;
            Characters.Make(h, "Paramedic", m_Room, new Vector3(24.8f, 0.6f + Characters.Height / 2f * Characters.GameScale, 0f));
            Ambulance car = BuildAmbulance(h);
            GameObject sign = Make.Node("GarageSign", m_Room, new Vector3(33f, 8.2f, 5f), typeof(GarageTrigger));
            Make.Sprite(sign, 2f);
            sign.GetComponent<GarageTrigger>().m_Car = car;
            BuildRides();
            BuildToyCar();
        }

        Ambulance BuildAmbulance(Hospital h)
        {
            GameObject go = Make.Node("Ambulance", m_Room, Outside, typeof(Ambulance));
            TweenLocalPosition drive = Make.Tween<TweenLocalPosition>(go, 2f);
            drive.from = Outside;
            drive.to = Parked;
            drive.method = UITweener.Method.EaseOut;
            Ambulance car = go.GetComponent<Ambulance>();

            // The body shakes once when the engine starts (a dip and back).
            GameObject body = Make.Node("Body", go.transform);
            Make.Sprite(body, 6f);
            TweenLocalPosition shake = Make.Tween<TweenLocalPosition>(body, 0.6f);
            shake.to = new Vector3(0f, -0.05f, 0f);
            shake.animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));

            // The driver's seat, taking a character only while its door is open; the engine.
            Driver seat = Holder<Driver>("Driver", go.transform, new Vector3(2f, -1.5f, -0.2f), new Vector2(0.8f, 2.5f), "Drive");
            Source(seat.gameObject.AddComponent<AudioSource>(), "EngineStart", false, 1.5f);
            seat.m_Wroom = shake;
            seat.m_Audio = Source(Make.Node("Engine", go.transform, typeof(AudioSource)).GetComponent<AudioSource>(), "EngineLoop", true);
            seat.m_Particles = Particles("Exhaust", go.transform, new Vector3(-3.1f, -1.4f, -0.2f));

            GameObject front = Door("FrontDoor", go.transform, new Vector3(2f, -0.2f, -0.25f), new Vector2(1.2f, 2.5f), typeof(CarFrontDoor));
            CarFrontDoor frontDoor = front.GetComponent<CarFrontDoor>();
            frontDoor.m_Car = car;
            frontDoor.m_Collider = front.GetComponent<BoxCollider2D>();
            frontDoor.m_Collider.offset = new Vector2(0f, -0.05f);
            frontDoor.m_DriverSeat = seat;
            frontDoor.m_SoundOpen = Make.Clip("FrontDoorOpen");
            frontDoor.m_SoundClose = Make.Clip("FrontDoorClose");
            seat.m_Door = frontDoor;

            // The back: the inner stretcher behind the sliding door, the breath mask on its hook and the
            // defibrillator, which tether to the car and hang there when let go.
            CarBedAnimationSnapper stretcher = Holder<CarBedAnimationSnapper>("Stretcher", go.transform, new Vector3(-1.8f, -1.3f, -0.2f), new Vector2(1.4f, 2.4f), "Lie");
            GameObject sliding = Door("SlidingDoor", go.transform, new Vector3(-0.5f, -0.2f, -0.25f), new Vector2(1.6f, 2.5f), typeof(CarSlidingDoor));
            CarSlidingDoor slidingDoor = sliding.GetComponent<CarSlidingDoor>();
            slidingDoor.m_Car = car;
            slidingDoor.m_StretchersInner = stretcher;
            stretcher.m_Door = slidingDoor;
            car.m_Stretchers = stretcher;
            slidingDoor.m_SoundOpen = Make.Clip("SlidingDoorOpen");
            slidingDoor.m_SoundClose = Make.Clip("SlidingDoorClose");

            Transform hook = Make.Node("MaskHook", go.transform, new Vector3(-2.7f, 0.8f, -0.4f)).transform;
            GameObject mask = Make.Node("BreathMask", hook, new Vector3(0f, 0f, -0.1f), typeof(BreathMaskCar));
            Make.Sprite(mask, 0.3f);
            Make.Box(mask, new Vector2(0.3f, 0.3f));
            Make.Tween<TweenLocalPosition>(mask, 0.4f);
            BreathMaskCar m = mask.GetComponent<BreathMaskCar>();
            m.m_Type = MountType.Mouth;
            m.m_CanOrder = false;
            m.m_DisabledGravity = true;
            m.m_LimitRadius = true;
            m.m_CenterObj = hook;
            m.m_Radius = 2.5f;
            slidingDoor.m_BreathMask = m;

            GameObject paddles = Make.Node("Defibrillator", go.transform, new Vector3(-2.7f, 0.1f, -0.4f), typeof(ElectrickShock), typeof(AudioSource));
            Make.Sprite(paddles, 0.5f);
            Make.Box(paddles, new Vector2(0.5f, 0.5f));
            Make.Tween<TweenLocalPosition>(paddles, 0.4f);
            Make.Sprite(Make.Node("HeartBeat1", paddles.transform, new Vector3(-0.4f, 0f, 0f)), 0.4f);
            Source(paddles.GetComponent<AudioSource>(), "Shock", true);
            ElectrickShock shock = paddles.GetComponent<ElectrickShock>();
            shock.m_Tweens = new UITweener[0];
            shock.m_DisabledGravity = true;
            shock.m_CanOrder = false;
            slidingDoor.m_Elektroshock = shock;
            return car;
        }

        void BuildRides()
        {
            // The wheelchair and the skateboard carry a character who sits or stands on them; thrown,
            // they roll on (the chair's wheels turn, the board raises dust).
            GameObject chair = Ride("Wheelchair", new Vector3(22.8f, 1.2f, 0f), new Vector2(1.2f, 0.6f), "Sit", typeof(WheelChair));
            WheelChair wheels = chair.GetComponent<WheelChair>();
            wheels.m_mainScript = chair.GetComponent<InertableObject>();
            wheels.m_lW = Wheel("WheelL", chair.transform, new Vector3(-0.4f, -0.4f, -0.01f), 0.5f);
            wheels.m_rW = Wheel("WheelR", chair.transform, new Vector3(0.4f, -0.4f, -0.01f), 0.5f);
            wheels.m_rotationSpeed = 10f;

            GameObject board = Ride("Skateboard", new Vector3(26.8f, 0.9f, 0f), new Vector2(1.2f, 0.3f), "Skate", typeof(SkateRide));
            Particles("Particle2", board.transform, new Vector3(-0.5f, -0.2f, -0.1f));
        }

        void BuildToyCar()
        {
            // The rug the toy car drives on, and the car with its wheels and crash puff.
            GameObject rug = Make.Node("Rug", m_Room, new Vector3(26.2f, 0.3f, 5f));
            rug.layer = TrackLayer;
            Make.Sprite(rug, 7.4f);
            Make.Box(rug, new Vector2(7.4f, 0.4f), true);
            GameObject car = Make.Node("ToyCar", m_Room, new Vector3(27.5f, 0.6f, 0f), typeof(GravityObject), typeof(AudioSource));
            Make.Sprite(car, 0.8f);
            Make.Box(car, new Vector2(0.8f, 0.4f));
            car.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.2f, 0f);
            car.GetComponent<ObjectBottom>().m_Width = 0.8f;
            Source(car.GetComponent<AudioSource>(), "ToyEngine", true);
            Transform wheelL = Wheel("WheelL", car.transform, new Vector3(-0.25f, -0.2f, -0.01f), 0.2f);
            Transform wheelR = Wheel("WheelR", car.transform, new Vector3(0.25f, -0.2f, -0.01f), 0.2f);
            ParticleSystem crash = Particles("Crash", car.transform, new Vector3(0.4f, 0f, -0.1f));

            // The joysticks on the wall drive it left and right while held.
            GameObject box = Make.Node("ToyControls", m_Room, new Vector3(28.5f, 4.2f, 3f));
            Make.Sprite(box, 1.2f);
            foreach (int dir in new[] { -1, 1 })
            {
                GameObject stick = Make.Node(dir < 0 ? "JoystickLeft" : "JoystickRight", box.transform, new Vector3(dir * 0.3f, 0.3f, -0.1f), typeof(ToyMashineController));
                Make.Sprite(stick, 0.3f);
                Make.Box(stick, new Vector2(0.3f, 0.4f));
                ToyMashineController c = stick.GetComponent<ToyMashineController>();
                c.m_CanOrder = false;
                c.m_Car = car.transform;
                c.m_WheelL = wheelL;
                c.m_WheelR = wheelR;
                c.m_Dirrection = dir;
                c.m_ParticleFront = crash;
                c.m_Mask = 1 << TrackLayer;
            }
        }

        /// <summary>A ride: thrown it rolls on (InertableObject), and it seats a character (its own
        /// collider is the trigger, below the rider's feet at its pivot).</summary>
        GameObject Ride(string name, Vector3 position, Vector2 size, string pose, Type script)
        {
            GameObject go = Make.Node(name, m_Room, position, typeof(InertableObject), typeof(AnimationSnapper), script, typeof(AudioSource));
            Make.Sprite(go, size.x);
            Make.Box(go, size, true).offset = new Vector2(0f, -size.y / 2f);
            go.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -size.y, 0f);
            go.GetComponent<ObjectBottom>().m_Width = size.x;
            go.GetComponent<InertableObject>().m_CanSlide = true;
            Source(go.GetComponent<AudioSource>(), name + "Roll", true);
            AnimationSnapper seat = go.GetComponent<AnimationSnapper>();
            seat.m_SnapTags = new List<string> { "Character" };
            seat.m_minDistance = 2.5f;
            seat.m_StateName = pose;
            return go;
        }

        /// <summary>A seat for a character in the ambulance: a trigger above its foot line, behind its
        /// door, which is behind the character it holds (which takes the seat's z - 0.1).</summary>
        static T Holder<T>(string name, Transform car, Vector3 position, Vector2 size, string pose) where T : AnimationSnapper
        {
            GameObject go = Make.Node(name, car, position, typeof(T));
            Make.Box(go, size, true).offset = new Vector2(0f, size.y / 2f);
            T seat = go.GetComponent<T>();
            seat.m_CanOrder = false;
            seat.m_SnapTags = new List<string> { "Character" };
            seat.m_minDistance = 2.5f;
            seat.m_StateName = pose;
            return seat;
        }

        /// <summary>A door: animated (Change, Opened, Closed, Fail), with its sounds, in front of the car
        /// and behind whoever sits inside.</summary>
        static GameObject Door(string name, Transform car, Vector3 position, Vector2 size, Type script)
        {
            GameObject go = Make.Node(name, car, position, typeof(Animator), typeof(AudioSource), script);
            Make.Sprite(go, size.y);
            Make.Box(go, size);
            go.GetComponent<InteractableObject>().m_CanOrder = false;
            go.GetComponent<AudioSource>().playOnAwake = false;
            return go;
        }

        static Transform Wheel(string name, Transform parent, Vector3 position, float size)
        {
            GameObject go = Make.Node(name, parent, position);
            Make.Sprite(go, size);
            return go.transform;
        }

        static ParticleSystem Particles(string name, Transform parent, Vector3 position)
        {
            ParticleSystem p = Make.Node(name, parent, position, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            ParticleSystem.EmissionModule e = p.emission;
            e.enabled = false;
            return p;
        }

        static AudioSource Source(AudioSource s, string clip, bool loop, float seconds = 0.5f)
        {
            s.clip = Make.Clip(clip, seconds);
            s.loop = loop;
            s.playOnAwake = false;
            return s;
        }
    }
}
