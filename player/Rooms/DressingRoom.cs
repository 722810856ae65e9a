// Floor 1, x 9..17: the dressing room ("DressingRoom" under Floor1). On the wall a clothes rail with
// hangers (three clothes and an empty hanger), the clothes machine with its logos and arrow buttons,
// and a cash machine; at the back the devices whose items are tethered to them (heart monitor and
// clip, breath machine and mask, drip stand and needle) and a desk phone; on the floor the things
// that go on a character (J13: hat, glasses, gloves, necklace, bandage, leg and arm casts, ear tool,
// soother, false teeth, bag, balloon, umbrella, smartphone, magazine, shaker, weights, guitar, hoop),
// a cast body to dress in, and a feather that makes a face laugh. Art and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public class DressingRoom : Room
    {
        /// <summary>A mounted item keeps its own size on a character (whose scale is GameScale).</summary>
        const float S = 1f / Characters.GameScale;
        const string LeftArm2 = "Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1";

        Transform m_Room;
        int m_Slot;

        public override void Build(Hospital h)
        {
            m_Room = Make.Node("DressingRoom", h.Floor(1).transform).transform;
            ClothesManager clothes = h.m_AppScript.m_Clothes;
            CharacterSelection.Clothes(clothes, "TShirt", BodyPart.Upper, false);
            CharacterSelection.Clothes(clothes, "Jeans", BodyPart.Lower, false);
            CharacterSelection.Clothes(clothes, "Overall", BodyPart.Full, false);
            CharacterSelection.Clothes(clothes, "CastBody", BodyPart.Full, false);
            Rail();
            LogoMachine();
            Devices();
            Items();
        }

        /// <summary>The rail: hangers slide along it between its ends; clothes hang below them.</summary>
        void Rail()
        {
            GameObject rail = Make.Node("Rail", m_Room, new Vector3(11.1f, 17.8f, 2f), typeof(ClothesHolderLine), typeof(AudioSource));
            AudioSource squeak = rail.GetComponent<AudioSource>();
            squeak.clip = Make.Clip("RailSqueak", 1f);
            squeak.loop = true;
            squeak.volume = 0f;
            squeak.enabled = false;
            ClothesHolderLine line = rail.GetComponent<ClothesHolderLine>();
            line.m_HolderStart = Make.Node("Start", rail.transform, new Vector3(-1.6f, 0f, 0f)).transform;
            line.m_HolderEnd = Make.Node("End", rail.transform, new Vector3(1.6f, 0f, 0f)).transform;
            string[] hung = { "TShirt", "Jeans", "Overall", null };
            for (int i = 0; i < hung.Length; i++)
            {
                // Hanger 0 sits nearest the end: the line keeps them ordered from end to start.
                GameObject hanger = Make.Node("Hanger" + i, rail.transform, new Vector3(1.2f - i * 0.9f, 0f, 0f),
                    typeof(ClothesSnapperHolder), typeof(MovingObject), typeof(Rigidbody2D), typeof(ObjectBottom));
                Make.Sprite(hanger, 0.5f);
                Make.Box(hanger, new Vector2(0.6f, 0.6f), true);
                // A hanger moves only along the rail (ClothesSnapperHolder.ActionStay), not freely.
                hanger.GetComponent<MovingObject>().m_CanDrag = false;
                ClothesSnapperHolder holder = hanger.GetComponent<ClothesSnapperHolder>();
                holder.m_SnapTags.Add("Clothes");
                holder.m_MyOffset = new Vector3(0f, -0.75f, 0f);
                if (hung[i] != null)
                    holder.m_SnapObject = Clothes<ClothesSnapper>(hung[i], new Vector3(hanger.transform.position.x, 16.85f, 1.9f), false);
                line.m_Holders.Add(holder);
            }
        }

        /// <summary>
        /// A piece of clothing: ClothesSnapper first (events go to the first InteractableObject), its
        /// worn look (sprite, polygon) and its packed look (ClothesPacked, box), both trigger shapes so
        /// that a character's body or a hanger meets them. Named like its catalogue entry.
        /// </summary>
        T Clothes<T>(string name, Vector3 position, bool packed) where T : ClothesSnapper
        {
            GameObject go = Make.Node(name, m_Room, position, typeof(T), typeof(GravityObject));
            go.tag = "Clothes";
            Make.Sprite(go, 0.8f);
            PolygonCollider2D worn = go.AddComponent<PolygonCollider2D>();
            worn.points = new[] { new Vector2(-0.4f, -0.4f), new Vector2(0.4f, -0.4f), new Vector2(0.4f, 0.4f), new Vector2(-0.4f, 0.4f) };
            worn.isTrigger = true;
            BoxCollider2D box = Make.Box(go, new Vector2(0.5f, 0.4f), true);
            GameObject pack = Make.Node("ClothesPacked", go.transform);
            Make.Sprite(pack, 0.5f);
            ObjectBottom bottom = go.GetComponent<ObjectBottom>();
            bottom.m_Center = new Vector3(0f, -0.2f, 0f);
            bottom.m_Width = 0.5f;
            worn.enabled = !packed;
            box.enabled = packed;
            go.GetComponent<SpriteRenderer>().enabled = !packed;
            pack.SetActive(packed);
            // Clothes on the floor settle at start, which packs them (ClothesSnapper's ground delegate).
            go.GetComponent<GravityObject>().m_DontUseGravityOnStart = !packed;
            return go.GetComponent<T>();
        }

        /// <summary>The clothes machine: its arrows scroll the shirts and slide the next logo in.</summary>
        void LogoMachine()
        {
            GameObject machine = Make.Node("ClothesMachine", m_Room, new Vector3(16f, 17.4f, 2f));
            Make.Sprite(machine, 1.6f);
            Make.Sprite(Make.Node("Shirts", machine.transform, new Vector3(0f, 0f, -0.05f)), 1.2f);
            GameObject logos = Make.Node("Logos", machine.transform, new Vector3(0f, 0f, -0.1f), typeof(ClothesMashineLogos));
            for (int i = 0; i < 4; i++)
            {
                GameObject logo = Make.Node("Logo" + i, logos.transform);
                Make.Sprite(logo, 0.4f);
                logo.SetActive(i == 0);
            }
            ClothesMashineLogos l = logos.GetComponent<ClothesMashineLogos>();
            Make.Button("Left", machine.transform, new Vector3(-0.6f, -0.9f, -0.1f)).onClick.AddListener(() => l.SwitchLogo(-1));
            Make.Button("Right", machine.transform, new Vector3(0.6f, -0.9f, -0.1f)).onClick.AddListener(() => l.SwitchLogo(1));
        }

        /// <summary>The devices at the back, each with its tethered item, the desk phone and the cash machine.</summary>
        void Devices()
        {
            GameObject monitor = Device("HeartMonitor", new Vector3(9.5f, 13.0f, 0f), new Vector2(0.6f, 0.9f), true);
            HeartBeatClip clip = Tethered<HeartBeatClip>("Clip", monitor, new Vector3(0.45f, 0.6f, -0.1f), MountType.LeftHand, "HeartMonitor");
            clip.m_HeartBeatLine = monitor.transform.Find("Line").gameObject;
            clip.m_NumbersTween = monitor.transform.Find("Numbers").gameObject;
            clip.m_HeartTween = monitor.transform.Find("Heart").gameObject;
            clip.m_HBAnimator = monitor.transform.Find("Line").GetComponent<Animator>();

            GameObject breath = Device("BreathMachine", new Vector3(10.3f, 13.0f, 0f), new Vector2(0.6f, 0.7f), false);
            Tethered<BreathMaskCar>("Mask", breath, new Vector3(0.4f, 0.5f, -0.1f), MountType.Mouth, "BreathMachine").m_Emotion = ExpressionType.Breath;

            // The drip's needle goes on the left forearm; the stand is tied to it while it is worn.
            GameObject stand = Device("DripStand", new Vector3(11.1f, 13.0f, 0f), new Vector2(0.4f, 1.6f), true);
            DripMount needle = Tethered<DripMount>("Needle", stand, new Vector3(0.35f, 0.5f, -0.1f), MountType.LeftHand, "Drip");
            needle.m_CustomParentPath = LeftArm2;
            needle.m_GravityObj = stand.GetComponent<GravityObject>();
            needle.m_HeartBeatLine = stand.transform.Find("Line").gameObject;
            needle.m_NumbersTween = stand.transform.Find("Numbers").gameObject;
            needle.m_HeartTween = stand.transform.Find("Heart").gameObject;

            // The desk phone: the handset is tethered to its base by the cord and goes back to it.
            GameObject phoneBase = Node("Phone", new Vector3(16.2f, 13.0f, 0f), 0.5f);
            PhoneTop handset = Item<PhoneTop>("Handset", new Vector3(16.2f, 13.3f, 0f), new Vector2(0.5f, 0.2f), MountType.BothHands);
            Make.Tween<TweenPosition>(handset.gameObject, 0.3f);
            handset.m_DownSprite = Make.Blank(0.5f);
            handset.m_UpSprite = Make.Blank(0.5f);
            handset.m_CenterObj = phoneBase.transform;
            handset.m_Radius = 3.5f;
            handset.m_LimitRadius = true;
            handset.m_AnimationStateName = "Phone";

            // The cash machine pays out notes; a note stacks on another or goes in a hand.
            GameObject atm = Node("ATM", new Vector3(16.7f, 15.4f, 1f), 0.8f, typeof(ATM), typeof(ObjectBottom));
            Make.Box(atm, new Vector2(0.8f, 0.8f));
            GameObject note = Make.Node("Note", atm.transform, new Vector3(0f, -0.5f, -0.1f), typeof(MoneyMountOnly), typeof(ArmsUpMount));
            note.tag = "Money";
            Make.Sprite(note, 0.3f);
            Make.Box(note, new Vector2(0.3f, 0.15f), true);
            note.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.075f, 0f);
            MoneyMountOnly money = note.GetComponent<MoneyMountOnly>();
            money.m_Sprites = new[] { Make.Blank(0.3f), Make.Blank(0.3f) };
            money.m_AvailableTags.Add("Money");
            money.m_Position = new Vector3(0.02f, 0.02f, -0.01f);
            money.m_Rotation = new Vector3(0f, 0f, 5f);
            ArmsUpMount hold = note.GetComponent<ArmsUpMount>();
            Pose(hold, MountType.BothHands);
            hold.m_DontUseGravityOnStart = false;
            note.SetActive(false);
            atm.GetComponent<ATM>().m_Money = money;
        }

        /// <summary>A wheeled device standing at the back, with the monitor visuals its item turns on.</summary>
        GameObject Device(string name, Vector3 bottom, Vector2 size, bool visuals)
        {
            GameObject go = Node(name, bottom + new Vector3(0f, size.y / 2f, 0f), Mathf.Max(size.x, size.y), typeof(GravityObject));
            Make.Box(go, size);
            go.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -size.y / 2f, 0f);
            if (visuals)
            {
                Make.Node("Line", go.transform, new Vector3(0f, 0.2f, -0.05f), typeof(Animator)).SetActive(false);
                Make.Node("Numbers", go.transform, new Vector3(0f, 0f, -0.05f), typeof(TextMesh)).SetActive(false);
                Make.Node("Heart", go.transform, new Vector3(0.2f, 0.2f, -0.05f)).SetActive(false);
            }
            return go;
        }

        /// <summary>An item on a device, kept within reach of it; let go unworn it goes back home.</summary>
        T Tethered<T>(string name, GameObject device, Vector3 local, MountType type, string group) where T : LimitedPositionMount
        {
            GameObject go = Make.Node(name, device.transform, local, typeof(T), typeof(AudioSource));
            Make.Sprite(go, 0.25f);
            Make.Box(go, new Vector2(0.25f, 0.25f));
            go.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.125f, 0f);
            Make.Tween<TweenLocalPosition>(go, 0.3f);
            AudioSource beep = go.GetComponent<AudioSource>();
            beep.playOnAwake = false;
            beep.loop = true;
            beep.clip = Make.Clip(name + "Sound", 1f);
            T m = go.GetComponent<T>();
            Pose(m, type);
            m.m_DisabledGravity = true;
            m.m_CanOrder = false;
            m.m_CenterObj = device.transform;
            m.m_Radius = 3.5f;
            m.m_LimitRadius = true;
            m.m_MovingParent = device.transform;
            m.m_MountGroup = group;
            return m;
        }

        void Items()
        {
            MountRefactor hat = Item<MountRefactor>("Hat", MountType.Hat);
            hat.m_Position = new Vector3(0f, 0.1f, -0.02f);
            hat.m_HasEffect = true;
            hat.m_EffectType = ParticleType.ClothesWear;

            Item<GlassesMount>("Glasses", MountType.Glasses);
            Item<GlovesMount>("Gloves", MountType.Gloves);
            GameObject sparkle = Make.Node("Particle", Item<JeweleryMount>("Necklace", MountType.Necklace).transform, typeof(ParticleSystem));
            sparkle.transform.localPosition = new Vector3(0f, 0f, -0.01f);

            BandageMount bandage = Item<BandageMount>("Bandage", MountType.Hat);
            bandage.m_MountSprite = Make.Blank(0.4f);
            bandage.m_HealingType = ConditionType.BrokenHead;
            bandage.m_Emotion = ExpressionType.Smile;
            bandage.m_HasMountSound = true;
            bandage.m_SoundType = CustomSoundType.SnapSound;

            LegCastMount leg = Item<LegCastMount>("LegCast", MountType.RightLeg);
            leg.m_HealingType = ConditionType.BrokenLegRight;
            leg.m_FootPosition = new Vector3(0f, -0.02f, -0.01f);
            Make.Sprite(Make.Node("Cast_Leg_R2", leg.transform, new Vector3(0f, -0.15f, -0.01f)), 0.2f);

            // The arm cast is made for the right arm: worn on the left it heals the left arm.
            AnimatingMirrorMount arm = Item<AnimatingMirrorMount>("ArmCast", MountType.BothHands);
            arm.m_AnimationStateName = "ArmCast";
            arm.m_HealingType = ConditionType.BrokenArm;
            arm.m_MirrorHealing = ConditionType.BrokenArmRight;
            arm.m_FlipHandSprite = true;

            EarTool ear = Item<EarTool>("EarTool", MountType.Ears);
            GameObject light = Make.Node("Light", ear.transform, new Vector3(0.1f, 0f, -0.01f));
            Make.Sprite(light, 0.1f);
            light.SetActive(false);
            ear.m_Light = light;

            SootherMount soother = Item<SootherMount>("Soother", MountType.Mouth, typeof(AudioSource));
            soother.GetComponent<AudioSource>().playOnAwake = false;
            soother.GetComponent<AudioSource>().clip = Make.Clip("Suck");
            GameObject bob = Make.Node("Bob", soother.transform);
            Make.Sprite(bob, 0.15f);
            TweenLocalPosition suck = Make.Tween<TweenLocalPosition>(bob, 0.4f);
            suck.to = new Vector3(0f, 0.02f, 0f);
            soother.m_Tween = suck;

            ToothMount teeth = Item<ToothMount>("Teeth", MountType.Tooth);
            teeth.m_MouthSprites = new Sprite[8];
            for (int i = 0; i < teeth.m_MouthSprites.Length; i++) teeth.m_MouthSprites[i] = Make.Blank(0.08f);

            MountToOtherHand bag = Item<MountToOtherHand>("Bag", MountType.BothHands);
            bag.m_HandType = MountToOtherHand.HandType.Left;
            bag.m_AnimationStateName = "Bag";

            Item<ArmsUpMount>("Balloon", MountType.BothHands);
            CustomArmsUpMount umbrella = Item<CustomArmsUpMount>("Umbrella", MountType.BothHands);
            umbrella.m_CPosition = new Vector3(0.02f, 0.1f, -0.02f);
            umbrella.m_CRotation = new Vector3(0f, 0f, -10f);
            umbrella.m_CScale = Vector3.one * S;

            Smartphone phone = Item<Smartphone>("Smartphone", MountType.BothHands);
            phone.m_Sprites = Sprites(phone.transform, 2);
            phone.m_AnimationStateName = "Phone";
            Magazine magazine = Item<Magazine>("Magazine", MountType.BothHands);
            magazine.m_Sprites = Sprites(magazine.transform, 3);
            magazine.m_AnimationStateName = "Read";
            ShakerMount shaker = Item<ShakerMount>("Shaker", MountType.BothHands, typeof(AudioSource));
            shaker.GetComponent<AudioSource>().playOnAwake = false;
            shaker.m_MountSound = Make.Clip("Shake");
            shaker.m_AnimationStateName = "Shake";

            // The weights go in both hands, the hoop round the body, the guitar across it.
            WeightLiftingMount weights = Item<WeightLiftingMount>("Weights", MountType.Body);
            weights.m_AnimationStateName = "Weights";
            weights.m_LockingAnimation = true;
            Make.Sprite(Make.Node("Weights2", weights.transform, new Vector3(-0.3f, 0f, 0f)), 0.3f);
            Circle hoop = Item<Circle>("Hoop", MountType.Body, typeof(Animator), typeof(AudioSource));
            hoop.GetComponent<AudioSource>().playOnAwake = false;
            hoop.GetComponent<AudioSource>().clip = Make.Clip("Hoop");
            hoop.m_AnimationStateName = "Hoop";
            hoop.m_LockAnimation = true;
            AnimatingMount guitar = Item<AnimatingMount>("Guitar", MountType.Instrument);
            guitar.m_AnimationStateName = "Guitar";

            // Held to a face, the feather tickles: a laugh with closed eyes.
            GameObject feather = Thing("Feather", new Vector2(0.2f, 0.4f), typeof(GravityObject), typeof(EmotionOnTrigger));
            feather.GetComponent<EmotionOnTrigger>().m_Emotion = ExpressionType.Laugh;
            feather.GetComponent<EmotionOnTrigger>().m_CloseEyes = true;

            CastClothesSnapper cast = Clothes<CastClothesSnapper>("CastBody", Slot() + new Vector3(0f, 0.2f, 0f), true);
            Transform parts = Make.Node("Parts", cast.transform).transform;
            foreach (string part in new[] { "Head", "LeftHand", "RightHand", "LeftFoot", "RightFoot" })
                Make.Sprite(Make.Node(part, parts, new Vector3(0f, 0f, -0.01f)), 0.2f);
            parts.gameObject.SetActive(false);
        }

        /// <summary>The next free spot on the floor: three rows in front, from x 12.2 rightwards.</summary>
        Vector3 Slot()
        {
            int i = m_Slot++;
            return new Vector3(12.2f + (i / 3) * 0.6f, 10.7f + (i % 3) * 0.7f, 0f);
        }

        GameObject Thing(string name, Vector2 size, params Type[] components)
        {
            Vector3 bottom = Slot();
            GameObject go = Node(name, bottom + new Vector3(0f, size.y / 2f, 0f), Mathf.Max(size.x, size.y), components);
            Make.Box(go, size);
            go.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -size.y / 2f, 0f);
            go.GetComponent<ObjectBottom>().m_Width = size.x;
            return go;
        }

        /// <summary>A thing that goes on a character, on the next floor spot, in its worn pose.</summary>
        T Item<T>(string name, MountType type, params Type[] more) where T : MountRefactor
        {
            List<Type> components = new List<Type> { typeof(T) };
            components.AddRange(more);
            T m = Thing(name, new Vector2(0.35f, 0.35f), components.ToArray()).GetComponent<T>();
            Pose(m, type);
            return m;
        }

        T Item<T>(string name, Vector3 position, Vector2 size, MountType type) where T : MountRefactor
        {
            GameObject go = Node(name, position, Mathf.Max(size.x, size.y), typeof(T));
            Make.Box(go, size);
            go.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -size.y / 2f, 0f);
            T m = go.GetComponent<T>();
            Pose(m, type);
            return m;
        }

        /// <summary>The slot type and the pose on it (what the item's editor sets): in front of the
        /// slot, at its own size.</summary>
        static void Pose(MountRefactor m, MountType type)
        {
            // Unset strings are empty, as a scene saves them.
            m.m_CustomParentPath = string.Empty;
            if (m is AnimatingMount a) a.m_AnimationStateName = string.Empty;
            m.m_Type = type;
            // Mirrored items are posed for the other side: both sides negate y and z.
            m.m_Position = new Vector3(0f, 0f, m is AnimatingMirrorMount ? 0.02f : -0.02f);
            m.m_Rotation = new Vector3(0f, 0f, 15f);
            m.m_Scale = Vector3.one * S;
        }

        GameObject Node(string name, Vector3 position, float size, params Type[] components)
        {
            GameObject go = Make.Node(name, m_Room, position, components);
            Make.Sprite(go, size);
            return go;
        }

        static SpriteRenderer[] Sprites(Transform parent, int count)
        {
            SpriteRenderer[] s = new SpriteRenderer[count];
            for (int i = 0; i < count; i++) s[i] = Make.Sprite(Make.Node("Sprite" + i, parent), 0.35f);
            return s;
        }
    }
}
