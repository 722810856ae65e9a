// The character prefabs: a Character (and a Baby) built from the game's own classes with every child
// path and component the scripts look up on one. Art and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public static class Characters
    {
        /// <summary>The scale a character has in the hospital and in the selection panel
        /// (CharSelectionRefactor.MoveCharactersToGame / MoveCharacterToGUI).</summary>
        public const float GameScale = 3.92f, PanelScale = 2.5f;
        /// <summary>A character is 0.8 units tall at scale 1, its pivot at the middle.</summary>
        public const float Height = 0.8f;
        /// <summary>The hair trigger's own layer: the hair spray and dryer aim their rays at it past the
        /// body's collider (Character.SetLayerRecursively leaves other layers alone).</summary>
        public const int HairLayer = 11;

        const string Spine3 = "Body1/Spine1/Spine2/Spine3";

        /// <summary>
        /// A character under parent at a local position (the floors sit at the origin, so there it is
        /// the world position). In the hospital (inPanel false) it has GameScale, gravity and depth
        /// order; in the panel (inPanel true) it has PanelScale, m_InGUI and neither, as
        /// MoveCharacterToGUI leaves it. idleIndex -1 keeps the fixed idle pose (Start draws any other
        /// at random); upper/lower are clothes IDs (indexes into ClothesManager.m_Clothes, -1 none).
        /// </summary>
        public static Character Make(Hospital h, string name, Transform parent, Vector3 position, bool inPanel = false,
            int idleIndex = 0, int upper = -1, int lower = -1, bool sick = false, ConditionType condition = ConditionType.None)
        {
            // Character first: registrations go to the first InteractableObject (InteractableObject.AddEvent).
            GameObject go = Inactive(name, parent, position, typeof(Animator), typeof(Character), typeof(Snapper), typeof(SickMode));
            go.tag = "Character";
            go.transform.localScale = Vector3.one * (inPanel ? PanelScale : GameScale);
            Player.Make.Box(go, new Vector2(0.5f, Height));
            // The foot line is in world units (ObjectBottom adds it to the position unscaled).
            go.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -Height / 2f * GameScale, 0f);
            Animator animator = go.GetComponent<Animator>();
            // The controller's default states (Character.ProcessDragging bends only from layer 1's Idle).
            animator.Play("Idle", 0);
            animator.Play("Idle", 1);

            Character c = go.GetComponent<Character>();
            c.m_IdleIndex = idleIndex;
            c.m_ClothesUpperID = upper;
            c.m_ClothesLowerID = lower;
            c.m_EmotionSound = Sounds(Enum.GetNames(typeof(ExpressionType)));
            c.m_MouthSprites = Sprites(8);
            SickMode s = go.GetComponent<SickMode>();
            s.m_IsSick = sick;
            s.m_SickType = condition;

            Transform t = go.transform;
            Sprite("Body0", t, Vector3.zero, 0.5f);
            // The top of the head, which the height ruler slides to (HeightRulerSnapper).
            Player.Make.Node("HeightTop", t, new Vector3(0f, 0.45f, 0f));
            Sprite("Skirt", t, new Vector3(0f, -0.1f, 0f), 0.3f).SetActive(false);
            Trigger<CharacterTriggerBody>("BodyTrigger", t, new Vector3(0f, 0f, 0f), new Vector2(0.4f, 0.3f), MountType.Body, MountType.Necklace, MountType.Instrument);
            GameObject shoes = Player.Make.Node("ShoeTrigger", t, typeof(ShoeTrigger));

            Transform body = Player.Make.Node("Body1", t, new Vector3(0f, -0.1f, 0f)).transform;
            Sprite("BodySprite", body, new Vector3(0f, 0.1f, 0f), 0.3f);
            Sprite("BodySprite2", body, new Vector3(0f, -0.05f, 0f), 0.3f);
            Player.Make.Node("BodySkirt", body);
            Particles("WetParticle", body, new Vector3(0f, 0.2f, 0f));
            Transform[] feet = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                string side = i == 0 ? "Left" : "Right";
                float x = i == 0 ? -0.08f : 0.08f;
                Transform leg1 = Player.Make.Node(side + "Leg1 1", body, new Vector3(x, -0.05f, 0f)).transform;
                Sprite(side + "Sprite1", leg1, new Vector3(0f, -0.07f, 0f), 0.1f);
                Transform leg2 = Player.Make.Node(side + "Leg2 1", leg1, new Vector3(0f, -0.12f, 0f)).transform;
                Sprite(side + "Sprite2", leg2, new Vector3(0f, -0.06f, 0f), 0.1f);
                Transform leg3 = Player.Make.Node(side + "Leg3 1", leg2, new Vector3(0f, -0.12f, 0f)).transform;
                feet[i] = Sprite("Shoe", leg3, Vector3.zero, 0.1f).transform;
                // Leg slots: no "Left"/"Right" in the name, which CharacterTrigger.Start keeps for the hands.
                GameObject legTrigger = Trigger<CharacterTrigger>("LegTrigger" + side[0], leg2, new Vector3(0f, -0.06f, 0f), new Vector2(0.12f, 0.2f),
                    i == 0 ? MountType.LeftLeg : MountType.RightLeg);
                Player.Make.Node("Leg3", legTrigger.transform, new Vector3(0f, -0.06f, 0f));
            }
            shoes.GetComponent<ShoeTrigger>().m_CurrentShoe = new Shoes { m_LeftShoe = feet[0], m_RightShoe = feet[1] };

            Transform spine2 = Player.Make.Node("Spine2", Player.Make.Node("Spine1", body, new Vector3(0f, 0.05f, 0f)).transform, new Vector3(0f, 0.1f, 0f)).transform;
            Player.Make.Node("LogoPositions", spine2, new Vector3(0f, 0f, -0.01f));
            Transform spine3 = Player.Make.Node("Spine3", spine2, new Vector3(0f, 0.1f, 0f)).transform;
            for (int i = 0; i < 2; i++)
            {
                string side = i == 0 ? "Left" : "Right";
                float x = i == 0 ? -0.17f : 0.17f;
                Transform arm1 = Player.Make.Node(side + "Arm1 1", spine3, new Vector3(x, 0f, 0f)).transform;
                Sprite(side + "Sprite1", arm1, new Vector3(0f, -0.06f, 0f), 0.1f);
                Transform arm2 = Player.Make.Node(side + "Arm2 1", arm1, new Vector3(0f, -0.12f, 0f)).transform;
                Sprite(side + "Sprite2", arm2, new Vector3(0f, -0.05f, 0f), 0.1f);
                GameObject hand = Trigger<CharacterTriggerHand>(side + "Arm3 1", arm2, new Vector3(0f, -0.1f, 0f), new Vector2(0.15f, 0.15f),
                    i == 0 ? MountType.LeftHand : MountType.RightHand, MountType.BothHands, MountType.Gloves);
                Sprite("Hand", hand.transform, Vector3.zero, 0.08f);
            }

            // The head slot: hats, glasses (under its Eyes), beards and ear tools; the mouth (MouthOpen,
            // FillableMouth) sits on it with the soother slot below.
            GameObject head = Trigger<HatTrigger>("Head 1", spine3, new Vector3(0f, 0.15f, 0f), new Vector2(0.35f, 0.3f),
                MountType.Hat, MountType.Glasses, MountType.Beard, MountType.Ears);
            head.AddComponent<MouthOpen>().m_Character = c;
            head.AddComponent<FillableMouth>().m_IsMouth = true;
            foreach (OrderedObject o in head.GetComponents<OrderedObject>()) o.m_CanOrder = false;
            Transform eyes = Player.Make.Node("Eyes", head.transform, new Vector3(0f, 0.03f, 0f), typeof(Animator)).transform;
            Sprite("EyesOpen", eyes, Vector3.zero, 0.15f);
            GameObject mouth = Player.Make.Node("Mouth", head.transform, new Vector3(0f, -0.07f, 0f), typeof(Animator), typeof(CharacterMouth));
            Player.Make.Sprite(mouth, 0.08f);
            Particles("Particle_eating", mouth.transform, Vector3.zero);
            Transform hair = Player.Make.Node("Hair", head.transform, new Vector3(0f, 0.1f, 0f), typeof(Animator)).transform;
            Sprite("Hair1", hair, Vector3.zero, 0.3f);
            // The styles the dryer hood gives (HairDryer picks a child named "Afro..."), hidden until then.
            for (int i = 1; i <= 2; i++) Sprite("Afro" + i, hair, new Vector3(0f, 0.03f, 0f), 0.4f).SetActive(false);
            Player.Make.Box(Player.Make.Node("HairTrigger", head.transform, new Vector3(0f, 0.1f, 0.01f)), new Vector2(0.3f, 0.1f), true).gameObject.layer = HairLayer;
            Trigger<MouthToothTrigger>("SootherTrigger", head.transform, new Vector3(0f, -0.07f, 0f), new Vector2(0.1f, 0.08f), MountType.Mouth, MountType.Tooth);

            if (inPanel) SetInPanel(c);
            go.SetActive(true);
            return c;
        }

        /// <summary>A character in the selection panel: under CharSelection/Rig, in m_CharactersInGUI and
        /// m_Characters, at its slot (CharSelectionRefactor.Start places the row again).</summary>
        public static Character AddToPanel(Hospital h, string name, int idleIndex = 0, int upper = -1, int lower = -1)
        {
            CharSelectionRefactor s = h.m_AppScript.m_CharSelectionR;
            int slot = s.m_CharactersInGUI.Count;
            Character c = Make(h, name, s.transform.Find("Rig"), new Vector3(slot * s.m_CharacterPlacementSpace - 5f, -0.1f, 0f), true, idleIndex, upper, lower);
            s.m_CharactersInGUI.Add(c);
            s.m_Characters = s.m_CharactersInGUI.ToArray();
            return c;
        }

        /// <summary>What MoveCharacterToGUI sets: no gravity, no depth order, held in the panel.</summary>
        static void SetInPanel(Character c)
        {
            c.m_InGUI = true;
            c.m_UseGravity = false;
            c.m_CanOrderWhileDragging = false;
            foreach (OrderedObject o in c.GetComponents<OrderedObject>()) o.m_CanOrder = false;
        }

        /// <summary>
        /// A baby (Baby, a GravityObject; Snapper for the baby holders) under parent at a local position:
        /// BabyHead/Mouth carries the emotion Animator and BabyMouth, WetParticle sits on the root.
        /// </summary>
        public static Baby MakeBaby(Hospital h, string name, Transform parent, Vector3 position)
        {
            GameObject go = Inactive(name, parent, position, typeof(Animator), typeof(Baby), typeof(Snapper));
            go.tag = "Baby";
            Player.Make.Sprite(go, 1f);
            Player.Make.Box(go, new Vector2(0.8f, 1f));
            go.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.5f, 0f);
            Baby b = go.GetComponent<Baby>();
            b.m_EmotionSound = Sounds(Enum.GetNames(typeof(BabyEmotion)));
            b.m_MouthSprites = Sprites(4);
            Transform head = Player.Make.Node("BabyHead", go.transform, new Vector3(0f, 0.3f, 0f)).transform;
            GameObject mouth = Player.Make.Node("Mouth", head, new Vector3(0f, -0.1f, 0f), typeof(Animator), typeof(BabyMouth));
            Player.Make.Sprite(mouth, 0.1f);
            mouth.GetComponent<BabyMouth>().m_Baby = b;
            Particles("WetParticle", go.transform, Vector3.zero);
            go.SetActive(true);
            return b;
        }

        /// <summary>Built inactive and switched on when whole, so that a character made while the game
        /// runs wakes with its children and fields in place, as a scene's objects do.</summary>
        static GameObject Inactive(string name, Transform parent, Vector3 position, params Type[] components)
        {
            GameObject go = Player.Make.Node(name, parent, position);
            go.SetActive(false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>
        /// A slot: a trigger collider a little behind the character's own collider (so a touch picks
        /// the character), on the character's layer, kept out of depth ordering.
        /// </summary>
        static GameObject Trigger<T>(string name, Transform parent, Vector3 position, Vector2 size, params MountType[] types) where T : CharacterTrigger
        {
            GameObject go = Player.Make.Node(name, parent, position + new Vector3(0f, 0f, 0.01f), typeof(T));
            Player.Make.Box(go, size, true);
            T trigger = go.GetComponent<T>();
            trigger.m_CanOrder = false;
            trigger.m_AvailableTypes = new List<MountType>(types);
            return go;
        }

        static GameObject Sprite(string name, Transform parent, Vector3 position, float size)
        {
            GameObject go = Player.Make.Node(name, parent, position);
            Player.Make.Sprite(go, size);
            return go;
        }

        /// <summary>A particle system that plays without emitting until a script turns emission on.</summary>
        static void Particles(string name, Transform parent, Vector3 position)
        {
            ParticleSystem p = Player.Make.Node(name, parent, position, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            ParticleSystem.EmissionModule e = p.emission;
            e.enabled = false;
        }

        static List<SoundList> Sounds(string[] names)
        {
            List<SoundList> list = new List<SoundList>();
            foreach (string n in names)
                list.Add(new SoundList { m_Sounds = new List<AudioClip> { Player.Make.Clip(n) } });
            return list;
        }

        static Sprite[] Sprites(int count)
        {
            Sprite[] s = new Sprite[count];
            for (int i = 0; i < count; i++) s[i] = Player.Make.Blank(0.08f);
            return s;
        }
    }
}
