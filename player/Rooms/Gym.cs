// Floor 3, x 10..18 (the robot parks at 9.5): the gym's measuring and grooming corner (J24, J25). A
// height ruler with its stand, sliding top and bar; scales with a character pad and a baby pad under
// one display; a visitor and a baby; a hair salon chair with its dryer hood; a hand dryer, hair spray
// and perfume, a towel, a toothbrush and toothpaste, a pen and a paper on the wall; a baby bath; dirt
// that appears at random spots, fallen leaves and a broom. Sounds and art are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public class Gym : Room
    {
        /// <summary>The floor line of the ruler's stand and the reading's top: 2.00 four units above it.</summary>
        public const float StandY = 33.6f, RulerX = 10.5f;

        Transform m_Room;

        public override void Build(Hospital h)
        {
            m_Room = Make.Node("Gym", h.Floor(3).transform).transform;
            Characters.Make(h, "Visitor", m_Room, new Vector3(14.7f, 32.6f + Characters.Height / 2f * Characters.GameScale, 0f));
            Characters.MakeBaby(h, "Baby", m_Room, new Vector3(16.3f, 32.7f, 0f));
            BuildRuler();
            BuildScales();
            BuildSalon();
            BuildBath();
            BuildWallItems(h);
            BuildDirt(h);
        }

        void BuildRuler()
        {
            // The sliding top: dragged up and down the ruler, it shows the height of its line.
            GameObject top = Thing("RulerTop", m_Room, new Vector3(RulerX, StandY + 4f, 0f), new Vector2(0.6f, 0.2f), typeof(HeightRuler), typeof(ObjectBottom), typeof(AudioSource));
            HeightRuler ruler = top.GetComponent<HeightRuler>();
            ruler.m_LimitBorder = true;
            ruler.m_MinXY = new Vector2(RulerX, StandY);
            ruler.m_MaxXY = new Vector2(RulerX, StandY + 4f);
            ruler.m_Text = Make.Node("Text", top.transform, new Vector3(0.5f, 0f, -0.1f), typeof(TextMesh)).GetComponent<TextMesh>();
            Source(top, "RulerSlide", true).enabled = false;
            TweenTextMeshColor flash = Make.Tween<TweenTextMeshColor>(ruler.m_Text.gameObject, 0.5f);
            flash.from = Color.red;
            flash.to = Color.white;

            // The stand in front of it takes a character and slides the top to its head.
            GameObject stand = Trigger("RulerStand", new Vector3(RulerX + 0.7f, StandY, 0f), new Vector2(1f, 3f), typeof(HeightRulerSnapper));
            HeightRulerSnapper snapper = stand.GetComponent<HeightRulerSnapper>();
            Holder(snapper, "Character");
            snapper.m_HeightTop = ruler;

            // The bar: a tap flashes the reading with a sound, unless someone stands there.
            GameObject bar = Thing("RulerBar", m_Room, new Vector3(RulerX, StandY + 2f, 0.5f), new Vector2(0.3f, 4f), typeof(HeightBarInteraction), typeof(AudioSource));
            bar.GetComponent<HeightBarInteraction>().m_CanOrder = false;
            bar.GetComponent<HeightBarInteraction>().m_HeightSnapper = snapper;
            bar.GetComponent<HeightBarInteraction>().m_Tween = flash;
            Source(bar, "RulerBeep", false);
        }

        void BuildScales()
        {
            // The platform reads a little while pressed; its pads weigh a character or a baby, one at a
            // time, and the display counts to the weight.
            GameObject scales = Thing("Scales", m_Room, new Vector3(13.2f, 33.4f, 0f), new Vector2(1.6f, 0.2f), typeof(ScalesInteraction), typeof(ObjectBottom));
            scales.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.1f, 0f);
            GameObject plate = Make.Node("Plate", scales.transform, new Vector3(0f, 0.1f, -0.05f));
            Make.Sprite(plate, 1.5f);
            TweenLocalPosition sink = Make.Tween<TweenLocalPosition>(plate, 0.2f);
            sink.from = plate.transform.localPosition;
            sink.to = plate.transform.localPosition + new Vector3(0f, -0.05f, 0f);
            GameObject display = Make.Node("ScalesDisplay", m_Room, new Vector3(13.2f, 37.2f, 4f), typeof(TextMesh));
            TextMesh text = display.GetComponent<TextMesh>();
            TweenTextNumber count = Make.Tween<TweenTextNumber>(display, 1f);

            ScalesInteraction press = scales.GetComponent<ScalesInteraction>();
            press.m_Text = text;
            press.m_TextTween = count;
            press.m_UseTween = true;
            press.m_AnimationTween = sink;

            ScalesCharSnapperHolder pad = Trigger("CharacterPad", new Vector3(-0.35f, 0.1f, 5f), new Vector2(0.8f, 2.5f), typeof(ScalesCharSnapperHolder), scales.transform).GetComponent<ScalesCharSnapperHolder>();
            Holder(pad, "Character");
            pad.m_StateName = "Stand";
            pad.m_SnapperParent = scales;
            pad.m_Text = text;
            pad.m_TextTween = count;
            pad.m_UseTween = true;
            pad.m_AnimationTween = sink;

            ScalesSnapperHolder babyPad = Trigger("BabyPad", new Vector3(0.45f, 0.1f, 5f), new Vector2(0.6f, 1f), typeof(ScalesSnapperHolder), scales.transform).GetComponent<ScalesSnapperHolder>();
            Holder(babyPad, "Baby");
            babyPad.m_AnimationState = "Sit";
            babyPad.m_RandomValues = new Vector2(3f, 5f);
            babyPad.m_SnapperParent = scales;
            babyPad.m_Text = text;
            babyPad.m_TextTween = count;
            babyPad.m_UseTween = true;
            babyPad.m_AnimationTween = sink;
        }

        void BuildSalon()
        {
            // The salon chair and the dryer hood over it: a click lowers the hood, which styles the
            // seated character's hair and rises again.
            Transform salon = Make.Node("Salon", m_Room, new Vector3(16.2f, 34.4f, 0f)).transform;
            Make.Sprite(Make.Node("ChairSprite", salon, new Vector3(0f, 0.5f, 1f)), 1f);
            ChairDryer chair = Trigger("DryerChair", Vector3.zero, new Vector2(1f, 2.6f), typeof(ChairDryer), salon).GetComponent<ChairDryer>();
            Holder(chair, "Character");
            chair.m_StateName = "Sit";
            GameObject hood = Thing("DryerHood", salon, new Vector3(0f, 4f, -1f), new Vector2(1.2f, 0.8f), typeof(HairDryer));
            HairDryer dryer = hood.GetComponent<HairDryer>();
            dryer.m_CanOrder = false;
            dryer.m_LoweredPosition = new Vector3(0f, 3.4f, -1f);
            dryer.m_Chair = chair;
            dryer.m_Sound = CustomSoundType.Bubbles;
            dryer.m_Emotion = ExpressionType.Smile;
            Make.Tween<TweenLocalPosition>(hood, 0.5f);
            Particles("Particle", hood.transform);
            Particles("Particle2", hood.transform);
        }

        void BuildBath()
        {
            // A tap on the empty bath splashes; the baby sits in it.
            GameObject bath = Thing("BabyBath", m_Room, new Vector3(17.6f, 33f, 0f), new Vector2(1.4f, 0.7f), typeof(BabyBathInteraction), typeof(ObjectBottom), typeof(AudioSource));
            bath.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.35f, 0f);
            Source(bath, "Splash", false);
            BabySnapperHolder seat = Trigger("BathSeat", new Vector3(0f, 0.1f, 5f), new Vector2(0.8f, 0.8f), typeof(BabySnapperHolder), bath.transform).GetComponent<BabySnapperHolder>();
            Holder(seat, "Baby");
            seat.m_AnimationState = "Bath";
        }

        void BuildWallItems(Hospital h)
        {
            // The pen writes on the paper: it wears the paper's mask away.
            GameObject pen = Item("Pen", new Vector3(11.3f, 36.8f, 0f), new Vector2(0.15f, 0.6f), typeof(Pen), typeof(GravityObject), typeof(AudioSource));
            Source(pen, "Scribble", true).enabled = false;
            GameObject paper = Item("Paper", new Vector3(12.1f, 36.8f, 0f), new Vector2(0.8f, 1f), typeof(GravityObject));
            paper.tag = "Doc";
            paper.GetComponent<BoxCollider2D>().isTrigger = true;
            GameObject mask = Make.Node("Mask", paper.transform, new Vector3(0f, 0f, -0.01f), typeof(MeshFilter), typeof(MeshRenderer));
            mask.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default")) { name = "NoteMask" };
            mask.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_Alpha", 1f);

            // Held items that aim at the hair (its own layer) or at a character (Default); they sit on the
            // Dragged layer, out of their own rays.
            HairSpray spray = Item("HairSpray", new Vector3(13.6f, 36.6f, 0f), new Vector2(0.25f, 0.5f), typeof(HairSpray), typeof(AudioSource)).GetComponent<HairSpray>();
            spray.m_Color = new Color(1f, 0.4f, 0.7f);
            spray.m_CharacterLayer = 1 << Characters.HairLayer;
            Hand(spray, "Particle_spray", "Spray");
            Parfume perfume = Item("Perfume", new Vector3(14.1f, 36.6f, 0f), new Vector2(0.3f, 0.4f), typeof(Parfume), typeof(AudioSource)).GetComponent<Parfume>();
            perfume.m_SprayEmotion = ExpressionType.Smile;
            perfume.m_CharacterLayer = 1 << (int)Layers.Default;
            perfume.m_Loop = true;
            Hand(perfume, "Particle_flow", "Perfume");
            HairDryerMovable blower = Item("HandDryer", new Vector3(14.6f, 36.9f, 0f), new Vector2(0.5f, 0.4f), typeof(HairDryerMovable), typeof(AudioSource)).GetComponent<HairDryerMovable>();
            blower.m_SprayEmotion = ExpressionType.Smile;
            blower.m_CharacterLayer = 1 << Characters.HairLayer;
            Hand(blower, "Particle_flow", "Blow");

            // The towel dries a wet character or baby it is rubbed on (its collider meets theirs as a
            // trigger) and, like the broom, wipes dirt ("Clean").
            GameObject towel = Item("Towel", new Vector3(16.9f, 36.8f, 0f), new Vector2(0.8f, 0.5f), typeof(Towel), typeof(GravityObject), typeof(AudioSource));
            towel.tag = "Clean";
            towel.GetComponent<BoxCollider2D>().isTrigger = true;
            Source(towel, "Rub", true).enabled = false;
            Towel t = towel.GetComponent<Towel>();
            t.m_CleanSound = Source(Make.Node("CleanSound", towel.transform, typeof(AudioSource)), "Clean", false);
            t.m_Particle = Make.Node("TowelPuff", h.m_Prefabs, typeof(ParticleSystem));

            // The toothbrush foams while it has paste; the tube puts paste back on it.
            GameObject brush = Item("ToothBrush", new Vector3(17.5f, 36.2f, 0f), new Vector2(0.5f, 0.15f), typeof(ToothBrush), typeof(GravityObject), typeof(AudioSource));
            brush.tag = "ToothBrush";
            Source(brush, "Brushing", true).enabled = false;
            Make.Sprite(Make.Node("toothpaste", brush.transform, new Vector3(0.15f, 0.1f, -0.01f)), 0.15f);
            Particles("ToothBrush_Particle", brush.transform);
            Item("Toothpaste", new Vector3(17.95f, 36.2f, 0f), new Vector2(0.2f, 0.5f), typeof(Toothpaste), typeof(GravityObject)).GetComponent<BoxCollider2D>().isTrigger = true;

            GameObject broom = Item("Broom", new Vector3(18.3f, 35.5f, 0f), new Vector2(0.4f, 2f), typeof(Broom), typeof(GravityObject), typeof(AudioSource));
            broom.tag = "Clean";
            Source(broom, "Sweep", true);
        }

        void BuildDirt(Hospital h)
        {
            // Stains appear at three of the spots each time the floor is shown (where the last ones were
            // cleaned); leaves lie about for the broom.
            GameObject stain = Make.Node("Stain", h.m_Prefabs);
            Make.Sprite(stain, 0.6f);
            Make.Box(Make.Node("Dirt", stain.transform, typeof(Dirt)), new Vector2(0.6f, 0.4f), true);
            GameObject spots = Make.Node("DirtSpots", m_Room, typeof(DirtPositions));
            float[] xs = { 11.2f, 13.3f, 15.4f, 17.3f };
            List<Transform> positions = new List<Transform>();
            for (int i = 0; i < xs.Length; i++)
                positions.Add(Make.Node("Spot" + i, spots.transform, new Vector3(xs[i], 32.2f - i % 2 * 0.2f, 1f)).transform);
            DirtPositions dirt = spots.GetComponent<DirtPositions>();
            dirt.m_Positions = positions.ToArray();
            dirt.m_DirtReference = stain;
            for (int i = 0; i < 2; i++)
            {
                GameObject leaf = Make.Node("Fallen", m_Room, new Vector3(13.4f + i * 0.5f, 32f - i * 0.1f, 1f));
                Make.Sprite(leaf, 0.3f);
                Make.Box(leaf, new Vector2(0.3f, 0.2f), true);
            }
        }

        /// <summary>A held item of the ArmsUp kind: its particle child, its sound, held in the right hand.</summary>
        static void Hand(ArmsUpMount item, string particle, string sound)
        {
            item.gameObject.layer = (int)Layers.Dragged;
            item.m_Type = MountType.RightHand;
            Particles(particle, item.transform);
            Source(item.gameObject, sound, true);
        }

        /// <summary>A holder: a trigger that takes the given tag, reached within 2.5 of its foot line
        /// (a character's middle is 1.6 above its feet).</summary>
        static void Holder(SnapperHolder holder, string tag)
        {
            holder.m_SnapTags = new List<string> { tag };
            holder.m_minDistance = 2.5f;
        }

        /// <summary>A trigger area whose foot line is at position, under the room or a parent, out of
        /// depth order and behind what stands in front of it (so a touch there takes the thing).</summary>
        GameObject Trigger(string name, Vector3 position, Vector2 size, Type holder, Transform parent = null)
        {
            GameObject go = Make.Node(name, parent ?? m_Room, position, holder);
            Make.Box(go, size, true).offset = new Vector2(0f, size.y / 2f);
            go.GetComponent<InteractableObject>().m_CanOrder = false;
            return go;
        }

        /// <summary>An object with a blank sprite and a box collider.</summary>
        static GameObject Thing(string name, Transform parent, Vector3 position, Vector2 size, params Type[] components)
        {
            GameObject go = Make.Node(name, parent, position, components);
            Make.Sprite(go, Mathf.Max(size.x, size.y));
            Make.Box(go, size);
            return go;
        }

        /// <summary>A movable item, its bottom at its collider's lower edge.</summary>
        GameObject Item(string name, Vector3 position, Vector2 size, params Type[] components)
        {
            return Make.Item(m_Room, name, position, size, false, components);
        }

        /// <summary>A particle system that plays without emitting until a script turns emission on.</summary>
        static void Particles(string name, Transform parent)
        {
            ParticleSystem p = Make.Node(name, parent, new Vector3(0.3f, 0f, -0.1f), typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            ParticleSystem.EmissionModule e = p.emission;
            e.enabled = false;
        }

        static AudioSource Source(GameObject go, string clip, bool loop)
        {
            AudioSource s = go.GetComponent<AudioSource>();
            s.clip = Make.Clip(clip);
            s.loop = loop;
            s.playOnAwake = false;
            return s;
        }
    }
}
