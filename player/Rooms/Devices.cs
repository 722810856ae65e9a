// Devices, doors and furniture (J18): two rows of wall devices over the shop on floor 0, and on
// floor 3 (x 28..39) the washroom, the incubator, the fish tank, lamps and the resonance switch.
using System.Linq;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds the interactive devices of floors 0 and 3 and fills in each device script's fields:
    /// the child nodes, colliders, tweens, particles and clips it works on. Build hands each
    /// floor's Transform to four builders, and every node is created under the floor it is given.
    /// Most devices are placed through Dev or DeviceRoom.Device, which give each one a blank
    /// sprite, a box, an audio source with a clip named after the node, and no depth ordering. Wall
    /// turns a floor, row and column into a spot on a 1.2-spaced grid. Inner shelves, the drawer's
    /// holder, the washroom floor and trash start disabled, and most "on" overlays start hidden, so
    /// the devices begin closed or off.
    /// </summary>
    public class Devices : DeviceRoom
    {
        /// <summary>
        /// The size Dev passes to Device: a 0.8 by 0.8 box and a 0.8 wide sprite, which leaves a
        /// 0.4 gap between neighbours on the 1.2 grid.
        /// </summary>
        static readonly Vector2 Cell = new Vector2(0.8f, 0.8f);

        /// <summary>Row 0 or 1 of a floor's wall, column i (1.2 apart from x0).</summary>
        static Vector3 Wall(int floor, float x0, int row, int i)
        {
            // Rows count downward from 9.2 above the floor rectangle's y. Example: Wall(0, 1.5f,
            // 1, 3) gives x 1.5 + 3.6 = 5.1 and y FloorRect(0).y + 8.0. A z of -1 puts the device
            // in front of nodes at z 0.
            return new Vector3(x0 + 1.2f * i, Hospital.FloorRect(floor).y + 9.2f - 1.2f * row, -1f);
        }

        public override void Build(Hospital h)
        {
            // Floor 0 gets the row 0 furniture and the row 1 switches. Floor 3 gets the washroom
            // and the other clinic devices.
            Furniture(h.Floor(0).transform);
            Switches(h.Floor(0).transform);
            Washroom(h.Floor(3).transform);
            Clinic(h.Floor(3).transform);
        }

        /// <summary>
        /// The node is named after T, so Device's Sound looks up a clip of that name, and lookups
        /// by path or by f.Find can use the type name. T comes first among the components, followed
        /// by any extra types.
        /// </summary>
        static GameObject Dev<T>(Transform f, Vector3 p, params System.Type[] more)
        {
            return Device(typeof(T).Name, f, p, Cell, new[] { typeof(T) }.Concat(more).ToArray());
        }

        /// <summary>
        /// Tween ends are built from this right after Device has placed the node, so each tween
        /// moves the device relative to its own spot on the wall.
        /// </summary>
        static Vector3 P(Transform t) { return t.localPosition; }

        static void Furniture(Transform f)
        {
            // The scale tween sits beside Curtains. The shrunk scale keeps height and depth and
            // takes the width down to 0.3.
            Curtains c = Dev<Curtains>(f, Wall(0, 1.5f, 0, 0)).GetComponent<Curtains>();
            Make.Tween<TweenScale>(c.gameObject);
            c.m_ShrinkedScale = new Vector3(0.3f, 1f, 1f);
            c.m_OpenSound = CustomSoundType.CurtainsOpen;
            c.m_CloseSound = CustomSoundType.CurtainsClose;

            // Unlike the first curtains, this one is given an Animator instead of a tween and
            // names its state. It uses the same two sound types.
            Curtains2 c2 = Dev<Curtains2>(f, Wall(0, 1.5f, 0, 1), typeof(Animator)).GetComponent<Curtains2>();
            c2.m_StateName = "Open";
            c2.m_OpenSound = CustomSoundType.CurtainsOpen;
            c2.m_CloseSound = CustomSoundType.CurtainsClose;

            Drawer d = Dev<Drawer>(f, Wall(0, 1.5f, 0, 2)).GetComponent<Drawer>();
            Make.Tween<TweenLocalPosition>(d.gameObject);
            // Example: the drawer in column 2 stands at x 4.2. Its open position is 0.3 lower and
            // 0.1 nearer the camera, so z goes from -1 to -1.1.
            d.m_OpenPosition = P(d.transform) + new Vector3(0f, -0.3f, -0.1f);
            // HoldParent is created as an inactive child of the drawer.
            Make.Node("HoldParent", d.transform).SetActive(false);
            d.m_OpenSound = Make.Clip("DrawerOpen");
            d.m_CloseSound = Make.Clip("DrawerClose");

            DrawerOpen d2 = Dev<DrawerOpen>(f, Wall(0, 1.5f, 0, 3), typeof(Animator)).GetComponent<DrawerOpen>();
            d2.m_Collider = d2.GetComponent<BoxCollider2D>();
            // The inner holder is a polygon collider 0.1 behind the drawer front, on the ground
            // layer. It starts disabled, like the cabinet shelves built later by InnerShelf.
            d2.m_InnerHolder = Make.Node("Inside", d2.transform, new Vector3(0f, 0f, 0.1f), typeof(PolygonCollider2D)).GetComponent<PolygonCollider2D>();
            d2.m_InnerHolder.gameObject.layer = Hospital.GroundLayer;
            d2.m_InnerHolder.enabled = false;
            d2.m_SoundOn = Make.Clip("DrawerOn");
            d2.m_SoundOff = Make.Clip("DrawerOff");

            GlassDoorSound g = Dev<GlassDoorSound>(f, Wall(0, 1.5f, 0, 4)).GetComponent<GlassDoorSound>();
            TweenLocalPosition slide = Make.Tween<TweenLocalPosition>(g.gameObject);
            // The slide runs from where the glass door stands to 0.5 to its right.
            slide.from = P(g.transform);
            slide.to = P(g.transform) + new Vector3(0.5f, 0f, 0f);
            g.m_SoundOn = Make.Clip("GlassOpen");
            g.m_SoundOff = Make.Clip("GlassClose");

            Laptop l = Dev<Laptop>(f, Wall(0, 1.5f, 0, 5)).GetComponent<Laptop>();
            // The rotation tween goes on a child Lid shape 0.3 up, not on the laptop, and ends at
            // 60 degrees about x. The typing particle is built with its emission off.
            l.m_RotateTween = Make.Tween<TweenRotation>(Shape("Lid", l.transform, new Vector3(0f, 0.3f, -0.1f)));
            l.m_RotateTween.to = new Vector3(60f, 0f, 0f);
            l.m_SoundOpen = Make.Clip("LaptopOpen");
            l.m_SoundClose = Make.Clip("LaptopClose");
            l.m_Particle = Particle("Typing", l.transform, Vector3.zero, false);

            Radio r = Dev<Radio>(f, Wall(0, 1.5f, 0, 6)).GetComponent<Radio>();
            r.m_Colors = new[] { Color.red, Color.green, Color.blue };
            r.m_Sounds = Clips("Station", 3);
            // Example: the three lamps sit at x -0.2, 0 and 0.2 above the radio. Each On sprite
            // lies on the Off sprite at the same spot, so hiding every On renderer shows the radio
            // as off. The three colours and the clips Station0 to Station2 match this count.
            r.m_SpritesOn = Enumerable.Range(0, 3).Select(i => Make.Sprite(Shape("On" + i, r.transform, new Vector3(-0.2f + i * 0.2f, 0.3f, -0.1f), 0.1f))).ToArray();
            r.m_SpritesOff = Enumerable.Range(0, 3).Select(i => Make.Sprite(Shape("Off" + i, r.transform, new Vector3(-0.2f + i * 0.2f, 0.3f, -0.1f), 0.1f))).ToArray();
            foreach (SpriteRenderer s in r.m_SpritesOn) s.enabled = false;
            // This emitting child is returned but not stored in any field; it remains only as the
            // node named Particle2.
            Particle("Particle2", r.transform, Vector3.zero);

            GameObject shelf = Dev<Shelf>(f, Wall(0, 1.5f, 0, 7));
            // The shelf pulls out 0.2 down and 0.1 toward the camera from where it stands.
            TweenLocalPosition pull = Make.Tween<TweenLocalPosition>(shelf);
            pull.from = P(shelf.transform);
            pull.to = P(shelf.transform) + new Vector3(0f, -0.2f, -0.1f);

            // A cabinet door whose two inner shelves can be reached only while it is open.
            ShelvesDoorTwoColl two = Dev<ShelvesDoorTwoColl>(f, Wall(0, 1.5f, 0, 8)).GetComponent<ShelvesDoorTwoColl>();
            // The door's scale tween goes on the cabinet node itself. Its two shelves sit 0.2
            // below and 0.2 above the node's centre.
            Door(two.gameObject);
            two.m_Coll1 = InnerShelf(two.transform, -0.2f);
            two.m_Coll2 = InnerShelf(two.transform, 0.2f);
            two.m_SoundOpen = Make.Clip("CabinetOpen");
            two.m_SoundClose = Make.Clip("CabinetClose");

            // Two doors over one shelf, which stays reachable while either is open.
            ShelvesDoubleDoor left = Dev<ShelvesDoubleDoor>(f, Wall(0, 1.5f, 0, 9)).GetComponent<ShelvesDoubleDoor>();
            // This door is named explicitly. Dev would name it "ShelvesDoubleDoor" again, giving
            // two siblings with one name and the same clip name as the left door.
            ShelvesDoubleDoor right = Device("ShelvesDoubleDoorRight", f, Wall(0, 1.5f, 0, 10), Cell, typeof(ShelvesDoubleDoor)).GetComponent<ShelvesDoubleDoor>();
            // The single shelf is a child of the left door, 0.6 up, and the loop gives it to both
            // doors.
            Collider2D shared = InnerShelf(left.transform, 0.6f);
            foreach (ShelvesDoubleDoor door in new[] { left, right })
            {
                Door(door.gameObject);
                door.m_Coll = shared;
                // Each door holds a reference to the other one.
                door.m_OtherDoor = door == left ? right : left;
                door.m_SoundOpen = Make.Clip("CabinetOpen");
                door.m_SoundClose = Make.Clip("CabinetClose");
            }

            // A rotation tween with an open rotation of 70 degrees about y.
            ToggleDoors doors = Dev<ToggleDoors>(f, Wall(0, 1.5f, 0, 11)).GetComponent<ToggleDoors>();
            Make.Tween<TweenRotation>(doors.gameObject);
            doors.m_OpenRotation = new Vector3(0f, 70f, 0f);

            // TVToggle and TVScreen share one node. Both screen shapes overlap at z -0.1, and
            // hiding Picture leaves the TV showing Black.
            GameObject tv = Dev<TVToggle>(f, Wall(0, 1.5f, 0, 12), typeof(TVScreen));
            TVScreen screen = tv.GetComponent<TVScreen>();
            screen.m_On = Shape("Picture", tv.transform, new Vector3(0f, 0f, -0.1f), 0.7f);
            screen.m_Off = Shape("Black", tv.transform, new Vector3(0f, 0f, -0.1f), 0.7f);
            screen.m_On.SetActive(false);
            tv.GetComponent<TVToggle>().m_SoundOn = Make.Clip("TvOn");
            tv.GetComponent<TVToggle>().m_SoundOff = Make.Clip("TvOff");

            // The fridge stands on the floor by the shop's wall; its door's box is the closed door's.
            FridgeDoor fridge = Device("FridgeDoor", f, new Vector3(16f, 4.6f, -0.5f), new Vector2(1.8f, 2.8f), typeof(FridgeDoor)).GetComponent<FridgeDoor>();
            fridge.m_Collider = fridge.GetComponent<BoxCollider2D>();
            // The 1.8 by 2.8 box is shifted 0.1 left and 0.04 up. The rotation tween goes on the
            // child Door shape and ends at 80 degrees about y.
            fridge.m_Collider.offset = new Vector2(-0.1f, 0.04f);
            fridge.m_RotateTween = Make.Tween<TweenRotation>(Shape("Door", fridge.transform, Vector3.zero, 1.8f));
            fridge.m_RotateTween.to = new Vector3(0f, 80f, 0f);
            // The shelves node sits 0.2 behind the fridge. Each shelf is scaled 1.5 in x, which
            // widens its 0.7 box to 1.05 under an unscaled parent.
            fridge.m_ShelfColliders = Make.Node("Shelves", fridge.transform, new Vector3(0f, 0f, 0.2f));
            InnerShelf(fridge.m_ShelfColliders.transform, -0.6f).transform.localScale = new Vector3(1.5f, 1f, 1f);
            InnerShelf(fridge.m_ShelfColliders.transform, 0.5f).transform.localScale = new Vector3(1.5f, 1f, 1f);
            fridge.m_SoundOpen = Make.Clip("FridgeOpen");
            fridge.m_SoundClose = Make.Clip("FridgeClose");
        }

        /// <summary>A door that swings open (forward) and shut (backward).</summary>
        static void Door(GameObject go)
        {
            // The scale runs from full size to 0.2 of the width, keeping height and depth.
            // Example: a 0.8 wide door ends 0.16 wide.
            TweenScale t = Make.Tween<TweenScale>(go);
            t.from = Vector3.one;
            t.to = new Vector3(0.2f, 1f, 1f);
        }

        /// <summary>A shelf inside a cabinet: ground things can be put on, off until the door opens.</summary>
        static Collider2D InnerShelf(Transform parent, float y)
        {
            // At z 0.1 the shelf lies just behind its parent. Its box is a thin 0.7 by 0.05 plank
            // on the ground layer.
            GameObject s = Make.Node("Shelf", parent, new Vector3(0f, y, 0.1f));
            s.layer = Hospital.GroundLayer;
            BoxCollider2D b = Make.Box(s, new Vector2(0.7f, 0.05f));
            // The shelf is returned disabled. Callers pass it to the door script, or leave it
            // under the fridge's Shelves node.
            b.enabled = false;
            return b;
        }

        static void Switches(Transform f)
        {
            // Row 1 begins here, 1.2 below row 0. The lamp in column 0 sits at x 1.5, y
            // FloorRect(0).y + 8.0, with a hidden Glow shape 0.5 below it.
            ToggleLamp lamp = Dev<ToggleLamp>(f, Wall(0, 1.5f, 1, 0)).GetComponent<ToggleLamp>();
            lamp.m_Target = Shape("Glow", lamp.transform, new Vector3(0f, -0.5f, -0.1f));
            lamp.m_Target.SetActive(false);

            // A call light: on with a tap, off again by itself a second later.
            ToggleObjectActive call = Dev<ToggleObjectActive>(f, Wall(0, 1.5f, 1, 1)).GetComponent<ToggleObjectActive>();
            call.m_Object = Shape("Light", call.transform, new Vector3(0f, 0.3f, -0.1f), 0.3f);
            // The light is set to toggle back after a delay of 1.
            call.m_ToggleBack = true;
            call.m_Delay = 1f;

            SwitchSpriteOnClick bell = Dev<SwitchSpriteOnClick>(f, Wall(0, 1.5f, 1, 2)).GetComponent<SwitchSpriteOnClick>();
            // The idle sprite is the blank sprite Device already gave the bell, kept so the bell
            // has it to switch back to. The clicked sprite is a second blank.
            bell.m_IdleSprite = bell.GetComponent<SpriteRenderer>().sprite;
            bell.m_ClickedSprite = Make.Blank(0.8f);
            bell.m_DeactivateTime = 1f;

            // SwitchSpriteOnDown only gets its second sprite. Its own renderer keeps the sprite
            // Device made.
            Dev<SwitchSpriteOnDown>(f, Wall(0, 1.5f, 1, 3)).GetComponent<SwitchSpriteOnDown>().m_Sprite = Make.Blank(0.8f);

            EnableObjectOnClick sparkle = Dev<EnableObjectOnClick>(f, Wall(0, 1.5f, 1, 4)).GetComponent<EnableObjectOnClick>();
            // The target is a hidden Sparkle shape on the device, with a deactivate time of 1.
            sparkle.m_Target = Shape("Sparkle", sparkle.transform, new Vector3(0f, 0f, -0.1f));
            sparkle.m_Target.SetActive(false);
            sparkle.m_DeactivateTime = 1f;

            // These two devices start with their own renderers switched off.
            Dev<EnableSpriteOnClick>(f, Wall(0, 1.5f, 1, 5)).GetComponent<SpriteRenderer>().enabled = false;
            Dev<EnableSpriteRenderer>(f, Wall(0, 1.5f, 1, 6)).GetComponent<SpriteRenderer>().enabled = false;

            GameObject lever = Dev<EnableTweenOnDown>(f, Wall(0, 1.5f, 1, 7));
            TweenRotation turn = Make.Tween<TweenRotation>(lever);
            // The lever's rotation tween ends at 45 degrees about z.
            turn.to = new Vector3(0f, 0f, 45f);

            // A music box: it plays while pressed (its looping source plays when enabled).
            AudioSource music = Dev<EnableAudioOnDown>(f, Wall(0, 1.5f, 1, 8)).GetComponent<AudioSource>();
            // Sound set playOnAwake to false. This turns it back on, loops the clip and disables
            // the source instead.
            music.playOnAwake = true;
            music.loop = true;
            music.enabled = false;

            // EmissionModule is a view onto the system, so switching the copy's enabled flag turns
            // off the system's own emission.
            ParticleSystem.EmissionModule smoke = Dev<EmitParticlesOnDown>(f, Wall(0, 1.5f, 1, 9), typeof(ParticleSystem)).GetComponent<ParticleSystem>().emission;
            smoke.enabled = false;

            GameObject dangler = Dev<DanglerSpinning>(f, Wall(0, 1.5f, 1, 10), typeof(Animator));
            // The dangler script receives the Animator that Dev added next to it.
            dangler.GetComponent<DanglerSpinning>().m_Animator = dangler.GetComponent<Animator>();
        }

        /// <summary>The washroom at the right end of floor 3: a booth (door, toilet, flush, seat, trash, a
        /// floor to stand on) under its light, and a sink and hand dryer on the wall beside it.</summary>
        static void Washroom(Transform f)
        {
            // The washroom pieces are placed from a base 3 above floor 3's rectangle y.
            float y = Hospital.FloorRect(3).y + 3f;
            GameObject doorObject = Device("WCDoor", f, new Vector3(36.4f, y + 2f, -2f), new Vector2(2.2f, 3.2f), typeof(WCDoor));
            WCDoor door = doorObject.GetComponent<WCDoor>();
            door.m_Collider = doorObject.GetComponent<BoxCollider2D>();
            // The offset of 1.1 is half the 2.2 width, so the box reaches from the node at x 36.4
            // to 38.6 instead of being centred on it. The door turns to 85 degrees about y.
            door.m_Collider.offset = new Vector2(1.1f, 0f);
            door.m_RotateTween = Make.Tween<TweenRotation>(doorObject);
            door.m_RotateTween.to = new Vector3(0f, 85f, 0f);
            door.m_SoundOpen = Make.Clip("WCDoorOpen");
            door.m_SoundClose = Make.Clip("WCDoorClose");

            GameObject floor = Make.Node("WCFloor", f, new Vector3(37.5f, y + 0.3f, 0f));
            floor.layer = Hospital.GroundLayer;
            // The booth floor is a 2 by 0.1 ground-layer box at x 36.5 to 38.5, held by the door
            // and disabled at start.
            door.m_WCFloor = Make.Box(floor, new Vector2(2f, 0.1f));
            door.m_WCFloor.enabled = false;
            GameObject trash = Device("WCTrash", f, new Vector3(38.4f, y + 0.3f, -1f), new Vector2(0.4f, 0.5f), typeof(WC_Trash));
            door.m_WCTrash = trash.GetComponent<BoxCollider2D>();
            // The trash box is a trigger. The door holds it, and it too starts disabled.
            door.m_WCTrash.isTrigger = true;
            door.m_WCTrash.enabled = false;

            GameObject toilet = Device("WCToilet", f, new Vector3(37.4f, y + 0.6f, -1f), new Vector2(0.8f, 0.5f), typeof(WCToiletToggle), typeof(Animator));
            WCToiletToggle lid = toilet.GetComponent<WCToiletToggle>();
            lid.m_Collider = toilet.GetComponent<BoxCollider2D>();
            // The toilet box is lowered 0.18 and shifted 0.1 left.
            lid.m_Collider.offset = new Vector2(-0.1f, -0.18f);
            GameObject seat = Make.Node("Seat", toilet.transform, new Vector3(0f, 0.5f, 0.05f), typeof(SnapperToiletSeat));
            // The seat box is made with Make.Box's third argument set to true. The lid holds it
            // disabled.
            lid.m_Snapper = Make.Box(seat, new Vector2(0.6f, 0.6f), true);
            lid.m_Snapper.enabled = false;
            SnapperToiletSeat toiletSeat = seat.GetComponent<SnapperToiletSeat>();
            toiletSeat.m_CanOrder = false;
            // The seat and the door refer to each other, through m_Door here and m_WCSeat below.
            toiletSeat.m_Door = door;
            toiletSeat.m_StateName = "Toilet";
            door.m_WCSeat = toiletSeat;
            // The Garbage shape is a hidden child of the toilet.
            lid.m_Garbage = Shape("Garbage", toilet.transform, new Vector3(0f, 0.2f, -0.1f), 0.2f);
            lid.m_Garbage.SetActive(false);
            lid.m_SoundOpen = Make.Clip("LidOpen");
            lid.m_SoundClose = Make.Clip("LidClose");

            WC_Flush flush = Device("WCFlush", f, new Vector3(37.9f, y + 1.6f, -1f), new Vector2(0.4f, 0.4f), typeof(WC_Flush)).GetComponent<WC_Flush>();
            // m_This is the flush's own renderer. The Pressed overlay sits 0.05 in front of it and
            // starts hidden.
            flush.m_This = flush.GetComponent<SpriteRenderer>();
            flush.m_Active = Make.Sprite(Shape("Pressed", flush.transform, new Vector3(0f, 0f, -0.05f), 0.4f));
            flush.m_Active.enabled = false;
            // Both water particles are children of the toilet, not of the flush, at 0.2 either
            // side of its centre.
            flush.m_WaterL = Particle("WaterL", toilet.transform, new Vector3(-0.2f, 0.2f, -0.1f));
            flush.m_WaterR = Particle("WaterR", toilet.transform, new Vector3(0.2f, 0.2f, -0.1f));

            // Column 7 on the 28.5 row gives x 36.9, just right of the door's node.
            WCLight light = Dev<WCLight>(f, Wall(3, 28.5f, 0, 7)).GetComponent<WCLight>();
            light.m_spriteOn = Shape("On", light.transform, new Vector3(0f, 0f, -0.1f));
            light.m_spriteOff = Shape("Off", light.transform, new Vector3(0f, 0f, -0.1f));
            light.m_spriteOn.SetActive(false);
            // Darkness is a child of the floor, centred on the booth at x 37.5. At z -3 it lies in
            // front of the door at -2: a 2.2 wide black sprite at 0.6 alpha.
            light.m_Darkness = Make.Node("Darkness", f, new Vector3(37.5f, y + 2f, -3f));
            Make.Sprite(light.m_Darkness, 2.2f).color = new Color(0f, 0f, 0f, 0.6f);
            light.m_SoundOn = Make.Clip("SwitchOn");
            light.m_SoundOff = Make.Clip("SwitchOff");

            // Column 5 puts the sink at x 34.5, with its Tap shape 0.3 above it.
            WC_Sink sink = Dev<WC_Sink>(f, Wall(3, 28.5f, 0, 5)).GetComponent<WC_Sink>();
            sink.m_On = Shape("Tap", sink.transform, new Vector3(0f, 0.3f, -0.1f), 0.2f);
            sink.m_Water = Particle("Water", sink.transform, new Vector3(0f, 0.1f, -0.1f));

            // f.Find succeeds because Dev named the dryer's node "HandDryer". The dryer is in
            // column 6, at x 35.7, and the wind is 0.4 below it.
            Dev<HandDryer>(f, Wall(3, 28.5f, 0, 6)).GetComponent<HandDryer>().m_Wind = Particle("Wind", f.Find("HandDryer"), new Vector3(0f, -0.4f, -0.1f));
        }

        /// <summary>Floor 3's other wall devices: the incubator on the floor, the fish tank, the surgery and
        /// dentist lamps, the eye board's plug and the resonance scanner's switch.</summary>
        static void Clinic(Transform f)
        {
            float y = Hospital.FloorRect(3).y + 3f;
            GameObject incubator = Make.Node("Incubator", f, new Vector3(28.9f, y, -1f));
            Make.Sprite(incubator, 1.8f);
            // The lid is a Device at the incubator's origin, so it gets its own box and sound. Its
            // box is shifted 0.28 right and 2 up.
            GameObject lidObject = Device("IncubatorLid", incubator.transform, Vector3.zero, new Vector2(1.8f, 1.3f), typeof(IncubatorLid), typeof(Animator));
            IncubatorLid lid = lidObject.GetComponent<IncubatorLid>();
            lid.m_Collider = lidObject.GetComponent<BoxCollider2D>();
            lid.m_Collider.offset = new Vector2(0.28f, 2f);
            lid.m_OpenSound = CustomSoundType.DoorsOpen;
            lid.m_CloseSound = CustomSoundType.DoorsClose;
            // The bed is 0.9 up inside the incubator. Its holder has depth ordering off and the
            // snap name "Baby".
            GameObject bed = Make.Node("Bed", incubator.transform, new Vector3(0f, 0.9f, 0.05f), typeof(IncubatorSnapperHolder));
            Make.Box(bed, new Vector2(1.2f, 0.4f), true);
            lid.m_Holder = bed.GetComponent<IncubatorSnapperHolder>();
            lid.m_Holder.m_CanOrder = false;
            lid.m_Holder.m_SnapName = "Baby";

            // The three fish take columns 0 to 2, at x 28.5, 29.7 and 30.9.
            GameObject mad = Dev<FishMad>(f, Wall(3, 28.5f, 0, 0), typeof(Animator));
            // The angry fish's particle is built with emission off and is not stored.
            Particle("Particle", mad.transform, new Vector3(0f, 0.3f, -0.1f), false);
            FishOctopus octopus = Dev<FishOctopus>(f, Wall(3, 28.5f, 0, 1), typeof(Animator)).GetComponent<FishOctopus>();
            octopus.m_Emitter = Particle("Ink", octopus.transform, Vector3.zero);
            octopus.m_Emitter2 = Particle("Bubbles", octopus.transform, new Vector3(0f, 0.3f, 0f));
            // The small fish's Animator is told to play "Idle" while the floor is being built.
            Dev<FishSmall>(f, Wall(3, 28.5f, 0, 2), typeof(Animator)).GetComponent<Animator>().Play("Idle");

            // The surgery lamp's light: a polygon from under the lamp to the circle it casts, kept in its box.
            SurgeryLamp surgery = Dev<SurgeryLamp>(f, Wall(3, 28.5f, 0, 3)).GetComponent<SurgeryLamp>();
            // The surgery lamp is in column 3, at x 32.1.
            Transform st = surgery.transform;
            surgery.m_RotatingElement = Shape("Arm", st, new Vector3(0f, 0.3f, -0.05f), 0.3f).transform;
            surgery.m_LightCircle = Shape("Circle", st, new Vector3(0f, -1.2f, -0.1f), 0.6f).transform;
            // Relative to the lamp, the clamp corners span x -1 to 1 and y -1.6 to -1. The circle
            // starts at y -1.2, inside that box, and m_Offset repeats this start.
            surgery.m_ClampPosMin = Make.Node("ClampMin", st, new Vector3(-1f, -1.6f, 0f)).transform;
            surgery.m_ClampPosMax = Make.Node("ClampMax", st, new Vector3(1f, -1f, 0f)).transform;
            surgery.m_Offset = new Vector3(0f, -1.2f, 0f);
            // The mesh is made from the points' world positions: its node stands at the floor's origin.
            surgery.m_Light = Make.Node("Light", f, new Vector3(0f, 0f, P(st).z - 0.05f), typeof(PolygonBuilding)).GetComponent<PolygonBuilding>();
            // The order left, right under the lamp, then right, left on the circle takes the four
            // points around a quad without crossing.
            surgery.m_Light.m_GroundVertexes.Add(Make.Node("L", st, new Vector3(-0.2f, -0.3f, 0f)).transform);
            surgery.m_Light.m_GroundVertexes.Add(Make.Node("R", st, new Vector3(0.2f, -0.3f, 0f)).transform);
            surgery.m_Light.m_GroundVertexes.Add(Make.Node("R", surgery.m_LightCircle, new Vector3(0.3f, 0f, 0f)).transform);
            surgery.m_Light.m_GroundVertexes.Add(Make.Node("L", surgery.m_LightCircle, new Vector3(-0.3f, 0f, 0f)).transform);
            surgery.m_SoundOn = Make.Clip("LampOn");
            surgery.m_SoundOff = Make.Clip("LampOff");
            // A looping hum plays from a child node named Sound.
            Sound(Make.Node("Sound", st), "LampHum").loop = true;

            GameObject plug = Dev<EyeBoardPowerPlug>(f, Wall(3, 28.5f, 0, 4), typeof(EyeBoardToggle));
            // EyeBoardToggle shares the plug's node and starts with m_On true. The ON shape starts
            // visible.
            plug.GetComponent<EyeBoardToggle>().m_On = true;
            Shape("ON", plug.transform, new Vector3(0f, 0.3f, -0.1f), 0.3f);
            plug.GetComponent<EyeBoardPowerPlug>().m_SoundOn = Make.Clip("PlugIn");
            plug.GetComponent<EyeBoardPowerPlug>().m_SoundOff = Make.Clip("PlugOut");

            // Column 8 gives x 28.5 + 9.6 = 38.1, the same x as Patient. The lamp is 9.2 above the
            // floor rectangle's y and the patient is 4 above it, so the target sits 5.2 straight
            // below.
            GameObject dentist = Dev<DentistLamp>(f, Wall(3, 28.5f, 0, 8), typeof(ObjectBottom));
            dentist.GetComponent<DentistLamp>().m_LookAtTarget = Make.Node("Patient", f, new Vector3(38.1f, y + 1f, 0f));

            // Row 1, column 0: x 28.5, y FloorRect(3).y + 8.0.
            Resonance(f, Wall(3, 28.5f, 1, 0));
        }

        /// <summary>The resonance scanner's switch, with the bed slide and the bed it works with.</summary>
        static void Resonance(Transform f, Vector3 p)
        {
            // m_Source is the source Device's Sound added, with the clip "ResonanceButton", and it
            // is set to loop.
            ResonanceButton b = Dev<ResonanceButton>(f, p, typeof(AudioController)).GetComponent<ResonanceButton>();
            b.m_Source = b.GetComponent<AudioSource>();
            b.m_Source.loop = true;
            b.m_LightsOn = Shape("LightsOn", b.transform, new Vector3(0f, 0.3f, -0.1f), 0.3f);
            b.m_LightsOff = Shape("LightsOff", b.transform, new Vector3(0f, 0.3f, -0.1f), 0.3f);
            // At start LightsOff and MonitorFace are shown, while LightsOn and MonitorLines are
            // hidden.
            b.m_LightsOn.SetActive(false);
            b.m_MonitorFace = Shape("MonitorFace", b.transform, new Vector3(0.6f, 0f, -0.1f), 0.3f);
            b.m_MonitorLines = Shape("MonitorLines", b.transform, new Vector3(0.6f, 0f, -0.1f), 0.3f);
            b.m_MonitorLines.SetActive(false);
            // A sprite colour tween on the LightsOn shape, with 0.6 passed to Make.Tween.
            b.m_Tween = Make.Tween<TweenSpriteColor>(b.m_LightsOn, 0.6f);
            b.m_Button = Shape("Button", b.transform, new Vector3(0f, -0.2f, -0.1f), 0.2f).transform;
            b.m_ButtonInitPosition = b.m_Button.localPosition;
            // The button moves 0.05 down from its rest position when pressed.
            b.m_ButtonPressPosition = b.m_Button.localPosition + new Vector3(0f, -0.05f, 0f);
            b.m_Beeps = Clips("Beep", 3);
            // The clips Beep0 to Beep2 share a separate source on a child named Beeps, whose own
            // clip is "Beep".
            b.m_BeepsSource = Sound(Make.Node("Beeps", b.transform), "Beep");

            // The slide goes one grid column right of the switch.
            GameObject slide = Device("ResonanceSlide", f, p + new Vector3(1.2f, 0f, 0f), Cell, typeof(ResonanceChairHorizontal), typeof(Animator));
            b.m_MoveButton = slide.GetComponent<ResonanceChairHorizontal>();
            b.m_MoveButton.m_Anim = slide.GetComponent<Animator>();
            b.m_MoveButton.m_AnimName = "ResosanceBedHorizontal";
            // The wiring runs both ways: the button holds the slide and the snapper; the slide
            // holds the button and the snapper; the snapper holds both.
            b.m_MoveButton.m_Resonance = b;
            // The bed hangs 0.5 below the slide. Its 0.6 by 0.2 box has depth ordering off and a
            // hidden Xray shape.
            GameObject bed = Make.Node("ResonanceBed", slide.transform, new Vector3(0f, -0.5f, 0.05f), typeof(ResonanceBedSnapper));
            Make.Box(bed, new Vector2(0.6f, 0.2f), true);
            b.m_Snapper = bed.GetComponent<ResonanceBedSnapper>();
            b.m_Snapper.m_CanOrder = false;
            b.m_Snapper.m_Resonance = b;
            b.m_Snapper.m_Button = b.m_MoveButton;
            b.m_Snapper.m_XraySprite = Shape("Xray", bed.transform, new Vector3(0f, 0f, -0.1f));
            b.m_Snapper.m_XraySprite.SetActive(false);
            b.m_MoveButton.m_Snapper = b.m_Snapper;
        }
    }
}
