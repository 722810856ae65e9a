// The robot helper (J22), which lives in the gym on floor 3 (x 9..18), and its path on every floor:
// waypoints along the back of the floor strip, one of them in the elevator shaft, so that following
// the camera it rolls onto the elevator and rides it to another floor, where it follows that floor's
// path. Its Next/Prev buttons switch its function (icon, face and face colour, arms), its music
// button changes the tune, its vacuum head is pulled out and springs back, and its breath mask hangs
// on a tube. Sounds and art are blank placeholders.
using System;
using UnityEngine;

namespace Player
{
    public class RobotHelper : Room
    {
        /// <summary>The waypoints' x on every floor; the one at the elevator is in the shaft.</summary>
        public static readonly float[] WayPoints = { 3.5f, 6.5f, 9.5f, 12.5f, 15.5f, Hospital.ElevatorX, 24.5f, 27.5f, 30.5f, 33.5f, 36.5f };
        public const int Functions = 7;

        public override void Build(Hospital h)
        {
            GameObject go = Make.Node("Robot", h.Floor(3).transform, new Vector3(12.5f, 35.4f, 0f), typeof(Robot), typeof(AudioSource));
            Make.Sprite(go, 1.2f);
            Make.Box(go, new Vector2(1.2f, 1.8f));
            Robot robot = go.GetComponent<Robot>();
            robot.m_Bottom.m_Center = new Vector3(0f, -0.9f, 0f);
            robot.m_Bottom.m_Width = 1.2f;
            robot.m_FollowSpeed = 2f;
            AudioSource ride = go.GetComponent<AudioSource>();
            ride.clip = Make.Clip("RobotRide");
            ride.loop = true;
            ride.playOnAwake = false;
            robot.m_Sound = new AudioClip[Functions];
            robot.m_Colors = new Color[Functions];
            for (int i = 0; i < Functions; i++)
            {
                robot.m_Sound[i] = Make.Clip("RobotFace" + i);
                robot.m_Colors[i] = Color.HSVToRGB(i / (float)Functions, 0.6f, 1f);
            }
            robot.m_FloorPaths = new RobotPath[Hospital.Floors];
            for (int f = 0; f < Hospital.Floors; f++) robot.m_FloorPaths[f] = Path(h, f);

            Button("NextFunction", go.transform, new Vector3(0.35f, -0.2f, -0.2f));
            Button("PrevFunction", go.transform, new Vector3(-0.35f, -0.2f, -0.2f));

            Transform body = Make.Node("Robot_Body", go.transform, new Vector3(0f, 0f, -0.05f), typeof(Animator), typeof(RobotSounds)).transform;
            GameObject wheels = Make.Node("Wheels", body, new Vector3(0f, -0.8f, -0.01f));
            robot.m_WheelsMaterial = Make.Sprite(wheels, 1f).material;
            Transform head = Make.Node("Robot_Head", body, new Vector3(0f, 0.6f, -0.01f)).transform;
            Make.Sprite(Make.Node("Robot_FaceColor", head), 0.6f);
            Transform face = Make.Node("Robot_Face", head, new Vector3(0f, 0f, -0.01f)).transform;
            Transform icons = Make.Node("Icons", body, new Vector3(0f, 0.1f, -0.02f)).transform;
            for (int i = 1; i <= Functions; i++)
            {
                Make.Sprite(Make.Node("Robot_Smile" + i, face), 0.4f).enabled = i == 1;
                GameObject icon = Make.Node("Robot_Icon" + i, icons);
                Make.Sprite(icon, 0.3f);
                icon.SetActive(i == 1);
            }

            BuildVacuum(body);
            BuildMusic(body);

            // The breath mask on its tube (no gravity: it hangs there): pulled out to a character's mouth, it
            // returns when let go.
            Transform breath = Make.Node("Breath", Chain(body, new Vector3(-0.6f, 0f, -0.03f), "AirMask", "Arm1", "Robot_AirMask1", "Robot_AirMask2", "Robot_AirMask3", "Robot_AirMask4")).transform;
            GameObject mask = Make.Node("BreathMask", breath, new Vector3(0f, 0f, -0.1f), typeof(BreathMaskCar));
            Make.Sprite(mask, 0.3f);
            Make.Box(mask, new Vector2(0.3f, 0.3f));
            Make.Tween<TweenLocalPosition>(mask, 0.4f);
            BreathMaskCar m = mask.GetComponent<BreathMaskCar>();
            m.m_Robot = robot;
            m.m_Type = MountType.Mouth;
            m.m_CanOrder = false;
            m.m_DisabledGravity = true;
            m.m_LimitRadius = true;
            m.m_CenterObj = breath;
            m.m_Radius = 3.2f;
        }

        /// <summary>The vacuum arm: its head is pulled out on a hose and springs back when let go.</summary>
        static void BuildVacuum(Transform body)
        {
            Transform arm = Chain(body, new Vector3(0.6f, -0.2f, -0.03f), "VacumCleaner", "Arm1");
            Transform vacum = Make.Node("Robot_Vacum", arm).transform;
            Transform tip = Make.Node("Robot_Vacum2", vacum, new Vector3(0.3f, -0.3f, 0f)).transform;
            GameObject nozzle = Make.Node("Robot_Vacum", tip, Vector3.zero, typeof(GravityObject), typeof(RobotVacumSnap));
            Make.Sprite(nozzle, 0.3f);
            Make.Box(nozzle, new Vector2(0.3f, 0.3f));
            GravityObject g = nozzle.GetComponent<GravityObject>();
            g.m_CanOrder = false;
            g.m_UseGravity = false;
            nozzle.GetComponent<RobotVacumSnap>().m_CanOrder = false;
            GameObject hose = Make.Node("Robot_Vacum1", vacum, new Vector3(0.15f, -0.15f, 0f), typeof(RobotVacum));
            Make.Sprite(hose, 0.15f);
            RobotVacum r = hose.GetComponent<RobotVacum>();
            r.m_Arm = arm;
            r.m_Vacum = nozzle.transform;
            r.m_Radius = 0.2f;
        }

        /// <summary>The music button plays the next tune and shows its note; the bars show the level.</summary>
        static void BuildMusic(Transform body)
        {
            GameObject music = Make.Node("Music", body, new Vector3(0f, -0.35f, -0.2f), typeof(RobotMusicChange), typeof(AudioSource));
            Make.Sprite(music, 0.3f);
            Make.Box(music, new Vector2(0.3f, 0.25f));
            RobotMusicChange change = music.GetComponent<RobotMusicChange>();
            change.m_CanOrder = false;
            change.m_Sounds = new AudioClip[3];
            change.m_Sprites = new SpriteRenderer[3];
            for (int i = 0; i < 3; i++)
            {
                change.m_Sounds[i] = Make.Clip("Tune" + i, 2f);
                change.m_Sprites[i] = Make.Sprite(Make.Node("Note" + i, music.transform, new Vector3(0f, 0.3f, -0.01f)), 0.2f);
                change.m_Sprites[i].enabled = i == 0;
            }
            music.GetComponent<AudioSource>().playOnAwake = false;
            GameObject bar = Make.Node("MusicBar", body, new Vector3(0f, 0.15f, -0.02f), typeof(RobotMusicBar));
            bar.GetComponent<RobotMusicBar>().m_Value = 0.5f;
            for (int i = 0; i < 5; i++)
                Make.Sprite(Make.Node("Music" + i, bar.transform, new Vector3(-0.3f + i * 0.15f, 0f, 0f)), 0.1f);
        }

        static void Button(string name, Transform robot, Vector3 position)
        {
            GameObject b = Make.Node(name, robot, position, typeof(InteractableObject));
            Make.Sprite(b, 0.25f);
            Make.Box(b, new Vector2(0.25f, 0.25f));
            b.GetComponent<InteractableObject>().m_CanOrder = false;
        }

        /// <summary>Nested nodes by name, the first at a local position; returns the last.</summary>
        static Transform Chain(Transform parent, Vector3 position, params string[] names)
        {
            Transform t = parent;
            for (int i = 0; i < names.Length; i++) t = Make.Node(names[i], t, i == 0 ? position : Vector3.zero).transform;
            return t;
        }

        /// <summary>A floor's path: the waypoints in order along the back of its strip.</summary>
        static RobotPath Path(Hospital h, int floor)
        {
            RobotPath path = Make.Node("RobotPath", h.Floor(floor).transform, typeof(RobotPath)).GetComponent<RobotPath>();
            float y = Hospital.FloorRect(floor).y + 3f;
            path.m_WayPoints = new Transform[WayPoints.Length];
            for (int i = 0; i < WayPoints.Length; i++)
                path.m_WayPoints[i] = Make.Node("WayPoint" + i, path.transform, new Vector3(WayPoints[i], y, 0f)).transform;
            return path;
        }
    }
}
