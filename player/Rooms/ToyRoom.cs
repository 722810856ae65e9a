// Floor 1, x 1..8: the toy corner ("Playroom" under Floor1), generic toys for touch input, drag,
// drop, fall and throw and depth ordering (J06-J08): a teddy with a swinging arm, a yoga ball, a
// stretcher that rolls on when thrown, a book that lies down on landing, a blanket that is small
// while held, a bottle that stands on the wall shelf and lies on the floor, a tray that carries
// what is dropped on it, a corded lamp, a pulse device wired to its mask and clip, and a spotlight
// that follows the ball.
using UnityEngine;

namespace Player
{
    public class ToyRoom : Room
    {
        /// <summary>The wall shelf's layer: only the bottle's mask stands on it.</summary>
        public const int ShelfLayer = 10;

        Transform m_Room;

        public override void Build(Hospital h)
        {
            m_Room = Make.Node("Playroom", h.Floor(1).transform).transform;

            GameObject teddy = Item("Teddy", new Vector3(1.3f, 12.4f, 0f), new Vector2(0.5f, 0.7f), typeof(GravityObject));
            GameObject arm = Make.Node("Arm", teddy.transform, new Vector3(0.3f, 0.1f, -0.01f), typeof(ChildCollider), typeof(RotateOnDown));
            Make.Sprite(arm, 0.4f);
            Make.Box(arm, new Vector2(0.2f, 0.4f));
            RotateOnDown swing = arm.GetComponent<RotateOnDown>();
            swing.m_CanOrder = false;
            swing.m_Rotation = new Vector3(0f, 0f, -40f);
            swing.m_RotateBack = true;

            GameObject ball = Item("Ball", new Vector3(2.8f, 12.5f, 0f), new Vector2(0.8f, 0.8f), typeof(YogaBall));
            Object.DestroyImmediate(ball.GetComponent<BoxCollider2D>());
            ball.AddComponent<CircleCollider2D>().radius = 0.4f;

            GameObject stretcher = Item("Stretcher", new Vector3(3.2f, 10.9f, 0f), new Vector2(1.6f, 0.4f), typeof(Stretchers), typeof(KeepInitialPosition));
            // A thrown stretcher rolls on, with its rolling sound.
            stretcher.GetComponent<InertableObject>().m_CanSlide = true;
            AudioSource wheels = stretcher.AddComponent<AudioSource>();
            wheels.playOnAwake = false;
            wheels.loop = true;
            wheels.clip = Make.Clip("Wheels");
            KeepInitialPosition keep = stretcher.GetComponent<KeepInitialPosition>();
            keep.m_Obj1 = Make.Node("Pillow", stretcher.transform, new Vector3(-0.6f, 0.25f, -0.1f));
            keep.m_Obj2 = Make.Node("Sheet", stretcher.transform, new Vector3(0.2f, 0.2f, -0.05f));
            Make.Sprite(keep.m_Obj1, 0.4f);
            Make.Sprite(keep.m_Obj2, 1f);

            RotateOnGround book = Item("Book", new Vector3(4f, 11.9f, 0f), new Vector2(0.4f, 0.6f), typeof(GravityObject), typeof(RotateOnGround)).GetComponent<RotateOnGround>();
            book.m_Rotation = new Vector3(0f, 0f, 90f);
            book.m_RotateBack = true;

            ResizeCollider blanket = Item("Blanket", new Vector3(4.9f, 11.2f, 0f), new Vector2(1f, 0.3f), typeof(GravityObject), typeof(ResizeCollider)).GetComponent<ResizeCollider>();
            blanket.m_PickedSize = new Vector2(0.5f, 0.5f);

            GameObject shelf = Make.Node("Shelf", m_Room, new Vector3(7.4f, 15f, 0f));
            shelf.layer = ShelfLayer;
            Make.Sprite(shelf, 1f);
            Make.Box(shelf, new Vector2(1f, 0.3f));
            AngleDependingOnGround bottle = Item("Bottle", new Vector3(7.4f, 15.55f, 0f), new Vector2(0.3f, 0.8f), typeof(AngleDependingOnGround)).GetComponent<AngleDependingOnGround>();
            bottle.m_Mask = (1 << Hospital.GroundLayer) | (1 << ShelfLayer);
            bottle.m_Rotations.Add(new GroundTypeAndRotation { m_Mask = 1 << Hospital.GroundLayer, m_Angle = new Vector3(0f, 0f, 90f), m_GroundCenter = new Vector3(0f, -0.15f, 0f), m_GroundWidth = 0.8f });
            bottle.m_Rotations.Add(new GroundTypeAndRotation { m_Mask = 1 << ShelfLayer, m_Angle = Vector3.zero, m_GroundCenter = new Vector3(0f, -0.4f, 0f), m_GroundWidth = 0.3f });

            GameObject tray = Item("Tray", new Vector3(6.4f, 11.8f, 0f), new Vector2(1.2f, 0.2f), typeof(GravityObject));
            GameObject top = Make.Node("Top", tray.transform, new Vector3(0f, 0.25f, 0f), typeof(HoldingObject), typeof(FreezeLocalPos));
            Make.Box(top, new Vector2(1.2f, 0.3f), true);
            top.GetComponent<HoldingObject>().m_Width = 1.2f;

            // The lamp's cord runs from the wall socket: it cannot be pulled further than its length,
            // and put down far out it is pulled back in; the cord is drawn at the lamp's depth while held.
            GameObject socket = Make.Node("Socket", m_Room, new Vector3(1.2f, 14.5f, 0f));
            Make.Sprite(socket, 0.2f);
            GameObject cord = Make.Node("Cord", socket.transform);
            Make.Sprite(cord, 0.1f);
            GameObject lamp = Item("Lamp", new Vector3(1.9f, 12.4f, 0f), new Vector2(0.4f, 0.8f), typeof(WiredObject), typeof(OrderOtherObject));
            WiredObject wired = lamp.GetComponent<WiredObject>();
            wired.m_CenterObj = socket.transform;
            wired.m_Radius = 3f;
            wired.m_LimitRadius = true;
            lamp.GetComponent<OrderOtherObject>().m_ObjectToOrder = cord.transform;

            // The pulse device is wired to its breath mask and heart-beat clip.
            ShockMaskPulseDevice device = Item("Device", new Vector3(6f, 13f, 0f), new Vector2(0.5f, 0.4f), typeof(ShockMaskPulseDevice)).GetComponent<ShockMaskPulseDevice>();
            device.m_BreathMask = Item("Mask", new Vector3(5.4f, 12.9f, 0f), new Vector2(0.3f, 0.3f), typeof(MountRefactor)).GetComponent<MountRefactor>();
            device.m_HeartBeatClip = Item("Clip", new Vector3(6.6f, 12.9f, 0f), new Vector2(0.2f, 0.2f), typeof(MountRefactor)).GetComponent<MountRefactor>();
            device.m_CenterObj = device.m_BreathMask.transform;
            device.m_CenterObj2 = device.m_HeartBeatClip.transform;
            device.m_Radius = 1f;
            device.m_LimitRadius = true;

            GameObject spot = Make.Node("Spotlight", m_Room, new Vector3(4.5f, 19.8f, 0f), typeof(LookAt));
            Make.Sprite(spot, 0.5f);
            spot.GetComponent<LookAt>().m_Target = ball.transform;

            RandomGroundPosition area = m_Room.gameObject.AddComponent<RandomGroundPosition>();
            area.m_Center = new Vector3(4.5f, 12f, 0f);
            area.m_Width = 7f;
            area.m_Height = 2f;
        }

        /// <summary>A toy: sprite, box collider and its scripts, its bottom at the collider's lower edge.</summary>
        GameObject Item(string name, Vector3 position, Vector2 size, params System.Type[] scripts)
        {
            return Make.Item(m_Room, name, position, size, false, scripts);
        }
    }
}
