// Scans and x-rays (J19) on floor 3 (x 30..36 on the floor, devices on the wall above): the x-ray
// stand with its bone rig, handle, printer and light board; the microscope with its slides, a
// blood sample and wool; on the wall the baby scanner and echoscope with their monitor and the
// dentist's x-ray.
using System.Linq;
using UnityEngine;

namespace Player
{
    public class Scans : DeviceRoom
    {
        public override void Build(Hospital h)
        {
            Transform f = h.Floor(3).transform;
            // The base height for the floor devices, three units above floor 3's rect, which is
            // the same offset RobotHelper.Path adds for the robot's waypoints. The x-ray stand and
            // the microscope are placed relative to it.
            float y = Hospital.FloorRect(3).y + 3f;
            XRay(f, y);
            Microscope(f, y);
            // The wall height, eight units above the floor rect, shared by both wall devices. The
            // baby scanner's monitor sits at +1.2 and its echoscope at +2.4, so that group spans x
            // 30.9 to 33.3 and the dentist's x-ray at 34.5 stays clear of it.
            float wall = Hospital.FloorRect(3).y + 8f;
            BabyScanner(f, new Vector3(30.9f, wall, -1f));
            DentistXray(f, new Vector3(34.5f, wall, -1f));
        }

        /// <summary>The x-ray stand: a character dropped on it is posed and its bones, copied from its
        /// limbs, show on the rig; the printer prints the picture while someone stands there.</summary>
        static void XRay(Transform f, float y)
        {
            GameObject stand = Make.Node("XRay", f, new Vector3(31f, y + 0.1f, -0.5f), typeof(XRaySnapper), typeof(AudioSource));
            // The 1.4 by 2.6 box is raised 1.5 above the stand's origin, so it covers local y 0.2
            // to 2.8 rather than being centred on the floor point.
            Make.Box(stand, new Vector2(1.4f, 2.6f), true).offset = new Vector2(0f, 1.5f);
            Sound(stand, "XRayHum").loop = true;
            XRaySnapper x = stand.GetComponent<XRaySnapper>();
            x.m_CanOrder = false;
            // Only objects carrying the "Character" tag are listed for snapping; any other dropped
            // object is not in this list.
            x.m_SnapTags.Add("Character");
            x.m_StateName = "XRay";
            x.m_minDistance = 2.5f;
            x.m_HealthyArm = Make.Blank(0.2f);
            x.m_HealthyLeg = Make.Blank(0.2f);
            x.m_BrokenArm = Make.Blank(0.2f);
            x.m_BrokenLeg = Make.Blank(0.2f);
            x.m_Monitor = Shape("Monitor", stand.transform, new Vector3(1.4f, 2.6f, -0.1f), 0.6f);
            x.m_PrinterLights = Shape("PrinterLights", stand.transform, new Vector3(2f, 1.4f, -0.1f), 0.2f);
            // The glass gets a fresh material of its own, so the colour tween below (white to
            // light blue in 0.5 s) tints only this glass and no other renderer.
            GameObject glass = Shape("Glass", stand.transform, new Vector3(0f, 1.5f, -0.05f), 1.2f);
            glass.GetComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
            x.m_Light = Make.Tween<TweenMaterialColor>(glass, 0.5f);
            x.m_Light.from = Color.white;
            x.m_Light.to = new Color(0.5f, 0.8f, 1f);
            // A 64 by 64 texture with no depth buffer. The same object is handed to the printer at
            // 372, so the ray camera and the printer share one picture.
            RenderTexture picture = new RenderTexture(64, 64, 0);
            x.m_RayCamera = Make.Node("RayCamera", stand.transform, new Vector3(0f, 1.5f, -5f), typeof(Camera));
            x.m_RayCamera.GetComponent<Camera>().targetTexture = picture;
            // The ray camera is built inactive and draws nothing into the picture until something
            // activates it.
            x.m_RayCamera.SetActive(false);
            Bones(x, stand.transform);

            GameObject handle = Device("XRayHandle", f, new Vector3(32.4f, y + 4.2f, -1f), new Vector2(0.4f, 0.4f), typeof(XRayHandle), typeof(ObjectBottom));
            XRayHandle hd = handle.GetComponent<XRayHandle>();
            // The base and arm are children of the floor, not of the handle. Moving the handle
            // does not carry them along; they sit 0.4 above and 0.6 to the left of it.
            hd.m_Base = Shape("XRayBase", f, new Vector3(32.4f, y + 4.6f, -0.9f), 0.6f);
            hd.m_Arm = Shape("XRayArm", f, new Vector3(31.8f, y + 4.2f, -0.9f), 0.8f);
            // A sprite colour tween on the arm with the default settings of Make.Tween; the handle
            // receives it as m_Tween.
            hd.m_Tween = Make.Tween<TweenSpriteColor>(hd.m_Arm);

            XrayPrinter printer = Device("XrayPrinter", f, new Vector3(33.2f, y + 1.6f, -1f), new Vector2(0.8f, 0.5f), typeof(XrayPrinter)).GetComponent<XrayPrinter>();
            // The printer receives the very object the snapper holds, so both drive one set of
            // printer lights.
            printer.m_PrinterLights = x.m_PrinterLights;
            printer.m_XRayTexture = picture;
            // A one-element tween list: the paper scales over 0.5 s.
            printer.m_Tweens = new UITweener[] { Make.Tween<TweenScale>(Shape("Paper", printer.transform, new Vector3(0f, 0.2f, -0.1f), 0.3f), 0.5f) };
            Make.Node("TweenTarget", printer.transform, new Vector3(0.1f, -0.6f, -2f));
            GameObject photo = Make.Node("XRay_Photo", printer.transform, new Vector3(0f, 0f, -0.2f), typeof(XRayPhoto));
            Make.Box(photo, new Vector2(0.5f, 0.5f));
            // The centre is half the photo's 0.5 box height below its origin, which puts the
            // bottom on the collider's lower edge. The sheet at 1.0 in Printer follows the same
            // pattern with 0.2.
            photo.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.25f, 0f);
            photo.GetComponent<XRayPhoto>().m_DropSound = DropSoundType.Paper;
            Transform sheet = Shape("XRay_Photo", photo.transform, Vector3.zero, 0.5f).transform;
            Shape("Texture", sheet, new Vector3(0f, 0f, -0.01f), 0.4f);
            // The photo is a template that stays hidden until it is printed.
            photo.SetActive(false);

            XrayBoard board = Device("XrayBoard", f, new Vector3(34.6f, y + 3.5f, -1f), new Vector2(1.6f, 1.2f), typeof(XrayBoard)).GetComponent<XrayBoard>();
            // The board's collider is a trigger, so things pass into it instead of colliding.
            board.GetComponent<BoxCollider2D>().isTrigger = true;
            // The screen sits at z 0.05, behind the board's own sprite, and is greyed to 0.6.
            board.m_XScreen = Shape("Screen", board.transform, new Vector3(0f, 0f, 0.05f), 1.5f);
            board.m_XScreen.GetComponent<SpriteRenderer>().color = new Color(0.6f, 0.6f, 0.6f);
            board.m_SoundOn = Make.Clip("BoardOn");
            board.m_SoundOff = Make.Clip("BoardOff");
        }

        /// <summary>The bone rig behind the x-ray glass: bones named as the limbs they copy; a middle
        /// bone holds its sprite (child 1 of an arm's, child 0 of a leg's).</summary>
        static void Bones(XRaySnapper x, Transform stand)
        {
            GameObject rig = Make.Node("Bones", stand, new Vector3(0f, 1.5f, -0.3f));
            // Local functions capture rig, so every limb chain starts directly under the rig node.
            Transform Bone(string name, Transform parent) { return Make.Node(name, parent).transform; }
            Transform[] Limb(string side, string part, bool arm)
            {
                // Each limb is a chain b1 > b2 > b3, named for example LeftLeg1, LeftLeg2 and
                // LeftLeg3.
                Transform b1 = Bone(side + part + "1", rig.transform), b2 = Bone(side + part + "2", b1);
                // A leg's sprite is added before b3, so it becomes b2's child 0 and b3 becomes
                // child 1. An arm reverses this order at 402, making b3 child 0 and the sprite
                // child 1. Swapping these lines changes which child index holds the sprite.
                if (!arm) Shape("Bone", b2, Vector3.zero, 0.2f);
                Transform b3 = Bone(side + part + "3", b2);
                if (arm) Shape("Bone", b2, Vector3.zero, 0.2f);
                return new[] { b1, b2, b3 };
            }
            x.m_LeftLeg = Limb("Left", "Leg", false);
            x.m_RightLeg = Limb("Right", "Leg", false);
            x.m_LeftArm = Limb("Left", "Arm", true);
            x.m_RightArm = Limb("Right", "Arm", true);
            // Unlike the limbs, the four spine bones Spine0 to Spine3 are siblings under the rig,
            // not a chain.
            x.m_Body = Enumerable.Range(0, 4).Select(i => Bone("Spine" + i, rig.transform)).ToArray();
            x.m_Head = Bone("Skull", rig.transform);
            x.m_Bones = rig;
            // The rig is hidden until the snapper shows it.
            rig.SetActive(false);
        }

        /// <summary>The microscope: a slide from the box, put under it, shows its sample on the monitor;
        /// the blood sample drops a sample on a slide, the wool wipes it off.</summary>
        static void Microscope(Transform f, float y)
        {
            GameObject scope = Make.Node("Microscope", f, new Vector3(35.4f, y + 0.6f, -0.5f), typeof(MicroScope));
            Make.Sprite(scope, 0.8f);
            Make.Box(scope, new Vector2(0.6f, 0.6f), true);
            MicroScope m = scope.GetComponent<MicroScope>();
            m.m_CanOrder = false;
            m.m_SnapName = "Plate";
            m.m_MyOffset = new Vector3(0f, 0f, -0.1f);
            // The sample monitor hangs on the floor 1.6 above the scope, not under it, and starts
            // hidden.
            m.m_Monitor = Shape("Sample", f, new Vector3(35.4f, y + 2.2f, -1f), 0.8f);
            m.m_Monitor.SetActive(false);

            GameObject box = Shape("PlateBox", f, new Vector3(34.2f, y + 0.2f, -0.5f), 0.6f);
            // At most 5 copies for the slide box; the fruit box in Shop uses 3.
            box.AddComponent<ObjectInstanceLimiter>().m_MaxCount = 5;
            GameObject plate = Item("Plate", box.transform, new Vector3(0f, 0.1f, -0.1f), 0.3f, typeof(MicroPlate), typeof(Snapper), typeof(ObjectInstanceCreator));
            // The template slide in the box neither falls nor takes part in depth ordering.
            plate.GetComponent<MicroPlate>().EnableGravity(false);
            plate.GetComponent<MicroPlate>().EnableOrder(false);
            // The drop is a hidden child of the slide and starts off.
            plate.GetComponent<MicroPlate>().m_Drop = Shape("Drop", plate.transform, new Vector3(0f, 0f, -0.05f), 0.1f);
            plate.GetComponent<MicroPlate>().m_Drop.SetActive(false);

            // A tube of blood (a medical liquid, full and red from the start) that pours on what it is held over.
            GameObject blood = Item("BloodSample", f, new Vector3(33.5f, y + 0.3f, 0f), 0.3f, typeof(LiquidContainer));
            // A trigger collider lets the tube pass over things it pours on instead of colliding
            // with them.
            blood.GetComponent<BoxCollider2D>().isTrigger = true;
            LiquidContainer l = blood.GetComponent<LiquidContainer>();
            l.m_Type = LiquidContainer.LiquidType.Medical;
            l.m_CanSpillWater = true;
            // A value of 1 makes the tube full from the start.
            l.m_Value = 1f;
            GameObject liquid = Make.Node("PotWater", blood.transform, typeof(MeshFilter), typeof(MeshRenderer));
            // The liquid mesh gets its own red material, separate from every other renderer's.
            liquid.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default")) { color = Color.red };

            // The wool is a plain item whose collider is also a trigger.
            Item("Wool", f, new Vector3(36f, y + 0.15f, 0f), 0.3f).GetComponent<BoxCollider2D>().isTrigger = true;
        }

        /// <summary>The baby scanner's probe: while it is pressed the monitor shows the scan lines and the
        /// echoscope beeps; a tap on the echoscope lights one of its lights.</summary>
        static void BabyScanner(Transform f, Vector3 p)
        {
            BabyScanner s = Device("BabyScanner", f, p, new Vector2(0.6f, 0.6f), typeof(BabyScanner)).GetComponent<BabyScanner>();
            Sound(s.gameObject, "ScanHum").loop = true;
            // The cast is needed because m_Tween is typed more generally. The probe turns to -30
            // degrees about z, and its from value and duration are left as Make.Tween sets them.
            s.m_Tween = Make.Tween<TweenRotation>(s.gameObject);
            ((TweenRotation)s.m_Tween).to = new Vector3(0f, 0f, -30f);
            // Three waves with i = 0, 1 and 2 sit at y -0.4, -0.5 and -0.6 under the probe. Each
            // grows from zero to full size in 0.6 s and is cast to UITweener to fill the array.
            UITweener[] waves = Enumerable.Range(0, 3).Select(i =>
            {
                TweenScale t = Make.Tween<TweenScale>(Shape("Wave" + i, s.transform, new Vector3(0f, -0.4f - i * 0.1f, -0.1f), 0.3f), 0.6f);
                t.from = Vector3.zero;
                t.to = Vector3.one;
                return (UITweener)t;
            }).ToArray();
            s.m_Tween1 = waves[0];
            s.m_Tween2 = waves[1];
            s.m_Tween3 = waves[2];
            // The monitor and its lines are children of the floor, 1.2 to the right of the probe.
            // The lines sit 0.1 in front of the monitor.
            s.m_Monitor = Shape("Monitor", f, p + new Vector3(1.2f, 0f, 0f), 0.8f);
            s.m_MonitorLines = Make.Node("MonitorLines", f, p + new Vector3(1.2f, 0f, -0.1f));
            Transform line = Shape("Line", s.m_MonitorLines.transform, Vector3.zero, 0.1f).transform;
            ScanMonitorLines lines = line.gameObject.AddComponent<ScanMonitorLines>();
            // The line's range runs from x -0.35 to 0.35 around the MonitorLines node.
            lines.m_MinPos = new Vector3(-0.35f, 0f, 0f);
            lines.m_MaxPos = new Vector3(0.35f, 0f, 0f);
            lines.m_StartingValue = 0.25f;
            // The animator lives on the lines node and starts disabled, with the node hidden.
            s.m_Animator = s.m_MonitorLines.AddComponent<Animator>();
            s.m_Animator.enabled = false;
            s.m_MonitorLines.SetActive(false);

            EchoscopeClicks e = Device("Echoscope", f, p + new Vector3(2.4f, 0f, 0f), new Vector2(0.6f, 0.6f), typeof(EchoscopeClicks)).GetComponent<EchoscopeClicks>();
            // Four lights at x -0.3, -0.1, 0.1 and 0.3, each fading from white to yellow in 0.3 s.
            e.m_Lights = Enumerable.Range(0, 4).Select(i =>
            {
                TweenSpriteColor t = Make.Tween<TweenSpriteColor>(Shape("Light" + i, e.transform, new Vector3(-0.3f + i * 0.2f, 0.4f, -0.1f), 0.1f), 0.3f);
                t.from = Color.white;
                t.to = Color.yellow;
                return t;
            }).ToArray();
            // Four clips are requested, matching the four lights.
            e.m_Sounds = Clips("Echo", 4);
            // The scanner is given the echoscope only after it is built, since the two are
            // separate devices.
            s.m_Echoscope = e;
        }

        /// <summary>The dentist's x-ray: pressed, it is on (its camera, light and on-parts); let go, off.</summary>
        static void DentistXray(Transform f, Vector3 p)
        {
            GameObject d = Device("Dentist_Xray", f, p, new Vector2(0.6f, 0.6f), typeof(Dentist_Xray), typeof(ObjectBottom));
            Dentist_Xray x = d.GetComponent<Dentist_Xray>();
            // Its hum lasts while the x-ray is on.
            d.GetComponent<AudioSource>().loop = true;
            // The camera renders into its own 32 by 32 texture and starts disabled. Nothing on the
            // dentist's x-ray component is given this camera here.
            GameObject cam = Make.Node("Camera", d.transform, new Vector3(0f, -1f, -5f), typeof(Camera));
            cam.GetComponent<Camera>().targetTexture = new RenderTexture(32, 32, 0);
            cam.GetComponent<Camera>().enabled = false;
            // The ray gets a fresh material, so changes to it affect no other sprite.
            GameObject ray = Shape("DantistXRay", d.transform, new Vector3(0f, -0.6f, -0.1f), 0.5f);
            ray.GetComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
            // Only the lamp's target colour, yellow, is set; its from value and duration are left
            // as Make.Tween sets them.
            x.m_LampLight = Make.Tween<TweenSpriteColor>(Shape("Lamp", d.transform, new Vector3(0f, 0.35f, -0.1f), 0.2f));
            ((TweenSpriteColor)x.m_LampLight).to = Color.yellow;
            // The On and Off parts share one position. On starts hidden, so Off is what shows at
            // first.
            x.m_OnObjects = Shape("On", d.transform, new Vector3(0.35f, 0f, -0.1f), 0.1f);
            x.m_OffObjects = Shape("Off", d.transform, new Vector3(0.35f, 0f, -0.1f), 0.1f);
            x.m_OnObjects.SetActive(false);
        }
    }
}
