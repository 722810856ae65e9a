// Floor 1, x 22..39: the ward, where characters are seated and posed (J10). A patient (its head
// hurt) waits at the left, a visitor sits on the first chair. On the floor: a chair, a
// hairdresser's chair, a chair at a laptop, a toilet, a run track with its speed button and heart
// clip, a dentist chair with its height pedal and rotation lever, and a WC whose door, floor and
// paper bin open with it. On the gallery above: a bed, a surgery bed with its height button, an MRI
// bed with its switch and slide button, a yoga ball and carpet, and scales beside a luggage pad.
// Each seat is a trigger above the spot where a character's feet go; controls sit in front of what
// they drive (z 0.5), seats behind seated characters (z 1). The seat and control helpers serve the
// storeroom too.
using UnityEngine;

namespace Player
{
    public class Ward : Room
    {
        /// <summary>The floor's ground top and the gallery's seat height.</summary>
        public const float Ground = 13.5f, Gallery = 17.1f;

        Transform m_Room;

        public override void Build(Hospital h)
        {
            m_Room = Make.Node("Ward", h.Floor(1).transform).transform;
            const float half = Characters.Height / 2f * Characters.GameScale;
            Characters.Make(h, "Patient", m_Room, new Vector3(24f, Ground + half, 0f), sick: true, condition: ConditionType.BrokenHead);
            AnimationSnapper chair = Seat<AnimationSnapper>(m_Room, "Chair", new Vector3(26.1f, 14.1f, 1f), "Sit");
            chair.m_Emotion = ExpressionType.Smile;
            chair.m_SnapObject = Characters.Make(h, "Visitor", m_Room, chair.transform.position + new Vector3(0f, half, 0f)).GetComponent<Snapper>();
            Seat<ChairDryer>(m_Room, "DryerChair", new Vector3(27.7f, 14.1f, 1f), "Sit");
            ChairSnapperLaptop laptopChair = Seat<ChairSnapperLaptop>(m_Room, "LaptopChair", new Vector3(29.3f, 14.1f, 1f), "Sit");
            Laptop laptop = Control<Laptop>(m_Room, "Laptop", new Vector3(29.8f, 15.8f, 0.5f), new Vector2(0.6f, 0.4f));
            laptop.m_RotateTween = Turn(laptop.gameObject, new Vector3(0f, 0f, -100f));
            laptop.m_SoundOpen = Make.Clip("LaptopOpen");
            laptop.m_SoundClose = Make.Clip("LaptopClose");
            laptop.m_Particle = Particles("Typing", laptop.transform);
            laptopChair.m_Laptop = laptop;
            Seat<ToiletAnimSnapper>(m_Room, "Toilet", new Vector3(30.9f, 14f, 1f), "Toilet");
            RunTrack();
            DentistChair();
            WC();

            CustomParentAnimationSnapper bed = Seat<CustomParentAnimationSnapper>(m_Room, "Bed", new Vector3(23.5f, Gallery, 1f), "Lay", 2.4f);
            bed.m_SnapParent = Make.Node("Mattress", bed.transform, new Vector3(0f, 0.2f, 0f)).transform;
            SurgeryBed();
            Resonance();
            Yoga();
            Scales();
        }

        /// <summary>A character seat: a trigger from 0.5 to 1.6 above the spot (pos) where the feet go, so
        /// that a character seated on the floor does not reach the gallery's seats; it takes characters
        /// whose middle is released within 2.5 units of the spot.</summary>
        internal static T Seat<T>(Transform parent, string name, Vector3 pos, string state, float width = 0.8f) where T : AnimationSnapper
        {
            GameObject go = Make.Node(name, parent, pos, typeof(T));
            Make.Sprite(go, width);
            Make.Box(go, new Vector2(width, 1.1f), true).offset = new Vector2(0f, 1.05f);
            T seat = go.GetComponent<T>();
            seat.m_SnapTags.Add("Character");
            seat.m_StateName = state;
            seat.m_minDistance = 2.5f;
            seat.m_CanOrder = false;
            return seat;
        }

        /// <summary>A pressable part with its own sound, kept out of depth ordering.</summary>
        internal static T Control<T>(Transform parent, string name, Vector3 pos, Vector2 size) where T : InteractableObject
        {
            GameObject go = Make.Node(name, parent, pos, typeof(T), typeof(AudioSource));
            Make.Sprite(go, Mathf.Max(size.x, size.y));
            Make.Box(go, size);
            Source(go, name);
            T control = go.GetComponent<T>();
            control.m_CanOrder = false;
            return control;
        }

        internal static AudioSource Source(GameObject go, string clip)
        {
            AudioSource s = go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>();
            s.playOnAwake = false;
            s.clip = Make.Clip(clip, 1f);
            return s;
        }

        static TweenRotation Turn(GameObject go, Vector3 to)
        {
            TweenRotation t = Make.Tween<TweenRotation>(go, 0.3f);
            t.to = to;
            return t;
        }

        internal static ParticleSystem Particles(string name, Transform parent)
        {
            ParticleSystem p = Make.Node(name, parent, new Vector3(0f, 0f, -0.1f), typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            ParticleSystem.EmissionModule e = p.emission;
            e.enabled = false;
            return p;
        }

        /// <summary>An animator whose animation is set by its controls (Play at a time), not played on.</summary>
        static Animator Scrubbed(GameObject go)
        {
            Animator a = go.AddComponent<Animator>();
            a.speed = 0f;
            return a;
        }

        static AudioClip[] Clips(string name, int count)
        {
            AudioClip[] clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = Make.Clip(name + i, 1f);
            return clips;
        }

        /// <summary>The run track: its front is the speed button (0 to 4, round), its belt scrolls with
        /// the speed, and the heart clip hanging on it beats with the runner.</summary>
        void RunTrack()
        {
            RunTrackSnapper track = Seat<RunTrackSnapper>(m_Room, "RunTrack", new Vector3(32.6f, 13.8f, 1f), "Run", 1.6f);
            track.m_Emotion = ExpressionType.Open;
            RunTrackButton button = Control<RunTrackButton>(track.transform, "RunTrackFront", new Vector3(0.9f, 1.8f, -0.5f), new Vector2(0.4f, 0.4f));
            button.gameObject.AddComponent<AudioController>();
            button.m_AClips = Clips("Run", 8);
            button.m_WindParticle = Particles("Wind", button.transform);
            GameObject belt = Make.Node("Belt", track.transform, new Vector3(0f, 0.1f, -0.1f), typeof(MoveUV));
            Make.Sprite(belt, 1.6f).sharedMaterial = new Material(Shader.Find("Sprites/Default")) { name = "Belt" };
            button.m_TextureOffset = belt.GetComponent<MoveUV>();

            GameObject clip = Make.Node("HeartClip", m_Room, new Vector3(33.5f, 16.4f, 0.5f), typeof(HeartBeatClip), typeof(TweenLocalPosition));
            clip.GetComponent<TweenLocalPosition>().enabled = false;
            Make.Sprite(clip, 0.3f);
            Make.Box(clip, new Vector2(0.3f, 0.3f));
            HeartBeatClip heart = clip.GetComponent<HeartBeatClip>();
            heart.m_CanOrder = false;
            heart.m_DisabledGravity = true;
            heart.m_Type = MountType.Body;
            heart.m_RunTrack = track;
            heart.m_RunTrackSpeed = button;
            heart.m_HeartAudio = Source(Make.Node("Beat", clip.transform, typeof(AudioSource)), "Beat");
            heart.m_HeartSounds = Clips("Beat", 5);
            foreach (string part in new[] { "Line", "Numbers", "Heart" })
            {
                GameObject g = Make.Node(part, clip.transform, new Vector3(0f, 0.3f, 0f), part == "Numbers" ? typeof(TextMesh) : typeof(SpriteRenderer));
                g.SetActive(false);
            }
            heart.m_HeartBeatLine = clip.transform.Find("Line").gameObject;
            heart.m_NumbersTween = clip.transform.Find("Numbers").gameObject;
            Make.Tween<TweenTextNumber>(heart.m_NumbersTween, 1f);
            heart.m_HeartTween = clip.transform.Find("Heart").gameObject;
            heart.m_HBAnimator = heart.m_HeartTween.AddComponent<Animator>();
            button.m_HeartClip = heart;
            track.m_HeartClip = heart;
        }

        /// <summary>The dentist chair: the seat (Chair_Main) carries the character; the pedal scrubs the
        /// chair's "Height" animation, the lever its "RotateFactor", which the seated character follows.</summary>
        void DentistChair()
        {
            DentistChairSnapper chair = Seat<DentistChairSnapper>(m_Room, "DentistChair", new Vector3(34.5f, 13.8f, 1f), "DentistSit", 1f);
            Scrubbed(chair.gameObject);
            chair.m_ColliderSettings = new Rect(0f, -0.1f, 0.5f, 0.6f);
            Make.Sprite(Make.Node("Chair_Main", chair.transform, new Vector3(0f, 0.3f, 0f)), 1f);
            DentistChairRotate lever = Control<DentistChairRotate>(chair.transform, "RotateLever", new Vector3(-0.7f, 1.2f, -0.5f), new Vector2(0.3f, 0.3f));
            lever.m_Speed = 0.5f;
            DentistChairHeight pedal = Control<DentistChairHeight>(m_Room, "HeightPedal", new Vector3(35.5f, 13.8f, 0.5f), new Vector2(0.4f, 0.3f));
            pedal.m_Anim = chair.GetComponent<Animator>();
            pedal.m_Speed = 0.5f;
        }

        /// <summary>The WC: its door opens and closes with a tap, switching the WC floor and the paper bin
        /// and locking in whoever sits on the seat; paper dropped in the open bin is thrown away.</summary>
        void WC()
        {
            SnapperToiletSeat seat = Seat<SnapperToiletSeat>(m_Room, "WCSeat", new Vector3(38.4f, 14f, 1f), "Toilet");
            // Hinged at the left, closed over the WC (WCDoor sets its shape for the state it enters).
            WCDoor door = Control<WCDoor>(m_Room, "WCDoor", new Vector3(36.6f, 15.6f, 0.5f), new Vector2(2.2f, 3.2f));
            door.m_Collider = door.GetComponent<BoxCollider2D>();
            door.m_Collider.offset = new Vector2(1.1f, 0f);
            door.m_RotateTween = Turn(door.gameObject, new Vector3(0f, 70f, 0f));
            door.m_SoundOpen = Make.Clip("DoorOpen");
            door.m_SoundClose = Make.Clip("DoorClose");
            door.m_WCSeat = seat;
            seat.m_Door = door;
            GameObject floor = Make.Node("WCFloor", m_Room, new Vector3(38f, Ground - 0.05f, 0f));
            floor.layer = Hospital.GroundLayer;
            door.m_WCFloor = Make.Box(floor, new Vector2(2.8f, 0.1f));
            door.m_WCFloor.enabled = false;

            GameObject bin = Make.Node("WCTrash", m_Room, new Vector3(37.2f, Ground + 0.3f, 0.5f), typeof(WC_Trash));
            Make.Sprite(bin, 0.6f);
            bin.GetComponent<WC_Trash>().m_CanOrder = false;
            door.m_WCTrash = Make.Box(bin, new Vector2(0.6f, 0.6f), true);
            door.m_WCTrash.enabled = false;
            Make.Node("MovePosition", bin.transform, new Vector3(0f, 0.4f, 0f));
            Make.Node("MovePosition2", bin.transform, new Vector3(0f, 0f, 0.2f));

            GameObject paper = Make.Node("Paper", m_Room, new Vector3(37.3f, 16.5f, 0f), typeof(GravityObject));
            paper.tag = "WCPaper";
            Make.Sprite(paper, 0.3f);
            Make.Box(paper, new Vector2(0.3f, 0.3f));
            paper.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.15f, 0f);
        }

        /// <summary>The surgery bed: the character lies under the blanket, its pose blended by the bed's
        /// height, which the height button drives.</summary>
        void SurgeryBed()
        {
            SurgeryBedSnapper bed = Seat<SurgeryBedSnapper>(m_Room, "SurgeryBed", new Vector3(26.4f, Gallery, 1f), "SurgeryLay", 2.4f);
            Scrubbed(bed.gameObject);
            bed.m_BlendName = "BedHeight";
            bed.m_ColliderSettings = new Rect(0f, -0.25f, 0.8f, 0.3f);
            bed.m_Blanket = Make.Node("Blanket", bed.transform, new Vector3(0f, 0.4f, -0.5f));
            bed.m_Blanket.transform.localScale = new Vector3(1f, 0.78f, 1f);
            ResonanceChairHorizontal button = Control<ResonanceChairHorizontal>(m_Room, "BedHeight", new Vector3(27.9f, Gallery + 0.3f, 0.5f), new Vector2(0.3f, 0.3f));
            button.m_Anim = bed.GetComponent<Animator>();
            button.m_Snapper = bed;
            button.m_BlendName = "BedHeight";
            button.m_Speed = 0.5f;
            bed.m_Button = button;
        }

        /// <summary>The MRI: the switch turns the scanner on; the slide button moves the bed in (0 to 1);
        /// a sick patient on the bed, slid in past 0.3 with the scanner on, is healed.</summary>
        void Resonance()
        {
            Transform scanner = Make.Node("Resonance", m_Room, new Vector3(29.4f, Gallery, 1f)).transform;
            Scrubbed(scanner.gameObject);
            ResonanceBedSnapper bed = Seat<ResonanceBedSnapper>(scanner, "ResonanceBed", Vector3.zero, "ResonanceLay", 2.4f);
            bed.m_ColliderSettings = new Rect(0f, -0.25f, 0.8f, 0.3f);
            bed.m_XraySprite = Make.Node("Xray", scanner, new Vector3(0f, 1f, -0.6f));
            Make.Sprite(bed.m_XraySprite, 1f);
            bed.m_XraySprite.SetActive(false);

            ResonanceButton power = Control<ResonanceButton>(m_Room, "Switch", new Vector3(30.9f, Gallery + 1.8f, 0.5f), new Vector2(0.3f, 0.3f));
            power.gameObject.AddComponent<AudioController>();
            power.m_Source = power.GetComponent<AudioSource>();
            power.m_Source.loop = true;
            power.m_Button = Make.Node("Knob", power.transform).transform;
            power.m_ButtonPressPosition = new Vector3(0f, -0.05f, 0f);
            power.m_LightsOn = Make.Node("LightsOn", scanner, new Vector3(0f, 2.5f, -0.5f));
            power.m_LightsOff = Make.Node("LightsOff", scanner, new Vector3(0f, 2.5f, -0.5f));
            power.m_LightsOn.SetActive(false);
            power.m_MonitorFace = Make.Node("MonitorFace", power.transform, new Vector3(0f, 0.4f, 0f));
            power.m_MonitorLines = Make.Node("MonitorLines", power.transform, new Vector3(0f, 0.4f, 0f));
            power.m_MonitorLines.SetActive(false);
            TweenScale pulse = Make.Tween<TweenScale>(power.m_LightsOn, 0.6f);
            pulse.to = Vector3.one * 1.1f;
            power.m_Tween = pulse;
            power.m_Beeps = Clips("Beep", 3);
            power.m_BeepsSource = Source(Make.Node("Beeps", power.transform, typeof(AudioSource)), "Beep");

            ResonanceChairHorizontal slide = Control<ResonanceChairHorizontal>(m_Room, "Slide", new Vector3(30.9f, Gallery + 0.3f, 0.5f), new Vector2(0.3f, 0.3f));
            slide.m_Anim = scanner.GetComponent<Animator>();
            slide.m_AnimName = "ResosanceBedHorizontal";
            slide.m_Value = 0f;
            slide.m_Speed = 0.5f;
            slide.m_Snapper = bed;
            slide.m_BlendName = string.Empty;
            slide.m_Resonance = power;
            slide.m_ParticlePos = slide.gameObject;
            power.m_MoveButton = slide;
            power.m_Snapper = bed;
            bed.m_Resonance = power;
            bed.m_Button = slide;
        }

        /// <summary>The yoga ball (its seat rides on it) and the carpet: each takes its next pose in turn,
        /// with the pose's own collider; on the carpet poses 1 and 2 add a calm sound and sparkles.</summary>
        void Yoga()
        {
            GameObject ball = Make.Node("YogaBall", m_Room, new Vector3(32.2f, Gallery + 0.3f, 0.8f), typeof(YogaBall), typeof(Animator));
            Make.Sprite(ball, 0.6f);
            ball.AddComponent<CircleCollider2D>().radius = 0.3f;
            ball.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.3f, 0f);
            YogaBallSnapper onBall = Seat<YogaBallSnapper>(ball.transform, "Seat", new Vector3(0f, 0.2f, 0.2f), "YogaBall");
            onBall.m_ColliderSettings = new[] { new Rect(0f, 0f, 0.5f, 0.6f), new Rect(0f, 0f, 0.6f, 0.5f), new Rect(0f, 0.1f, 0.5f, 0.7f) };

            YogaCarpetSnapper carpet = Seat<YogaCarpetSnapper>(m_Room, "YogaCarpet", new Vector3(34.2f, Gallery, 1f), "Yoga", 1.6f);
            Source(carpet.gameObject, "Calm").loop = true;
            carpet.m_Particle = Particles("Sparkles", carpet.transform);
            carpet.m_ColliderSettings = new[] { new Rect(0f, -0.2f, 0.7f, 0.4f), new Rect(0f, 0f, 0.5f, 0.8f), new Rect(0f, -0.1f, 0.5f, 0.6f) };
        }

        /// <summary>The scales: a character standing on the pad gets a reading from 50 to 80, counted up
        /// on the display; the pad is refused while the luggage pad beside it holds the suitcase.</summary>
        void Scales()
        {
            Transform scales = Make.Node("Scales", m_Room, new Vector3(36.3f, Gallery, 1f)).transform;
            ScalesCharSnapperHolder pad = Seat<ScalesCharSnapperHolder>(scales, "Pad", Vector3.zero, "Stand", 1f);
            pad.m_SnapperParent = scales.gameObject;
            pad.m_ChangeSpeed = 40f;
            pad.m_Text = Make.Node("Display", pad.transform, new Vector3(0f, 0.2f, -0.5f), typeof(TextMesh)).GetComponent<TextMesh>();

            GameObject luggage = Make.Node("LuggagePad", scales, new Vector3(1.6f, 0f, 0f), typeof(SnapperHolder));
            Make.Sprite(luggage, 0.8f);
            Make.Box(luggage, new Vector2(0.8f, 0.6f), true).offset = new Vector2(0f, 0.3f);
            SnapperHolder holder = luggage.GetComponent<SnapperHolder>();
            holder.m_SnapTags.Add("Suitcase");
            holder.m_CanOrder = false;

            GameObject suitcase = Make.Node("Suitcase", m_Room, new Vector3(38.6f, Gallery + 1.5f, 0f), typeof(GravityObject), typeof(Snapper));
            suitcase.tag = "Suitcase";
            Make.Sprite(suitcase, 0.5f);
            Make.Box(suitcase, new Vector2(0.5f, 0.4f));
            suitcase.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.2f, 0f);
        }
    }
}
