// Floor 3, x 1..8: the storeroom, where items snap into holders (J09). On the floor: a bath with a
// spot for a character and one for a baby, a stretcher, and a parked van with a sliding door, a
// back seat (a bather sits on it), an inner bunk bed and a slot the stretcher goes into. Above them four
// shelves: (A) an incubator with a baby in it, a baby bed, two cups that stack, a plate and a
// cookie, a rice bowl; (B) a med kit and a medicine bag with what goes in them, a water machine and
// a glass, a magnet and a fridge door, a recycling bin; (C) a basket and an apple, a pot and a
// potato, a light box and an x-ray photo, a band-aid box and a band-aid, a ring stand and a ring, a
// shrimp and a pie; (D) a towel hook with a towel, a towel, a flag holder and a flag, a drip stand
// and a blood bag, diapers, pampers and a soother. Holders sit just behind what they take (z 0.3),
// character seats further back (z 1).
using System;
using UnityEngine;

namespace Player
{
    public class Storeroom : Room
    {
        /// <summary>The floor's ground top and the tops of the four shelves.</summary>
        public const float Ground = 34.5f, ShelfA = 37.9f, ShelfB = 39f, ShelfC = 40.1f, ShelfD = 41.1f;

        Hospital m_Hospital;
        Transform m_Room;

        public override void Build(Hospital h)
        {
            m_Hospital = h;
            m_Room = Make.Node("Storeroom", h.Floor(3).transform).transform;
            foreach (float y in new[] { ShelfA, ShelfB, ShelfC, ShelfD })
            {
                GameObject shelf = Make.Node("Shelf", m_Room, new Vector3(4.6f, y - 0.05f, 0.5f));
                shelf.layer = Hospital.GroundLayer;
                Make.Box(shelf, new Vector2(7.4f, 0.1f));
            }
            Bath();
            Van();
            Babies();
            Kitchen();
            Medicine();
            Boxes();
            Hooks();
        }

        /// <summary>An item resting with its bottom at pos: a GravityObject (or the given first
        /// component) and the rest of the components, with sprite, collider and foot line.</summary>
        GameObject Item(string name, Vector3 pos, Vector2 size, params Type[] components)
        {
            return Item(name, m_Room, pos, size, components);
        }

        static GameObject Item(string name, Transform parent, Vector3 pos, Vector2 size, params Type[] components)
        {
            return Make.Item(parent, name, pos + new Vector3(0f, size.y / 2f, 0f), size, false, components);
        }

        /// <summary>A holder: a trigger of the given size standing on pos (its place; local to the
        /// parent, if given), taking items with the tag (with none, its own kind of items).</summary>
        T Holder<T>(string name, Vector3 pos, Vector2 size, string tag, Transform parent = null) where T : SnapperHolder
        {
            GameObject go = Make.Node(name, parent ?? m_Room, pos, typeof(T));
            Make.Sprite(go, size.x);
            Make.Box(go, size, true).offset = new Vector2(0f, size.y / 2f);
            T holder = go.GetComponent<T>();
            if (tag != null) holder.m_SnapTags.Add(tag);
            holder.m_CanOrder = false;
            return holder;
        }

        static GameObject Child(string name, Transform parent, Vector3 local, float size, bool active = true)
        {
            GameObject go = Make.Node(name, parent, local);
            Make.Sprite(go, size);
            go.SetActive(active);
            return go;
        }

        static Material Material(string name) { return new Material(Shader.Find("Sprites/Default")) { name = name }; }

        /// <summary>A child with a mesh renderer and its own material (a liquid level, a mask).</summary>
        static Material Mesh(string name, Transform parent, float alpha)
        {
            GameObject go = Make.Node(name, parent, new Vector3(0f, 0f, -0.01f), typeof(MeshFilter), typeof(MeshRenderer));
            Material m = Material(name);
            m.SetFloat("_Alpha", alpha);
            go.GetComponent<MeshRenderer>().sharedMaterial = m;
            return m;
        }

        /// <summary>The bath takes a character or a baby, never both: whoever gets in first splashes.</summary>
        void Bath()
        {
            Transform bath = Make.Node("Bath", m_Room, new Vector3(1.9f, Ground, 1.2f)).transform;
            Make.Sprite(bath.gameObject, 2f);
            Make.Node("EffectPos", bath, new Vector3(0f, 0.8f, -0.5f));
            BathAnimationSnapperHolder person = Ward.Seat<BathAnimationSnapperHolder>(bath, "Tub", new Vector3(0f, 0.2f, -0.2f), "Bath", 1.4f);
            BabyBathSnapperHolder baby = Holder<BabyBathSnapperHolder>("BabyTub", new Vector3(0f, 0.3f, -0.9f), new Vector2(1f, 0.8f), "Baby", bath);
            baby.m_AnimationState = "Bath";
            baby.m_BabyEmotion = BabyEmotion.Smile;
            person.m_Other = baby;
            baby.m_Other = person;
        }

        /// <summary>The van (parked): its sliding door opens and shuts with a tap while no tool in it
        /// is held; with the door shut no one gets onto the back seat and no stretcher goes in, and
        /// whoever lies on the inner bed is locked in. The stretcher carries a lying patient.</summary>
        void Van()
        {
            GameObject van = Make.Node("Van", m_Room, new Vector3(6.5f, Ground, 1.5f), typeof(Ambulance));
            Make.Sprite(van, 3f);
            van.GetComponent<Ambulance>().m_InHospital = true;
            CarSlidingDoor door = Make.Node("Door", van.transform, new Vector3(-1.4f, 1.5f, -1f), typeof(Animator), typeof(AudioSource), typeof(CarSlidingDoor)).GetComponent<CarSlidingDoor>();
            Make.Sprite(door.gameObject, 1f);
            Make.Box(door.gameObject, new Vector2(0.5f, 2.6f));
            Ward.Source(door.gameObject, "Slide");
            door.m_CanOrder = false;
            door.m_Car = van.GetComponent<Ambulance>();
            door.m_SoundOpen = Make.Clip("DoorOpen");
            door.m_SoundClose = Make.Clip("DoorClose");

            // The inner bed is a bunk above the stretcher's place, clear of the back seat.
            CarBedAnimationSnapper bed = Ward.Seat<CarBedAnimationSnapper>(van.transform, "Bed", new Vector3(-0.8f, 2.5f, -0.5f), "Lay", 1f);
            door.m_StretchersInner = bed;
            bed.m_Door = door;
            SnapperBackSeat seat = Ward.Seat<SnapperBackSeat>(van.transform, "BackSeat", new Vector3(0.9f, 0.5f, -0.5f), "Sit", 0.8f);
            seat.m_Door = door;
            seat.m_SnapObject = Characters.Make(m_Hospital, "Bather", m_Room, new Vector3(7.4f, Ground + 0.5f + Characters.Height / 2f * Characters.GameScale, 0f)).GetComponent<Snapper>();
            SnapperStretchers slot = Holder<SnapperStretchers>("StretcherSlot", new Vector3(-0.6f, 0.1f, -1.2f), new Vector2(1.4f, 0.5f), "Stretcher", van.transform);
            slot.m_Door = door;

            GameObject mask = Item("Mask", van.transform, new Vector3(1.2f, 2.6f, -1.2f), new Vector2(0.3f, 0.3f), typeof(BreathMaskCar));
            mask.GetComponent<BreathMaskCar>().m_CanOrder = false;
            door.m_BreathMask = mask.GetComponent<BreathMaskCar>();
            GameObject shock = Make.Node("Defibrillator", van.transform, new Vector3(0.5f, 2.8f, -1.2f), typeof(InteractableObject));
            Make.Sprite(shock, 0.3f);
            Make.Box(shock, new Vector2(0.3f, 0.3f));
            door.m_Elektroshock = shock.GetComponent<InteractableObject>();
            door.m_Elektroshock.m_CanOrder = false;

            // The stretcher: a patient lies on it (in its own collider's shape) and rides with it.
            GameObject stretcher = Item("Stretcher", new Vector3(3.9f, Ground, 0f), new Vector2(1.6f, 0.4f), typeof(Stretchers), typeof(StrechersSnapper), typeof(StretchersAnimationSnapper));
            stretcher.tag = "Stretcher";
            Make.Box(stretcher, new Vector2(1.6f, 1.1f), true).offset = new Vector2(0f, 1.05f);
            StretchersAnimationSnapper onStretcher = stretcher.GetComponent<StretchersAnimationSnapper>();
            onStretcher.m_SnapTags.Add("Character");
            onStretcher.m_StateName2 = "StretcherLay";
            onStretcher.m_minDistance = 2.5f;
            onStretcher.m_SnapParent = Make.Node("Mattress", stretcher.transform, new Vector3(0f, 0.2f, -0.1f)).transform;
            onStretcher.m_MyOffset = new Vector3(0f, 0.2f, 0f);
            onStretcher.m_ColliderSettings = new Rect(0f, -0.25f, 0.8f, 0.3f);
        }

        /// <summary>The baby lies in the incubator (whose lid shuts it in); it takes diapers, pampers and
        /// a soother; the baby bed takes the diapers off.</summary>
        void Babies()
        {
            Baby baby = Characters.MakeBaby(m_Hospital, "Baby", m_Room, new Vector3(1.7f, ShelfA + 0.5f, 0f));
            DiapersSnapperHolder diapers = Holder<DiapersSnapperHolder>("DiapersHolder", new Vector3(0f, -0.35f, 0.01f), new Vector2(0.5f, 0.3f), "Diapers", baby.transform);
            diapers.m_Baby = baby;
            PampersSnapperHolder pampers = Holder<PampersSnapperHolder>("PampersHolder", new Vector3(0f, -0.2f, 0.01f), new Vector2(0.5f, 0.3f), "Pampers", baby.transform);
            pampers.m_Baby = baby;
            SootherSnapperHolder soother = Holder<SootherSnapperHolder>("SootherHolder", new Vector3(0f, 0.15f, 0.01f), new Vector2(0.2f, 0.2f), "Soother", baby.transform);
            soother.m_Baby = baby;
            soother.transform.localEulerAngles = new Vector3(0f, 0f, 10f);

            IncubatorSnapperHolder incubator = Holder<IncubatorSnapperHolder>("Incubator", new Vector3(1.7f, ShelfA, 0.3f), new Vector2(1f, 0.8f), "Baby");
            incubator.m_AnimationState = "Lay";
            incubator.m_BabyEmotion = BabyEmotion.Smile;
            incubator.m_Monitor = Child("Monitor", incubator.transform, new Vector3(0.4f, 1f, -0.1f), 0.3f);
            incubator.m_ScreenInfo = Child("ScreenInfo", incubator.transform, new Vector3(0.4f, 1f, -0.1f), 0.3f, false);
            incubator.m_SnapObject = baby.GetComponent<Snapper>();
            // The lid's collider shapes are those of a lid twice this size.
            GameObject lid = Make.Node("Lid", incubator.transform, new Vector3(0f, 0f, -0.8f), typeof(Animator), typeof(IncubatorLid));
            lid.transform.localScale = Vector3.one * 0.5f;
            IncubatorLid l = lid.GetComponent<IncubatorLid>();
            l.m_Collider = Make.Box(lid, new Vector2(1.8f, 1.3f));
            l.m_Collider.offset = new Vector2(0.28f, 2f);
            l.m_Holder = incubator;
            l.m_OpenSound = CustomSoundType.DoorsOpen;
            l.m_CloseSound = CustomSoundType.DoorsClose;
            l.m_CanOrder = false;
            incubator.m_Lid = l;

            BabySnapperHolder bed = Holder<BabySnapperHolder>("BabyBed", new Vector3(2.9f, ShelfA, 0.3f), new Vector2(0.9f, 0.6f), "Baby");
            bed.m_AnimationState = "Lay";
            bed.m_RemoveDiapers = true;

            GameObject nappy = Item("Diapers", new Vector3(6.4f, ShelfD, 0f), new Vector2(0.4f, 0.3f), typeof(Diapers), typeof(Snapper));
            nappy.tag = "Diapers";
            foreach (string look in new[] { "Pressed", "Packed" })
            {
                GameObject g = Child(look, nappy.transform, new Vector3(0f, 0f, 0.01f), 0.4f, look == "Packed");
                Make.Box(g, new Vector2(0.4f, 0.3f), true);
            }
            nappy.GetComponent<Diapers>().m_Baby = baby;
            Item("Pampers", new Vector3(7f, ShelfD, 0f), new Vector2(0.4f, 0.3f), typeof(GravityObject), typeof(Snapper)).tag = "Pampers";
            GameObject dummy = Item("Soother", new Vector3(7.6f, ShelfD, 0f), new Vector2(0.2f, 0.2f), typeof(SootherMount), typeof(Snapper), typeof(AudioSource));
            dummy.tag = "Soother";
            Ward.Source(dummy, "Suck");
            SootherMount sm = dummy.GetComponent<SootherMount>();
            sm.m_Tween = Make.Tween<TweenLocalPosition>(Make.Node("Ring", dummy.transform), 0.4f);
            sm.m_Tween.to = new Vector3(0f, 0.05f, 0f);
        }

        /// <summary>Cups stack on cups; the plate carries small things; toppings dropped on the rice
        /// show on it; the water machine fills a glass put under it.</summary>
        void Kitchen()
        {
            for (int i = 1; i <= 2; i++)
            {
                GameObject cup = Item("Cup" + i, new Vector3(4.7f + i * 0.5f, ShelfA, 0f), new Vector2(0.3f, 0.3f), typeof(PlaceSameObjetOnAnother));
                Make.Box(cup, new Vector2(0.3f, 0.3f), true);
                Make.Node("SnapPoint", cup.transform, new Vector3(0f, 0.25f, -0.05f));
            }
            // The plate: what is put on it lands on its top (a surface that rides with it).
            GameObject plate = Item("Plate", new Vector3(6.4f, ShelfA, 0f), new Vector2(0.6f, 0.1f), typeof(Plate));
            Make.Box(plate, new Vector2(0.6f, 0.4f), true).offset = new Vector2(0f, 0.2f);
            GameObject top = Make.Node("Surface", plate.transform, new Vector3(0f, 0.04f, 0f));
            top.layer = Hospital.GroundLayer;
            Make.Box(top, new Vector2(0.6f, 0.02f));
            Item("Cookie", new Vector3(7f, ShelfA, 0f), new Vector2(0.3f, 0.2f), typeof(GravityObject));

            GameObject rice = Make.Node("Rice", m_Room, new Vector3(7.9f, ShelfA + 0.2f, 0.3f), typeof(Rice));
            Make.Sprite(rice, 0.5f);
            Make.Box(rice, new Vector2(0.5f, 0.4f), true);
            foreach (string topping in new[] { "Cheese", "Shrims", "Brocol", "Mushroom" })
                Child(topping, rice.transform, new Vector3(0f, 0.1f, -0.1f), 0.3f, false);

            WaterMashineSnapperHolder machine = Holder<WaterMashineSnapperHolder>("WaterMachine", new Vector3(5f, ShelfB, 0.3f), new Vector2(0.5f, 0.5f), "Glass");
            machine.m_Animate = true;
            machine.m_AnimationSound = CustomSoundType.Bubbles;
            machine.m_FillSound = CustomSoundType.Water;
            machine.m_Particle = Ward.Particles("Stream", machine.transform);
            ParticleSystem.MainModule main = machine.m_Particle.main;
            main.startColor = new Color(0.6f, 0.8f, 1f);
            machine.m_Tween = Make.Tween<TweenScale>(Child("Bottle", machine.transform, new Vector3(0f, 1f, 0f), 0.4f), 1.5f);
            machine.m_Tween.from = Vector3.one;
            machine.m_Tween.to = new Vector3(1f, 0.9f, 1f);
            GameObject glass = Item("Glass", new Vector3(5.6f, ShelfB, 0f), new Vector2(0.3f, 0.4f), typeof(GravityObject), typeof(Snapper), typeof(LiquidContainer));
            glass.tag = "Glass";
            Mesh("PotWater", glass.transform, 0f);
        }

        /// <summary>The med kit opens and shuts with a tap and takes its tools in their own places while
        /// open; the medicine bag takes only its own medicine.</summary>
        void Medicine()
        {
            GameObject kit = Make.Node("MedKit", m_Room, new Vector3(1.8f, ShelfB + 0.25f, 0f), typeof(MedKit), typeof(AudioSource), typeof(MedKitMount));
            Make.Box(kit, new Vector2(0.7f, 0.5f));
            Make.Box(kit, new Vector2(0.7f, 0.5f), true);
            kit.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.25f, 0f);
            MedKit medKit = kit.GetComponent<MedKit>();
            medKit.m_CanOrder = false;
            medKit.m_MyOffset = new Vector3(0f, 0f, -0.1f);
            medKit.m_SoundOn = Make.Clip("KitOpen");
            medKit.m_SoundOff = Make.Clip("KitClose");
            Ward.Source(kit, "Kit");
            Make.Node("Top", Make.Node("TopScale", kit.transform, new Vector3(0f, 0.25f, -0.05f)).transform, typeof(Animator));
            Make.Box(Make.Node("TopCollider", kit.transform, new Vector3(0f, 0.25f, -0.06f)), new Vector2(0.7f, 0.1f));
            Make.Node("SnapParent", kit.transform, new Vector3(0f, 0f, -0.02f));
            MedKitMount mount = kit.GetComponent<MedKitMount>();
            mount.m_Type = MountType.RightHand;
            mount.m_MountObject = Child("Carried", kit.transform, Vector3.zero, 0.7f, false);
            mount.m_UnMountObjects = new[] { Child("Case", kit.transform, Vector3.zero, 0.7f) };

            GameObject syringe = Item("Syringe", new Vector3(2.5f, ShelfB, 0f), new Vector2(0.1f, 0.4f), typeof(GravityObject), typeof(InMedKitPosition));
            syringe.GetComponent<InMedKitPosition>().m_Offset = new Vector3(-0.2f, 0.05f, 0f);
            syringe.GetComponent<InMedKitPosition>().m_RotateOffset = new Vector3(0f, 0f, 90f);
            GameObject scope = Item("Stethoscope", new Vector3(2.9f, ShelfB, 0f), new Vector2(0.3f, 0.3f), typeof(GravityObject), typeof(InMedKitPositionHeartBeatTool), typeof(SwitchSpriteOnDown));
            scope.GetComponent<InMedKitPositionHeartBeatTool>().m_Offset = new Vector3(0.2f, 0.1f, 0f);
            scope.GetComponent<SwitchSpriteOnDown>().m_Sprite = Make.Blank(0.3f);

            MedicineBag bag = Holder<MedicineBag>("MedicineBag", new Vector3(3.6f, ShelfB, 0.3f), new Vector2(0.6f, 0.5f), null);
            GameObject pills = Item("Pills", new Vector3(4.1f, ShelfB, 0f), new Vector2(0.2f, 0.3f), typeof(GravityObject), typeof(InMedicineBagPosition));
            pills.GetComponent<InMedicineBagPosition>().m_Offset = new Vector3(0f, 0.1f, 0f);

            // The bin takes anything let go over it (characters too), so it stands where none reach.
            GameObject bin = Make.Node("RecyclingBin", m_Room, new Vector3(7.8f, ShelfB + 0.4f, 0.3f), typeof(RecyclingBin));
            Make.Sprite(bin, 0.7f);
            Make.Box(bin, new Vector2(0.7f, 0.8f), true);
            bin.GetComponent<RecyclingBin>().m_CanOrder = false;
            Make.Tween<TweenScale>(bin, 0.3f).to = new Vector3(1.1f, 0.9f, 1f);
            Make.Node("MovePosition", bin.transform, new Vector3(0f, 0.5f, -0.2f));
            Make.Node("MovePosition2", bin.transform, new Vector3(0f, 0f, 0.1f));
            Child("RecyclingBin", bin.transform, new Vector3(0f, 0f, -0.1f), 0.7f).AddComponent<Animation>();

            // The magnet mounts on the fridge door (by its tag) and comes off again; its place is its
            // top, above its shape, so the line to the door starts outside it.
            GameObject magnet = Make.Node("Magnet", m_Room, new Vector3(6.3f, ShelfB + 0.35f, 0f), typeof(MountOnly), typeof(GravityObject));
            Make.Sprite(magnet, 0.3f);
            Make.Box(magnet, new Vector2(0.3f, 0.3f)).offset = new Vector2(0f, -0.2f);
            magnet.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.35f, 0f);
            MountOnly m = magnet.GetComponent<MountOnly>();
            m.m_AvailableTags.Add("Fridge");
            m.m_IsUnmountable = true;
            m.m_Position = new Vector3(0f, 0.2f, -0.1f);
            GameObject fridge = Make.Node("FridgeDoor", m_Room, new Vector3(7f, ShelfB + 0.6f, 0.3f));
            fridge.tag = "Fridge";
            Make.Sprite(fridge, 0.8f);
            Make.Box(fridge, new Vector2(0.6f, 1f), true);
        }

        /// <summary>Boxes and baskets on the third shelf, each with what it takes beside it.</summary>
        void Boxes()
        {
            Holder<SnapperHolderDistance>("Basket", new Vector3(1.6f, ShelfC, 0.3f), new Vector2(0.6f, 0.4f), "Apple").m_MinDistance = 0.4f;
            Item("Apple", new Vector3(2.2f, ShelfC, 0f), new Vector2(0.3f, 0.3f), typeof(GravityObject), typeof(Snapper)).tag = "Apple";
            Holder<PotatoSnapper>("Pot", new Vector3(2.8f, ShelfC, 0.3f), new Vector2(0.5f, 0.4f), "Potato");
            Item("Potato", new Vector3(3.3f, ShelfC, 0f), new Vector2(0.3f, 0.2f), typeof(GravityObject), typeof(Snapper)).tag = "Potato";

            DocSnapper box = Holder<DocSnapper>("LightBox", new Vector3(3.9f, ShelfC, 0.3f), new Vector2(0.5f, 0.5f), "Photo");
            box.m_SnapSound = CustomSoundType.PaperSnap;
            Mesh("Mask", box.transform, 0f);
            GameObject photo = Item("Photo", new Vector3(4.4f, ShelfC, 0f), new Vector2(0.3f, 0.3f), typeof(GravityObject), typeof(Snapper));
            photo.tag = "Photo";
            Mesh("Mask", photo.transform, 0.7f);

            Holder<SnapperHolder>("BandAidBox", new Vector3(5f, ShelfC, 0.3f), new Vector2(0.5f, 0.3f), "BandAid");
            Item("BandAid", new Vector3(5.5f, ShelfC, 0f), new Vector2(0.3f, 0.1f), typeof(GravityObject), typeof(BandAidSnapper)).tag = "BandAid";

            // What is dropped on the rice bowl (on the shelf below) shows on the rice; the pie is too
            // big for the plate.
            Item("Shrimp", new Vector3(7.1f, ShelfC, 0f), new Vector2(0.3f, 0.2f), typeof(GravityObject));
            Item("BigPie", new Vector3(7.7f, ShelfC, 0f), new Vector2(0.6f, 0.2f), typeof(GravityObject));

            // The ring stand is a holder that takes nothing by itself: the ring marks it taken.
            Holder<SnapperHolder>("RingStand", new Vector3(6.1f, ShelfC, 0.3f), new Vector2(0.3f, 0.5f), null);
            GameObject ring = Make.Node("Ring", m_Room, new Vector3(6.6f, ShelfC + 0.35f, 0f), typeof(JeweleryMountOnly), typeof(GravityObject));
            Make.Sprite(ring, 0.2f);
            Make.Box(ring, new Vector2(0.25f, 0.25f)).offset = new Vector2(0f, -0.2f);
            ring.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.35f, 0f);
            JeweleryMountOnly j = ring.GetComponent<JeweleryMountOnly>();
            j.m_TargetName = "RingStand";
            j.m_IsUnmountable = true;
            j.m_Position = new Vector3(0f, 0.4f, -0.1f);
        }

        /// <summary>On the wall: the towel hook (a towel hangs on it; it sparkles when one is hung),
        /// the flag holder, which stands a flag upright, and the tilted drip stand.</summary>
        void Hooks()
        {
            SnapperHolder hook = Holder<SnapperHolder>("TowelHook", new Vector3(1.8f, ShelfD, 0.3f), new Vector2(0.4f, 0.4f), "Towel");
            hook.m_HasEffect = true;
            hook.m_Effect = ParticleType.MagicDust;
            for (int i = 1; i <= 2; i++)
            {
                GameObject towel = Item("Towel" + i, i == 1 ? hook.transform.position : new Vector3(2.5f, ShelfD, 0f), new Vector2(0.4f, 0.4f), typeof(GravityObject), typeof(TowelSnapper));
                towel.tag = "Towel";
                Child("Pressed", towel.transform, new Vector3(0f, 0f, -0.01f), 0.4f);
                Child("Ground", towel.transform, new Vector3(0f, 0f, -0.01f), 0.3f, false);
                if (i == 1) hook.m_SnapObject = towel.GetComponent<Snapper>();
            }

            Holder<SnapperHolderRotate>("FlagHolder", new Vector3(3.3f, ShelfD, 0.3f), new Vector2(0.3f, 0.4f), "Flag");
            GameObject flag = Item("Flag", new Vector3(3.9f, ShelfD, 0f), new Vector2(0.2f, 0.5f), typeof(GravityObject), typeof(FlagSnapper));
            flag.tag = "Flag";
            flag.transform.localEulerAngles = new Vector3(0f, 0f, 30f);

            RotatingSnapperHolder stand = Holder<RotatingSnapperHolder>("DripStand", new Vector3(5f, ShelfD, 0.3f), new Vector2(0.4f, 0.4f), "BloodBag");
            stand.transform.localEulerAngles = new Vector3(0f, 0f, 20f);
            stand.m_MyOffset = new Vector3(0f, 0.2f, -0.1f);
            GameObject blood = Item("BloodBag", new Vector3(5.7f, ShelfD, 0f), new Vector2(0.3f, 0.4f), typeof(GravityObject), typeof(BloodBag));
            blood.tag = "BloodBag";
            BloodBag b = blood.GetComponent<BloodBag>();
            b.m_StateUp = Child("Up", blood.transform, new Vector3(0f, 0f, -0.01f), 0.3f, false);
            b.m_StateDown = Child("Down", blood.transform, new Vector3(0f, 0f, -0.01f), 0.3f);
        }
    }
}
