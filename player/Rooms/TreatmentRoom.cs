// Floor 2, x 1..17: the treatment room (J15). Three sick patients — toothache by the dentist's
// tools, flu by the medicines and the blood drip, a broken head on the laser bed — and the tools that
// examine or treat them: the dentist drill and spray on the wall, a leaf of pills, nose drops, a
// thermometer, a reflex hammer, scissors, the shock paddles, the laser over its bed, and the fire
// extinguisher in its holder. Art and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public class TreatmentRoom : Room
    {
        /// <summary>The y of a character standing on a floor's ground (its pivot is at its middle).</summary>
        public static float Standing(int floor) { return Hospital.FloorRect(floor).y + 3f + Characters.Height / 2f * Characters.GameScale; }

        public override void Build(Hospital h)
        {
            Transform room = Make.Node("TreatmentRoom", h.Floor(2).transform).transform;
            float stand = Standing(2);
            Characters.Make(h, "ToothPatient", room, new Vector3(3.5f, stand, 0f), sick: true, condition: ConditionType.TeethAche);
            Characters.Make(h, "FluPatient", room, new Vector3(8f, stand, 0f), sick: true, condition: ConditionType.Flu);

            // The dentist's drill and spray hang on the wall and go back there when let go.
            GameObject drill = Item(room, "Drill", new Vector3(2.5f, 29.5f, 0f), new Vector2(0.6f, 0.2f), false, typeof(DentistDrill), typeof(Animator));
            GameObject spray = Item(room, "Spray", new Vector3(4.5f, 29.5f, 0f), new Vector2(0.5f, 0.2f), false, typeof(DentistSpray));
            Particles("Particles", spray.transform, new Vector3(-0.3f, 0f, 0f));
            foreach (GameObject tool in new[] { drill, spray })
            {
                tool.GetComponent<GravityObject>().m_UseGravity = false;
                Make.Tween<TweenPosition>(tool, 0.3f);
                Source(tool, tool.name, true);
            }

            // A leaf of flu pills: each click pops one out onto the floor, to be fed to a patient.
            GameObject leaf = Item(room, "PillLeaf", new Vector3(5.8f, 24.15f, 0f), new Vector2(0.5f, 0.3f), false, typeof(ArmsUpMount), typeof(MedsLeaf));
            leaf.GetComponent<ArmsUpMount>().m_Type = MountType.RightHand;
            leaf.GetComponent<ArmsUpMount>().m_CustomParentPath = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                GameObject pill = Make.Node("Pill", leaf.transform, new Vector3(-0.15f + i * 0.15f, 0f, -0.01f), typeof(GravityObject), typeof(MedsPill));
                pill.tag = "Food";
                Make.Sprite(pill, 0.12f);
                Make.Box(pill, new Vector2(0.12f, 0.12f)).enabled = false;
                pill.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.06f, 0f);
                pill.GetComponent<MedsPill>().m_Scale = Vector3.one;
                TweenScale pop = Make.Tween<TweenScale>(pill, 0.3f);
                pop.from = Vector3.one;
                pop.to = Vector3.one * 1.6f;
                pop.callWhenFinished = "Explode";
            }

            // Nose drops tilt and drip while held; the thermometer shows its reading in its fill.
            GameObject drops = Item(room, "NoseDrops", new Vector3(6.8f, 24.2f, 0f), new Vector2(0.2f, 0.4f), false, typeof(GravityObject), typeof(NoseDrops), typeof(DrippingObject));
            Particles("Particle", drops.transform, new Vector3(0f, 0.25f, 0f));
            GameObject thermometer = Item(room, "Thermometer", new Vector3(5f, 24.35f, 0f), new Vector2(0.15f, 0.7f), true, typeof(GravityObject), typeof(Thermometer));
            GameObject fill = Make.Node("Fill", thermometer.transform, new Vector3(0f, -0.3f, -0.01f));
            Make.Sprite(fill, 0.1f);
            fill.transform.localScale = new Vector3(1f, 0f, 1f);
            thermometer.GetComponent<Thermometer>().m_FillObj = fill;

            // The reflex hammer's animation runs while it touches a character; the scissors snip.
            Item(room, "Hammer", new Vector3(10.6f, 24.15f, 0f), new Vector2(0.5f, 0.3f), true, typeof(GravityObject), typeof(Hammer), typeof(Animator))
                .GetComponent<Animator>().enabled = false;
            GameObject scissors = Item(room, "Scissors", new Vector3(11.4f, 24.1f, 0f), new Vector2(0.4f, 0.2f), false, typeof(GravityObject), typeof(Scizors));
            GameObject blade = Make.Node("Scizzors2", scissors.transform, new Vector3(0f, 0f, -0.01f));
            Make.Sprite(blade, 0.4f);
            blade.transform.localEulerAngles = new Vector3(0f, 0f, -33.884f);
            TweenRotation snip = Make.Tween<TweenRotation>(blade, 0.2f);
            snip.from = new Vector3(0f, 0f, -33.884f);

            // The shock paddles hang on the wall; held on a character they shock it, with the heart
            // monitor showing, and go back when let go.
            GameObject paddles = Item(room, "ShockPaddles", new Vector3(11f, 29.5f, 0f), new Vector2(0.4f, 0.55f), true, typeof(ElectrickShock));
            Make.Tween<TweenLocalPosition>(paddles, 0.3f);
            Source(paddles, "Shock", true);
            Make.Sprite(Make.Node("HeartBeat1", paddles.transform, new Vector3(-0.8f, 0f, 0f)), 0.4f);
            ElectrickShock shock = paddles.GetComponent<ElectrickShock>();
            shock.m_UseGravity = false;
            shock.m_HeartTween = Make.Node("HeartMonitor", room, new Vector3(12.5f, 30f, 1f));
            Make.Sprite(shock.m_HeartTween, 0.8f);
            TweenScale beat = Make.Tween<TweenScale>(Make.Node("Heart", shock.m_HeartTween.transform), 0.5f);
            beat.from = Vector3.one;
            beat.to = Vector3.one * 1.3f;
            shock.m_Tweens = new UITweener[] { beat };
            shock.m_HeartTween.SetActive(false);

            BuildLaser(h, room, stand);
            BuildDrip(room);

            // The fire extinguisher stands in its holder; let go there, it slides back into place.
            GameObject holder = Make.Node("ExtinguisherHolder", room, new Vector3(15.2f, 24.5f, 1f), typeof(FireExtinguisherHolder));
            Make.Box(holder, new Vector2(0.8f, 1f), true);
            GameObject extinguisher = Item(room, "FireExtinguisher", new Vector3(15.2f, 24.5f, 0f), new Vector2(0.4f, 1f), false, typeof(FireExtinguisher));
            extinguisher.tag = "FireExtinguisher";
            Make.Tween<TweenPosition>(extinguisher, 0.3f);
            Source(extinguisher, "Spray", true);
            GameObject tip = Make.Node("Fire_Tip", extinguisher.transform, new Vector3(0.15f, 0.45f, -0.01f));
            Make.Sprite(tip, 0.2f);
            Make.Tween<TweenRotation>(tip, 0.2f);
            Particles("Particles", tip.transform, new Vector3(0.2f, 0f, 0f));
        }

        /// <summary>The laser bed holds a patient with a broken head; the laser above it shines while
        /// held, its light circle following it (kept over the bed), and heals the head it rests on.</summary>
        static void BuildLaser(Hospital h, Transform room, float stand)
        {
            GameObject bed = Make.Node("LaserBed", room, new Vector3(13.5f, 24.2f, 1f), typeof(SnapperHolder));
            Make.Sprite(bed, 1.5f);
            Make.Box(bed, new Vector2(1.5f, 0.4f), true);
            SnapperHolder holder = bed.GetComponent<SnapperHolder>();
            holder.m_CanOrder = false;
            holder.m_SnapTags = new List<string> { "Character" };
            holder.m_SnapObject = Characters.Make(h, "HeadPatient", room, new Vector3(13.5f, stand, 0f), sick: true, condition: ConditionType.BrokenHead)
                .GetComponent<Snapper>();
            // Where the patient's head is on the bed; the laser's point must lie inside it.
            GameObject head = Make.Node("HeadArea", bed.transform, new Vector3(0f, Characters.Height / 2f * Characters.GameScale + 0.3f * Characters.GameScale, 0f), typeof(BoxCollider));
            head.GetComponent<BoxCollider>().size = new Vector3(1f, 1.2f, 200f);

            GameObject laser = Make.Node("Laser", room, new Vector3(12.5f, 30f, 0f), typeof(MovingObject), typeof(ObjectBottom), typeof(SurgeryLamp), typeof(LaserHeal), typeof(AudioSource));
            Make.Sprite(laser, 0.6f);
            Make.Box(laser, new Vector2(0.6f, 0.4f));
            laser.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.2f, 0f);
            MovingObject move = laser.GetComponent<MovingObject>();
            move.m_LimitBorder = true;
            move.m_MinXY = new Vector2(12f, 29.5f);
            move.m_MaxXY = new Vector2(15f, 30.5f);
            laser.GetComponent<AudioSource>().playOnAwake = false;

            SurgeryLamp lamp = laser.GetComponent<SurgeryLamp>();
            lamp.m_ActiveOnDown = true;
            lamp.m_SoundOn = Make.Clip("LaserOn");
            lamp.m_SoundOff = Make.Clip("LaserOff");
            lamp.m_RotatingElement = Make.Node("Arm", laser.transform, new Vector3(0f, -0.2f, 0f)).transform;
            lamp.m_LightCircle = Make.Node("LightCircle", room, new Vector3(12.5f, 26.9f, -0.5f)).transform;
            Make.Sprite(lamp.m_LightCircle.gameObject, 0.3f);
            lamp.m_Offset = new Vector3(0f, -3.1f, 0f);
            lamp.m_ClampPosMin = Make.Node("LightMin", room, new Vector3(12.7f, 26.3f, 0f)).transform;
            lamp.m_ClampPosMax = Make.Node("LightMax", room, new Vector3(14.3f, 27.6f, 0f)).transform;
            // The mesh is made from the points' world positions: its node stands at the room's origin.
            lamp.m_Light = Make.Node("Light", room, typeof(PolygonBuilding)).GetComponent<PolygonBuilding>();
            lamp.m_Light.m_GroundVertexes = new List<Transform>
            {
                lamp.m_RotatingElement,
                Make.Node("Right", lamp.m_LightCircle, new Vector3(0.15f, 0f, 0f)).transform,
                Make.Node("Left", lamp.m_LightCircle, new Vector3(-0.15f, 0f, 0f)).transform,
            };

            LaserHeal heal = laser.GetComponent<LaserHeal>();
            heal.m_Laser = lamp;
            heal.m_Snapper = holder;
            heal.m_LaserPoint = lamp.m_LightCircle;
            heal.m_HeadCollider = head.GetComponent<BoxCollider>();
        }

        /// <summary>The blood drip by the flu patient: a bag on the stand and a needle that goes on a
        /// left hand; while both are on, an empty bag fills with blood and a full one empties.</summary>
        static void BuildDrip(Transform room)
        {
            GameObject stand = Make.Node("DripStand", room, new Vector3(9.6f, 26f, 1f));
            Make.Sprite(stand, 4f);
            GameObject hook = Make.Node("BagHolder", room, new Vector3(9.6f, 28.6f, 0f), typeof(SnapperHolder));
            Make.Box(hook, new Vector2(0.6f, 0.6f), true);
            SnapperHolder holder = hook.GetComponent<SnapperHolder>();
            holder.m_CanOrder = false;
            holder.m_SnapTags = new List<string> { "BloodBag" };

            GameObject bag = Item(room, "BloodBag", new Vector3(9.6f, 28.9f, 0f), new Vector2(0.4f, 0.5f), true, typeof(GravityObject), typeof(BloodBag), typeof(LiquidContainer));
            bag.tag = "BloodBag";
            BloodBag states = bag.GetComponent<BloodBag>();
            states.m_StateDown = Make.Node("BloodPack_Down", bag.transform);
            states.m_StateUp = Make.Node("BloodPack_Up", bag.transform);
            foreach (GameObject state in new[] { states.m_StateDown, states.m_StateUp })
                Make.Node("PotWater", state.transform, new Vector3(0f, 0f, -0.01f), typeof(MeshRenderer));
            LiquidContainer blood = bag.GetComponent<LiquidContainer>();
            blood.m_IsBloodBag = true;
            blood.m_Type = LiquidContainer.LiquidType.Medical;
            blood.m_CanGiveWater = blood.m_CanSpillWater = blood.m_CanRecieveWater = true;
            blood.m_ActionToDo = string.Empty;
            holder.m_SnapObject = states;

            GameObject needle = Item(room, "Needle", new Vector3(9f, 27.8f, 0f), new Vector2(0.2f, 0.2f), false, typeof(DripMount), typeof(BloodTransfer));
            Make.Tween<TweenLocalPosition>(needle, 0.3f);
            Source(needle, "Drip", true);
            DripMount drip = needle.GetComponent<DripMount>();
            drip.m_UseGravity = false;
            drip.m_Type = MountType.LeftHand;
            drip.m_CustomParentPath = "Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1";
            drip.m_MountGroup = "Drip";
            drip.m_CenterObj = stand.transform;
            drip.m_Radius = 3f;
            drip.m_HeartBeatLine = Make.Node("HeartBeatLine", room, new Vector3(9.6f, 30f, 1f));
            drip.m_NumbersTween = Make.Node("Numbers", room, new Vector3(10.2f, 30f, 1f));
            drip.m_HeartTween = Make.Node("Heart", room, new Vector3(10.6f, 30f, 1f));
            foreach (GameObject monitor in new[] { drip.m_HeartBeatLine, drip.m_NumbersTween, drip.m_HeartTween })
                monitor.SetActive(false);
            needle.GetComponent<BloodTransfer>().m_BagHolder = holder;
        }

        /// <summary>A floor item: blank sprite, box collider (a trigger if asked), its scripts, and its
        /// bottom at the collider's lower edge.</summary>
        internal static GameObject Item(Transform parent, string name, Vector3 position, Vector2 size, bool trigger, params Type[] scripts)
        {
            return Make.Item(parent, name, position, size, trigger, scripts);
        }

        /// <summary>A particle system that runs without emitting until a script turns emission on.</summary>
        internal static ParticleSystem Particles(string name, Transform parent, Vector3 position)
        {
            ParticleSystem p = Make.Node(name, parent, position, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            ParticleSystem.EmissionModule e = p.emission;
            e.enabled = false;
            return p;
        }

        /// <summary>The object's audio source with a blank clip, silent until a script plays it.</summary>
        internal static AudioSource Source(GameObject go, string clip, bool loop)
        {
            AudioSource s = go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>();
            s.clip = Make.Clip(clip);
            s.loop = loop;
            s.playOnAwake = false;
            return s;
        }
    }
}
