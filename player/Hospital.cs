// The hospital part of the "BG" scene: the game root with App and the managers it wires, the GUI
// (Home, Up, Down, Selection, floor locks), four floors with their ground and floor rectangle,
// the elevator, and the prefabs the managers instantiate. Rooms (subclasses of Room) add each
// job's objects to the floors.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>A part of the hospital that places its objects on the floors.</summary>
    public abstract class Room
    {
        /// <summary>
        /// Hospital's constructor runs Build on every non-abstract subclass in this assembly,
        /// through Activator.CreateInstance, so each room needs a public parameterless constructor;
        /// Build runs after the floors, elevator, managers, GUI, panel, locks and gifts exist, so a
        /// room may look any of them up.
        /// </summary>
        public abstract void Build(Hospital hospital);
    }

    /// <summary>
    /// Builds the whole hospital in its constructor; the public fields hand rooms the game root,
    /// the App script, the camera, the floors, the elevator and the prefab holder.
    /// </summary>
    public class Hospital
    {
        public const int Floors = 4;
        public const float FloorHeight = 10f;
        public const float FloorWidth = 40f;
        public const float ElevatorX = 20f;
        public const int GroundLayer = 8;

        /// <summary>
        /// Floors stack upwards with a 0.5 gap between them: floor 2 gives y = 2 * (10 + 0.5) = 21,
        /// so its rect runs from (0, 21) to (40, 31), and floor 3 tops out at 41.5.
        /// </summary>
        public static Rect FloorRect(int floor) { return new Rect(0f, floor * (FloorHeight + 0.5f), FloorWidth, FloorHeight); }

        public GameObject m_Game, m_App;
        public App m_AppScript;
        public Camera m_Camera;
        /// <summary>
        /// Filled by BuildFloors in index order, so m_Floors[i] is floor i; the List indexer throws
        /// for an index outside 0 to Floors - 1.
        /// </summary>
        public readonly List<GameObject> m_Floors = new List<GameObject>();
        public GameObject m_Elevator;

        /// <summary>Inactive holder of the prefabs: they are active themselves, so their copies are.</summary>
        public Transform m_Prefabs;

        public GameObject Floor(int floor) { return m_Floors[floor]; }

        /// <summary>
        /// The build order matters: BuildManagers reads the elevator's tween and each floor's
        /// ElevatorDoors, BuildLocks and BuildGifts look up the "GUI" object that BuildGUI makes,
        /// and BuildSelection sets m_CharSelectionR, which Characters.AddToPanel reads.
        /// </summary>
        public Hospital(Transform root, Camera camera)
        {
            m_Camera = camera;
            m_Game = Make.Node("Game", root);
            m_Prefabs = Make.Node("Prefabs", root).transform;
            m_Prefabs.gameObject.SetActive(false);
            // The camera takes the App object's z when it changes floor (CameraControll.FastElevatorSwitch).
            m_App = Make.Node("App", m_Game.transform, new Vector3(0f, 0f, -40f), typeof(App), typeof(Zorder), typeof(CameraControll), typeof(InputProcess),
                typeof(ClothesManager), typeof(AudioSource), typeof(SoundManager), typeof(GravityManager), typeof(CharRepositioning),
                typeof(Particles), typeof(BubblesController));
            m_AppScript = m_App.GetComponent<App>();

            // The elevator comes first: where it stands over a floor's ground, a drop meets it first.
            BuildElevator();
            // Must run before BuildManagers, which copies m_Floors into App and CameraControll; a
            // floor added later would be missing from those copies.
            BuildFloors();
            BuildManagers();
            BuildGUI();
            BuildSelection();
            BuildLocks();
            BuildGifts();
            // Sorting by type name fixes the order rooms build in, since GetTypes promises no
            // order; a room whose objects depend on another room's must have a later name.
            foreach (Type t in typeof(Room).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Room)) && !t.IsAbstract).OrderBy(t => t.Name))
                ((Room)Activator.CreateInstance(t)).Build(this);
        }

        void BuildFloors()
        {
            Transform floors = Make.Node("Floors", m_Game.transform).transform;
            for (int i = 0; i < Floors; i++)
            {
                Rect r = FloorRect(i);
                GameObject floor = Make.Node("Floor" + i, floors);
                m_Floors.Add(floor);
                // The floor strip things stand on, either side of the elevator shaft, and in the shaft
                // just below the elevator's floor, for what may not ride it. The side strips reach past the floor's
                // ends by more than half the widest foot line (the stretcher's, 1.6): one let go at an end overhangs it.
                float end = 1f, left = ElevatorX - 1.5f + end, right = FloorWidth - ElevatorX - 1.5f + end;
                // Side strips are 3 tall and centred 1.5 up, so their top edge is 3 above the
                // floor's bottom.
                Ground("GroundLeft", floor.transform, new Vector3(left / 2f - end, r.y + 1.5f, 0f), new Vector2(left, 3f));
                Ground("GroundRight", floor.transform, new Vector3(FloorWidth + end - right / 2f, r.y + 1.5f, 0f), new Vector2(right, 3f));
                // 2.9 tall and centred 1.45 up, so its top is at 2.9, 0.1 under the elevator box's
                // top at 3 when it stands at that floor.
                Ground("GroundShaft", floor.transform, new Vector3(ElevatorX, r.y + 1.45f, 0f), new Vector2(3f, 2.9f));
                Transform doors = Make.Node("ElevatorDoors", floor.transform, new Vector3(ElevatorX, r.y + 2.5f, 1f)).transform;
                // Each door is a 1.5-wide sprite; closed, the pair sits at ±0.75 and meets in the
                // middle, and open, each slides 1.5 outward to ±2.25. Make.Tween leaves the tween
                // disabled until a script plays it.
                for (int d = 1; d <= 2; d++)
                {
                    float side = d == 1 ? -1f : 1f;
                    GameObject door = Make.Node("Door" + d, doors, new Vector3(side * 0.75f, 0f, 0f));
                    Make.Sprite(door, 1.5f);
                    TweenLocalPosition t = Make.Tween<TweenLocalPosition>(door, 0.5f);
                    t.from = new Vector3(side * 0.75f, 0f, 0f);
                    t.to = new Vector3(side * 2.25f, 0f, 0f);
                }
            }
        }

        /// <summary>
        /// Ground strips share GroundLayer (8) with the elevator, so anything that looks for that
        /// layer finds both.
        /// </summary>
        static GameObject Ground(string name, Transform floor, Vector3 position, Vector2 size)
        {
            GameObject g = Make.Node(name, floor, position);
            g.layer = GroundLayer;
            Make.Box(g, size);
            return g;
        }

        void BuildElevator()
        {
            m_Elevator = Make.Node("Elevator", m_Game.transform, new Vector3(ElevatorX, 0f, 0f));
            m_Elevator.layer = GroundLayer;
            // The offset lifts the 3 by 3 box so it spans y 0 to 3 above the elevator's pivot,
            // matching the ground strips' tops at 3.
            BoxCollider2D c = Make.Box(m_Elevator, new Vector2(3f, 3f));
            c.offset = new Vector2(0f, 1.5f);
            Make.Tween<TweenLocalPosition>(m_Elevator, 1f);
            for (int i = 0; i < Floors; i++)
            {
                // One button per floor, stacked downwards: floor 0 sits at y 4.0 and floor 3 at 4
                // - 3 * 0.4 = 2.8, all at z -0.1, in front of the elevator.
                GameObject button = Make.Node("Button" + i, m_Elevator.transform, new Vector3(1.2f, 4f - i * 0.4f, -0.1f), typeof(ElevatorButton));
                Make.Sprite(button, 0.3f);
                Make.Box(button, new Vector2(0.3f, 0.3f));
                Make.Sprite(Make.Node("Outline", button.transform), 0.35f);
                ElevatorButton b = button.GetComponent<ElevatorButton>();
                b.m_FloorNumber = i;
                // The button's own local position moved 0.05 further along z.
                b.m_OnPosition = button.transform.localPosition + new Vector3(0f, 0f, 0.05f);
                b.m_CanOrder = false;
            }
        }

        void BuildManagers()
        {
            App app = m_AppScript;
            // Each manager field gets the component the constructor added to the same App object;
            // any of them that is missing from that list would come back null.
            app.m_Zorder = m_App.GetComponent<Zorder>();
            app.m_Camera = m_App.GetComponent<CameraControll>();
            app.m_Inputs = m_App.GetComponent<InputProcess>();
            app.m_Clothes = m_App.GetComponent<ClothesManager>();
            app.m_Sounds = m_App.GetComponent<SoundManager>();
            app.m_Gravity = m_App.GetComponent<GravityManager>();
            app.m_Reposition = m_App.GetComponent<CharRepositioning>();
            app.m_Particles = m_App.GetComponent<Particles>();
            app.m_BubblesController = m_App.GetComponent<BubblesController>();
            // A copy, so later changes to m_Floors don't reach App.
            app.m_FloorObjects = new List<GameObject>(m_Floors);

            CameraControll cam = app.m_Camera;
            cam.m_MinX = 0f;
            cam.m_MaxX = FloorWidth;
            cam.m_SoftOffset = 1f;
            // m_ElevatorCollider receives the elevator's TweenLocalPosition, the tween added in
            // BuildElevator.
            cam.m_ElevatorCollider = m_Elevator.GetComponent<TweenLocalPosition>();
            cam.m_FloorObjects = new List<GameObject>(m_Floors);
            cam.m_FloorRects = new List<Rect>();
            cam.m_DoorTweens = new List<CameraControll.DoorTweens>();
            // One rect and one door pair per floor, added in floor order so index i of both lists
            // is floor i; the Find calls depend on the names "ElevatorDoors", "Door1" and "Door2"
            // chosen in BuildFloors.
            for (int i = 0; i < Floors; i++)
            {
                cam.m_FloorRects.Add(FloorRect(i));
                Transform doors = m_Floors[i].transform.Find("ElevatorDoors");
                cam.m_DoorTweens.Add(new CameraControll.DoorTweens
                {
                    d1 = doors.Find("Door1").GetComponent<TweenLocalPosition>(),
                    d2 = doors.Find("Door2").GetComponent<TweenLocalPosition>()
                });
            }

            InputProcess input = app.m_Inputs;
            // Fills each of the five parallel InputProcess lists to five entries, zero, null or
            // false, so the same index is valid in all of them.
            for (int i = 0; i < 5; i++)
            {
                input.m_MousePos.Add(Vector3.zero);
                input.m_CurrentObject.Add(null);
                input.down.Add(false);
                input.hold.Add(false);
                input.up.Add(false);
            }

            SoundManager sounds = app.m_Sounds;
            m_App.GetComponent<AudioSource>().playOnAwake = false;
            // Make.Clips leaves index 0 of each array null and makes a blank clip for every later
            // enum name.
            sounds.m_PickSounds = Make.Clips<PickSoundType>();
            sounds.m_DropSounds = Make.Clips<DropSoundType>();
            sounds.m_CustomSounds = Make.Clips<CustomSoundType>();
            // The shot template hangs under the inactive prefab holder, so it stays asleep itself
            // while its copies are active.
            GameObject shot = Make.Node("AudioShot", m_Prefabs, typeof(AudioSource));
            shot.GetComponent<AudioSource>().playOnAwake = false;
            sounds.m_AudioShot = shot;

            // One particle template per ParticleType name; Enum.GetNames returns names in order of
            // value, so the array follows the enum's value order.
            app.m_Particles.m_Particles = Enum.GetNames(typeof(ParticleType))
                .Select(n => Make.Node(n, m_Prefabs, typeof(ParticleSystem))).ToArray();

            BubblesController bubbles = app.m_BubblesController;
            bubbles.m_Offset = new Vector3(0.8f, 1f, -1f);
            // The curve overshoots to 1.15 at 0.7 of its time and then settles back to 1 at the
            // end.
            bubbles.m_Animation = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.7f, 1.15f), new Keyframe(1f, 1f));
            // One blank bubble template per ConditionType name, in the enum's value order, named
            // "Bubble" plus that name.
            bubbles.m_Bubbles = Enum.GetNames(typeof(ConditionType)).Select(n =>
            {
                GameObject b = Make.Node("Bubble" + n, m_Prefabs);
                Make.Sprite(b, 1f);
                return b;
            }).ToArray();
        }

        void BuildGUI()
        {
            // Make.UI gives the canvas a RectTransform, which App's later lookups of "GUI" by name
            // depend on.
            Transform gui = Make.UI("GUI", m_App.transform, Vector3.zero, typeof(Canvas)).transform;
            Make.Button("Home", gui, new Vector3(80f, -80f, 0f));
            foreach (string dir in new[] { "Up", "Down" })
            {
                // Up sits at anchored y 216 and Down at 94, both at x -80; each holder carries its
                // own tween, separate from the button's TweenScale.
                GameObject holder = Make.UI(dir, gui, new Vector3(-80f, dir == "Up" ? 216f : 94f, 0f));
                Make.Tween<TweenAnchorPosition>(holder);
                Make.Button(dir, holder.transform, Vector3.zero);
                // The deactivated image starts hidden.
                Make.UI(dir + "_Deactivated", holder.transform, Vector3.zero, typeof(Image)).SetActive(false);
            }
            GameObject selection = Make.UI("Selection", gui, Vector3.zero);
            Button select = Make.Button("Button", selection.transform, new Vector3(94.5f, 87.5f, 0f));
            Make.Tween<TweenAnchorPosition>(select.gameObject, 0.4f);
        }

        /// <summary>FloorLocks: on a locked floor a lock covers the floor, with buttons to buy the floor or
        /// all floors (through the grown-up gate and the store) and to watch an ad; they follow the camera.</summary>
        void BuildLocks()
        {
            // Found by name under App, so BuildGUI must run first; if Find returned null,
            // Make.Node would leave the locks at the scene root.
            GameObject locksObject = Make.UI("FloorLocks", m_App.transform.Find("GUI"), Vector3.zero, typeof(FloorLocks));
            FloorLocks locks = locksObject.GetComponent<FloorLocks>();
            locks.m_IsFree = true;
            GameObject lockAnimation = Make.Node("LockAnimation", locksObject.transform);
            Make.Tween<TweenScale>(Make.Node("Scale", lockAnimation.transform), 0.5f);
            lockAnimation.SetActive(false);
            Make.Node("UnlockAnimation", locksObject.transform).SetActive(false);
            GameObject timer = Make.UI("AdsTimer", locksObject.transform, new Vector3(-270f, 30f, 0f), typeof(Text));
            locks.m_AdsTimer = timer.GetComponent<Text>();
            locks.m_AdsTimerTween = Make.Tween<TweenAnchorPosition>(timer, 0.3f);
            timer.SetActive(false);

            // Every per-floor array has Floors entries, filled in the loop below, while
            // m_IOSButtons stays empty.
            locks.m_LockContent = new GameObject[Floors];
            locks.m_FloorButtons = new InteractableObject[Floors];
            locks.m_UnlockAllButtons = new InteractableObject[Floors];
            locks.m_AdsButtons = new InteractableObject[Floors];
            locks.m_IOSButtons = new InteractableObject[0];
            for (int i = 0; i < Floors; i++)
            {
                Rect r = FloorRect(i);
                // Centred on its floor's rect, for example floor 1: x 20 and y 10.5 + 5 = 15.5, at
                // z -33, between the App's z of -40 and the floor at 0; its box covers the full 40
                // by 10 floor.
                GameObject content = Make.Node("Lock", m_Floors[i].transform, new Vector3(FloorWidth / 2f, r.center.y, -33f));
                Make.Box(content, new Vector2(FloorWidth, FloorHeight));
                GameObject buttons = Make.Node("Buttons", content.transform, new Vector3(-11f, 0f, -1f), typeof(CameraAlign));
                // The three buttons sit 2.5 apart, at x -2.5, 0 and 2.5 under their CameraAlign
                // holder.
                locks.m_FloorButtons[i] = LockButton("BuyFloor", buttons.transform, new Vector3(-2.5f, 0f, 0f), "TextPrice");
                locks.m_UnlockAllButtons[i] = LockButton("BuyAll", buttons.transform, new Vector3(0f, 0f, 0f), "TextPrice");
                locks.m_AdsButtons[i] = LockButton("WatchAd", buttons.transform, new Vector3(2.5f, 0f, 0f), "TextNotAvailable");
                content.SetActive(false);
                locks.m_LockContent[i] = content;
            }
        }

        /// <summary>
        /// text names the info child 0.8 below the button; only "TextNotAvailable" also picks the
        /// ad wording for the unlock text 0.8 above, and any other name gets the plain "Unlock"
        /// key.
        /// </summary>
        static InteractableObject LockButton(string name, Transform parent, Vector3 position, string text)
        {
            GameObject go = Make.Node(name, parent, position, typeof(InteractableObject), typeof(ActionOnEnable));
            Make.Sprite(go, 2f);
            Make.Box(go, new Vector2(2f, 1f));
            Make.Tween<TweenScale>(go, 0.1f);
            GameObject info = Make.Node(text, go.transform, new Vector3(0f, -0.8f, 0f), typeof(TextMesh));
            if (text == "TextNotAvailable")
            {
                // The ad button says what it unlocks, for how long (remote config's number), and
                // when no ad can be shown.
                info.AddComponent<LocalizedText>().m_TextKey = "NotAvailable";
                Make.Node("TextUnlock", go.transform, new Vector3(0f, 0.8f, 0f), typeof(TextMesh), typeof(LocalizedTextReplaceNumber))
                    .GetComponent<LocalizedTextReplaceNumber>().m_TextKey = "UnlockWithVideo";
            }
            else Make.Node("TextUnlock", go.transform, new Vector3(0f, 0.8f, 0f), typeof(TextMesh), typeof(LocalizedText))
                .GetComponent<LocalizedText>().m_TextKey = "Unlock";
            InteractableObject io = go.GetComponent<InteractableObject>();
            io.m_CanOrder = false;
            return io;
        }

        /// <summary>The Christmas event: its button in the GUI summons gifts that fall onto the floor.</summary>
        void BuildGifts()
        {
            // Parented under the GUI made by BuildGUI and hidden at start.
            GameObject button = Make.Button("GiftButton", m_App.transform.Find("GUI"), new Vector3(-94.5f, 330f, 0f)).gameObject;
            button.SetActive(false);
            // The event listens from the scene's start, as remote config answers then; its button and
            // the spots the gifts appear at belong to the game.
            XmasEvent xmas = Make.Node("XmasEvent", m_Game.transform.parent, typeof(XmasEvent)).GetComponent<XmasEvent>();
            Transform spots = Make.Node("GiftSpots", m_Game.transform).transform;
            xmas.m_ButtonObject = button.GetComponent<Button>();
            xmas.m_ButtonText = Make.UI("Count", button.transform, Vector3.zero, typeof(Text)).GetComponent<Text>();
            // The gift template lives under the inactive holder; its foot line at -0.3 is half its
            // 0.6 box, as the Present's -0.2 is half of 0.4.
            GameObject gift = Make.Node("Gift", m_Prefabs, typeof(GravityObject), typeof(GiftOpen));
            Make.Sprite(gift, 0.6f);
            Make.Box(gift, new Vector2(0.6f, 0.6f));
            gift.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.3f, 0f);
            GameObject present = Make.Node("Present", gift.transform, typeof(GravityObject));
            Make.Sprite(present, 0.4f);
            Make.Box(present, new Vector2(0.4f, 0.4f));
            present.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.2f, 0f);
            // The Present starts hidden, and GiftOpen holds it as its only gift.
            present.SetActive(false);
            gift.GetComponent<GiftOpen>().m_Gifts = new[] { present.transform };
            // Adds the same gift template nine times, one per spot; spot x offsets run from -5 in
            // steps of 1.2, so i = 8 gives 4.6, all 3 up.
            for (int i = 0; i < 9; i++)
            {
                xmas.m_Gifts.Add(gift);
                CameraAlign spot = Make.Node("GiftSpot" + i, spots, typeof(CameraAlign)).GetComponent<CameraAlign>();
                spot.m_AllignType = AllignType.All;
                spot.m_OffsetX = -5f + i * 1.2f;
                spot.m_OffsetY = 3f;
                xmas.m_GiftPositions.Add(spot.transform);
            }
        }

        /// <summary>The character selection panel: its rig sits far below the floors and is seen only by
        /// its own camera, which covers the bottom 30% of the screen.</summary>
        void BuildSelection()
        {
            // Under App at y -50, far below floor 0, which starts at y 0, so the floors' cameras
            // don't see it.
            GameObject selection = Make.Node("CharSelection", m_App.transform, new Vector3(0f, -50f, 0f), typeof(CharSelectionRefactor));
            CharSelectionRefactor s = selection.GetComponent<CharSelectionRefactor>();
            m_AppScript.m_CharSelectionR = s;
            // The panel's camera starts at the closed height, 3.5 below the open height of 0.
            s.m_OpenedHeight = 0f;
            s.m_ClosedHeight = -3.5f;
            s.m_CharactersInGUI = new List<Character>();
            // Both start empty; Characters.AddToPanel appends to the list and rebuilds the array
            // from it.
            s.m_Characters = new Character[0];
            GameObject rig = Make.Node("Rig", selection.transform, new Vector3(5f, 0f, 0f));
            rig.SetActive(false);
            GameObject cam = Make.Node("Camera", rig.transform, new Vector3(4f, s.m_ClosedHeight, -10f), typeof(Camera));
            Camera c = cam.GetComponent<Camera>();
            c.orthographicSize = 1.5f;
            // The viewport is the bottom 30% of the screen, and depth 1 renders it after any
            // camera of lower depth.
            c.rect = new Rect(0f, 0f, 1f, 0.3f);
            c.depth = 1f;
            // A 0.5-second tween on the panel camera, disabled until played.
            Make.Tween<TweenPositionY_NoOrder>(cam, 0.5f);
        }
    }
}
