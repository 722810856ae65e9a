// Floor 3, x 22..27: the playroom's ambient corner. A humming fan, a window with drifting clouds and
// a balloon, an aquarium, a poster, a TV, a photo flash and a sign on the wall; a bell, a squeaky
// duck, a chime, a bed with a reclining backrest and a vacuum cleaner on its cable on the floor; and
// the Test component. Sounds and art are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public class Playroom : Room
    {
        public override void Build(Hospital h)
        {
            Transform floor = h.Floor(3).transform;

            // The fan turns and hums; the hum fades with the camera's distance.
            GameObject fan = Thing("Fan", floor, new Vector3(26.8f, 40.8f, 4f), 1f, typeof(Rotate), typeof(AudioSource), typeof(AudioController));
            fan.GetComponent<Rotate>().m_SpeedY = 360f;
            Source(fan, "FanHum", 2f, true, true);
            fan.GetComponent<AudioController>().m_MaxVolume = 0.5f;

            // The window: clouds cross it again and again at random speeds; a balloon of a random
            // colour rises past it and comes back after a while.
            Transform window = Thing("Window", floor, new Vector3(24.8f, 39.2f, 5f), 2.6f).transform;
            GameObject clouds = Thing("Clouds", window, new Vector3(-1.1f, 0.6f, -0.1f), 1f, typeof(CloudsTween));
            TweenLocalPosition cloudsTween = Pass(clouds, new Vector3(1.1f, 0.6f, -0.1f), 8f, "RandomizeTween");
            CloudsTween c = clouds.GetComponent<CloudsTween>();
            c.m_nextFrom = cloudsTween.from;
            c.m_nextTo = cloudsTween.to;
            c.m_minTime = 6f;
            c.m_maxTime = 10f;
            GameObject balloon = Thing("Balloon", window, new Vector3(0.6f, -1.5f, -0.2f), 0.5f, typeof(RandomColor), typeof(BaloonRestart));
            balloon.GetComponent<RandomColor>().m_Colors = new[] { Color.red, Color.yellow, Color.blue, Color.green };
            Pass(balloon, new Vector3(0.6f, 1.8f, -0.2f), 4f, "ReplayTween").delay = 2f;

            // The aquarium: the water's texture drifts, a fish swims from spot to spot (its tank is
            // laid out in hundredths of a unit) and a bubble grows.
            Transform aquarium = Thing("Aquarium", floor, new Vector3(23.2f, 36.8f, 4f), 1.5f).transform;
            GameObject water = Thing("Water", aquarium, new Vector3(0f, 0f, -0.1f), 1.4f, typeof(MaterialOffsetAnimation));
            water.GetComponent<SpriteRenderer>().sharedMaterial = Material("Water");
            water.GetComponent<MaterialOffsetAnimation>().m_XSpeed = 0.1f;
            water.GetComponent<MaterialOffsetAnimation>().m_YSpeed = 0.02f;
            Transform tank = Make.Node("Tank", aquarium, new Vector3(0f, 0f, -0.2f)).transform;
            tank.localScale = Vector3.one * 0.01f;
            GameObject fish = Thing("Fish", tank, Vector3.zero, 0.3f, typeof(RandomLocalTween));
            Make.Tween<TweenLocalPosition>(fish);
            fish.GetComponent<RandomLocalTween>().m_Positions = new List<Vector3>
                { new Vector3(-50f, -30f, 0f), new Vector3(50f, 30f, 0f), new Vector3(-30f, 40f, 0f), new Vector3(40f, -40f, 0f) };
            GameObject bubble = Thing("Bubble", aquarium, new Vector3(0.4f, -0.3f, -0.3f), 0.2f, typeof(ScaleTarget));
            bubble.transform.localScale = Vector3.zero;
            bubble.GetComponent<ScaleTarget>().m_Target = 1f;
            bubble.GetComponent<ScaleTarget>().m_Speed = 0.5f;

            // The poster's own material gets its under-colour; the TV's picture scrolls.
            GameObject poster = Thing("Poster", floor, new Vector3(25.8f, 36.6f, 4f), 0.7f, typeof(CreateMaterialInstance));
            poster.GetComponent<SpriteRenderer>().sharedMaterial = Material("Poster");
            poster.GetComponent<CreateMaterialInstance>().m_Color = new Color(0.3f, 0.6f, 1f);
            GameObject tv = Thing("TV", floor, new Vector3(26.6f, 37.4f, 4f), 0.7f, typeof(MoveUV));
            tv.GetComponent<SpriteRenderer>().sharedMaterial = Material("TVScreen");
            tv.GetComponent<MoveUV>().m_MoveDirection = MoveUV.Direction.U;
            tv.GetComponent<MoveUV>().m_Speed = 0.25f;

            // The photo flash: its button flashes the white screen.
            GameObject flash = Make.UI("Flash", floor, new Vector3(26.6f, 35.8f, 4f), typeof(Image), typeof(Button), typeof(BlitzEffect));
            GameObject white = Make.UI("White", flash.transform, Vector3.zero, typeof(Image));
            TweenTextColor fade = Make.Tween<TweenTextColor>(white, 0.4f);
            fade.from = Color.white;
            fade.to = new Color(1f, 1f, 1f, 0f);
            white.SetActive(false);
            flash.GetComponent<Button>().onClick.AddListener(flash.GetComponent<BlitzEffect>().Blitz);

            // The sign pops in each time the floor is shown.
            GameObject sign = Thing("Sign", floor, new Vector3(22.8f, 40.8f, 4f), 1f, typeof(ResetTween));
            TweenScale pop = Make.Tween<TweenScale>(sign, 0.5f);
            pop.from = Vector3.zero;
            pop.to = Vector3.one;
            pop.enabled = true;

            // The bell rings when clicked; the duck squeaks one of its sounds when pressed; the chime
            // plays the manager's sound when pressed.
            GameObject bell = Thing("Bell", floor, new Vector3(22.5f, 37.2f, 0f), 0.6f, typeof(AudioSource), typeof(SoundObject), typeof(ObjectBottom));
            Source(bell, "Bell", 1f, false, false);
            Make.Box(bell, new Vector2(0.6f, 0.6f));
            GameObject duck = Thing("Duck", floor, new Vector3(22.8f, 32.5f, 0f), 0.5f, typeof(AudioSource), typeof(SoundOnClick), typeof(ObjectBottom));
            Source(duck, null, 0f, false, false);
            duck.GetComponent<SoundOnClick>().m_Sounds = new[] { Make.Clip("Squeak1"), Make.Clip("Squeak2"), Make.Clip("Squeak3") };
            Make.Box(duck, new Vector2(0.5f, 0.5f));
            GameObject chime = Thing("Chime", floor, new Vector3(23.7f, 32.5f, 0f), 0.5f, typeof(SoundDownObject), typeof(ObjectBottom));
            chime.GetComponent<SoundDownObject>().m_Sound = CustomSoundType.Bling;
            Make.Box(chime, new Vector2(0.5f, 0.5f));

            // The bed: its backrest is a line from the hinge to the head end, which is dragged round
            // the hinge; the pillow lies on the head end, tilted with the backrest.
            Transform bed = Thing("Bed", floor, new Vector3(25.3f, 32.6f, 0f), 1.5f).transform;
            GameObject hinge = Make.Node("Hinge", bed, new Vector3(0.5f, 0.4f, 0f));
            GameObject head = Thing("HeadEnd", bed, new Vector3(-0.7f, 0.4f, 0f), 0.3f, typeof(MovingObject), typeof(ObjectBottom));
            Make.Box(head, new Vector2(0.4f, 0.4f));
            MovingObject headMove = head.GetComponent<MovingObject>();
            headMove.m_LimitRadius = true;
            headMove.m_CenterObj = hinge.transform;
            headMove.m_Radius = 1.2f;
            GameObject backrest = Make.Node("Backrest", bed, typeof(LineRenderer), typeof(LineRendererOfTransforms));
            backrest.GetComponent<LineRenderer>().positionCount = 2;
            backrest.GetComponent<LineRendererOfTransforms>().m_Point1 = hinge.transform;
            backrest.GetComponent<LineRendererOfTransforms>().m_Point2 = head.transform;
            PillowRotation pillow = Thing("Pillow", bed, new Vector3(-0.5f, 0.6f, -0.5f), 0.5f, typeof(PillowRotation)).GetComponent<PillowRotation>();
            pillow.m_PointA = hinge.transform;
            pillow.m_PointB = head.transform;
            pillow.m_Offset = new Vector3(0.2f, 0.2f, 0f);

            // The vacuum cleaner hums louder the faster it is dragged; its cable runs from the wall
            // socket along the floor to it.
            GameObject vacuum = Thing("Vacuum", floor, new Vector3(26.3f, 32.6f, 0f), 0.8f, typeof(GravityObject), typeof(LoopSoundWhileDragging), typeof(AudioSource));
            Make.Box(vacuum, new Vector2(0.8f, 0.6f));
            vacuum.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.3f, 0f);
            Source(vacuum, "Vacuum", 1f, true, true).enabled = false;
            GameObject cable = Make.Node("Cable", floor, new Vector3(26.9f, 33f, 0f), typeof(LineRenderer), typeof(LineRendererFromPoints));
            Make.Node("Wire1", cable.transform, new Vector3(0f, 1f, 0f));
            Make.Node("Wire2", cable.transform, new Vector3(0f, -0.9f, 0f));
            cable.GetComponent<LineRenderer>().positionCount = 3;
            cable.GetComponent<LineRendererFromPoints>().m_EndPoint = vacuum.transform;

            Make.Node("Test", floor, new Vector3(24f, 34f, 0f), typeof(Test));
        }

        /// <summary>An object with a blank sprite of the given size.</summary>
        static GameObject Thing(string name, Transform parent, Vector3 position, float size, params System.Type[] components)
        {
            GameObject go = Make.Node(name, parent, position, components);
            Make.Sprite(go, size);
            return go;
        }

        /// <summary>A tween from the object's place to 'to' that plays at once and, when it ends, sends
        /// the object the given message.</summary>
        static TweenLocalPosition Pass(GameObject go, Vector3 to, float duration, string callWhenFinished)
        {
            TweenLocalPosition t = Make.Tween<TweenLocalPosition>(go, duration);
            t.from = go.transform.localPosition;
            t.to = to;
            t.eventReceiver = go;
            t.callWhenFinished = callWhenFinished;
            t.enabled = true;
            return t;
        }

        static AudioSource Source(GameObject go, string clip, float seconds, bool loop, bool playOnAwake)
        {
            AudioSource s = go.GetComponent<AudioSource>();
            s.clip = clip == null ? null : Make.Clip(clip, seconds);
            s.loop = loop;
            s.playOnAwake = playOnAwake;
            return s;
        }

        static Material Material(string name) { return new Material(Shader.Find("Sprites/Default")) { name = name }; }
    }
}
