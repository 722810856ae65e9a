// The shop on floor 0 (x 1..17): cash register, ATM, drink and snack machines, shopping cart, ticket
// dispenser (J20); item dispensers, printer, gift, pack and timed signs (J21).
using System.Linq;
using UnityEngine;

namespace Player
{
    public class Shop : DeviceRoom
    {
        public override void Build(Hospital h)
        {
            // The whole shop is built under floor 0.
            Transform f = h.Floor(0).transform;
            CashRegister(f);
            Item("ShopApple", f, new Vector3(5f, 3.25f, 0f), 0.5f, typeof(PriceObject));
            Atm(f);
            DrinkMachine(f);
            SnackMachine(f, h.m_Prefabs);
            Item("ShopCart", f, new Vector3(12.4f, 3.4f, 0f), 0.8f, typeof(ShopCart));
            // Transform.Find with a plain name searches only f's direct children, so this lookup
            // relies on the cart made on the line above being named "ShopCart" and placed under f.
            // The bag holder's rotation tween takes 0.3 s.
            Make.Tween<TweenRotation>(Shape("ShopBagHolder", f.Find("ShopCart"), new Vector3(0f, 0.4f, 0f)), 0.3f);
            Gift(f);
            Pack(f);
            TicketDispenser(f);
            Dispensers(f);
            Printer(f);
            // These are the timed signs: the sign gets a 3 s DeactivateAfterDelay and the balloon
            // a 5 s DestroyAfterDelay.
            Shape("OpenSign", f, new Vector3(14.6f, 7f, -1f)).AddComponent<DeactivateAfterDelay>().m_Delay = 3f;
            Shape("Balloon", f, new Vector3(15.6f, 7f, -1f)).AddComponent<DestroyAfterDelay>().m_Delay = 5f;
        }

        static void CashRegister(Transform f)
        {
            GameObject cash = Device("CashRegister", f, new Vector3(3.6f, 4.2f, -1f), new Vector2(1.4f, 0.8f), typeof(Cash));
            cash.GetComponent<BoxCollider2D>().isTrigger = true;
            GameObject light = Shape("Light", cash.transform, new Vector3(0.5f, 0.5f, -0.1f), 0.3f);
            // The light pops from zero to full scale in 0.3 s and starts hidden.
            TweenScale ts = Make.Tween<TweenScale>(light, 0.3f);
            ts.from = Vector3.zero;
            ts.to = Vector3.one;
            light.SetActive(false);
            Make.Node("Text", cash.transform, new Vector3(0f, 0.2f, -0.1f), typeof(TextMesh));
            // The drawer is a child of the register at z 0.05, just behind it. Its trigger
            // collider is set on the following line.
            GameObject drawer = Device("CashDrawer", cash.transform, new Vector3(0f, -0.6f, 0.05f), new Vector2(1.2f, 0.4f), typeof(CashDrawer));
            drawer.GetComponent<BoxCollider2D>().isTrigger = true;
            Make.Node("Reference", drawer.transform, new Vector3(0f, 0f, -0.1f));
            TweenLocalPosition t = Make.Tween<TweenLocalPosition>(drawer, 0.3f);
            // The from value is read after Device has placed the drawer, so it is (0, -0.6, 0.05).
            // The tween slides the drawer 0.4 further down to y -1.
            t.from = drawer.transform.localPosition;
            t.to = new Vector3(0f, -1f, 0.05f);
            // The register holds its drawer directly.
            cash.GetComponent<Cash>().m_CashDrawer = drawer.GetComponent<CashDrawer>();
        }

        /// <summary>The ATM pays out copies of its note (inactive template in the slot); notes stack on notes.</summary>
        static void Atm(Transform f)
        {
            GameObject atm = Device("ATM", f, new Vector3(6.2f, 5f, -1f), new Vector2(1.2f, 2f), typeof(ATM));
            GameObject note = Item("Money", atm.transform, new Vector3(0f, -0.7f, -0.1f), 0.5f, typeof(ArmsUpMount), typeof(MoneyMountOnly));
            // The note is tagged "Money" and also lists "Money" as an accepted tag, which is what
            // lets notes stack on notes.
            note.tag = "Money";
            MoneyMountOnly money = note.GetComponent<MoneyMountOnly>();
            money.m_Sprites = new[] { Make.Blank(0.5f), Make.Blank(0.5f) };
            money.m_AvailableTags.Add("Money");
            // A small offset of 0.05 right, 0.05 up and 0.01 toward the camera.
            money.m_Position = new Vector3(0.05f, 0.05f, -0.01f);
            // The template stays hidden in the slot; the ATM receives it as m_Money.
            note.SetActive(false);
            atm.GetComponent<ATM>().m_Money = money;
        }

        /// <summary>The drink machine (its animator gives): the drink box drops its three drinks one at a
        /// time onto the tray; the button runs the machine's particles.</summary>
        static void DrinkMachine(Transform f)
        {
            GameObject machine = Make.Node("DrinkMachine", f, new Vector3(8.4f, 5.2f, -0.5f), typeof(Animator));
            Make.Sprite(machine, 1.8f);
            GameObject box = Device("DrinkBox", Make.Node("Slots", machine.transform).transform, new Vector3(0f, 1f, -0.1f), new Vector2(1.2f, 0.6f), typeof(DrinkBoxGroup));
            DrinkBoxGroup group = box.GetComponent<DrinkBoxGroup>();
            group.m_Sound = CustomSoundType.Vending;
            // Three drinks at x -0.35, 0 and 0.35. Their colliders are turned off while they are
            // held in the box.
            for (int i = 0; i < 3; i++)
            {
                GameObject drink = Item("Drink" + i, box.transform, new Vector3(-0.35f + i * 0.35f, 0f, 0f), 0.3f);
                drink.GetComponent<BoxCollider2D>().enabled = false;
                group.m_Drinks.Add(drink);
            }
            // Two particle shapes under the box start hidden.
            foreach (string p in new[] { "Particle1", "Particle2" }) Shape(p, box.transform, Vector3.zero).SetActive(false);
            // The tray is an empty node 1.6 below the machine's centre, used as the drop target.
            group.m_DropTarget = Make.Node("Tray", machine.transform, new Vector3(0f, -1.6f, 0f)).transform;
            GameObject button = Device("Button", machine.transform, new Vector3(0.7f, 0.1f, -0.1f), new Vector2(0.3f, 0.3f), typeof(DrinksMashineButton));
            DrinksMashineButton b = button.GetComponent<DrinksMashineButton>();
            // The water particle hangs under the button, offset 0.7 left and 1 down.
            b.m_Particle = Particle("Water", button.transform, new Vector3(-0.7f, -1f, 0f), false);
            b.m_SoundRun = CustomSoundType.Water;
        }

        /// <summary>The snack machine: its rows of food are taken out one by one; when all are gone it is
        /// refilled from its template the next time the floor shows.</summary>
        static void SnackMachine(Transform f, Transform prefabs)
        {
            GameObject machine = Make.Node("SnackMachine", f, new Vector3(10.6f, 5.4f, -0.5f), typeof(WendingResuply));
            Make.Sprite(machine, 1.8f);
            // Foods is called twice: once for the machine's visible rows and once under the prefab
            // holder. This gives the refill template exactly the same layout and names.
            Foods(machine.transform);
            machine.GetComponent<WendingResuply>().m_InnerReff = Foods(prefabs);
        }

        static Transform Foods(Transform parent)
        {
            Transform foods = Make.Node("Foods", parent).transform;
            // Row1 is 0.8 above Row2. Chips and candy sit in the top row at x -0.35 and 0.35, and
            // juice sits alone in the lower row.
            Transform row1 = Make.Node("Row1", foods, new Vector3(0f, 0.8f, 0f)).transform, row2 = Make.Node("Row2", foods).transform;
            Item("Chips", row1, new Vector3(-0.35f, 0f, 0f), 0.4f);
            Item("Candy", row1, new Vector3(0.35f, 0f, 0f), 0.4f);
            Item("Juice", row2, Vector3.zero, 0.4f);
            return foods;
        }

        static void Gift(Transform f)
        {
            GameObject gift = Item("Gift", f, new Vector3(13.6f, 3.3f, 0f), 0.6f, typeof(GiftOpen));
            GameObject present = Item("Teddy", gift.transform, Vector3.zero, 0.4f);
            // The teddy is hidden inside the gift and is its only entry in m_Gifts.
            present.SetActive(false);
            gift.GetComponent<GiftOpen>().m_Gifts = new[] { present.transform };
        }

        /// <summary>A pack: a click grows it and at the tween's end it bursts (Explode) and lets its toy fall.</summary>
        static void Pack(Transform f)
        {
            GameObject pack = Item("Pack", f, new Vector3(14.6f, 3.3f, 0f), 0.6f, typeof(ArmsUpMount), typeof(OpenablePack));
            // The pack grows from 1 to 1.3 times its size in 0.3 s, then the "Explode" message is
            // named as the finish call.
            TweenScale grow = Make.Tween<TweenScale>(pack, 0.3f);
            grow.from = Vector3.one;
            grow.to = Vector3.one * 1.3f;
            grow.callWhenFinished = "Explode";
            GameObject toy = Item("Ball", pack.transform, new Vector3(0f, 0.3f, 0f), 0.4f);
            // The ball starts hidden inside the pack; m_Scale gives it full size.
            toy.SetActive(false);
            OpenablePack p = pack.GetComponent<OpenablePack>();
            p.m_Object = toy;
            p.m_Scale = Vector3.one;
        }

        /// <summary>The queue-number dispenser: a tap shows the next number and prints a ticket that slides out.</summary>
        static void TicketDispenser(Transform f)
        {
            GameObject d = Device("NrDispenser", f, new Vector3(12.4f, 6.2f, -1f), new Vector2(0.8f, 0.8f), typeof(NrDispenser));
            NrDispenser nr = d.GetComponent<NrDispenser>();
            GameObject ticket = Item("NrTicket", d.transform, new Vector3(0f, -0.6f, -0.1f), 0.3f);
            // The printed ticket does not take part in depth ordering.
            ticket.GetComponent<GravityObject>().m_CanOrder = false;
            TweenLocalPosition slide = ticket.AddComponent<TweenLocalPosition>();
            slide.duration = 0.5f;
            // From and to differ only in y, from 5.6 to 5.2, a 0.4 drop over 0.5 s at z -2.
            slide.from = new Vector3(12.4f, 5.6f, -2f);
            slide.to = new Vector3(12.4f, 5.2f, -2f);
            ticket.SetActive(false);
            Shape("NrDispencer_Play", d.transform, new Vector3(0f, 0.2f, -0.1f), 0.2f);
            Make.Node("Text", d.transform, new Vector3(0f, 0.2f, -0.1f), typeof(TextMesh));
            // One centred digit slot, and two digit slots at x -0.1 and 0.1 under the Dual node.
            nr.m_Single = Shape("Single", d.transform, new Vector3(0f, -0.1f, -0.1f), 0.2f);
            Transform dual = Make.Node("Dual", d.transform, new Vector3(0f, -0.1f, -0.1f)).transform;
            nr.m_Dual1 = Shape("Dual1", dual, new Vector3(-0.1f, 0f, 0f), 0.2f);
            nr.m_Dual2 = Shape("Dual2", dual, new Vector3(0.1f, 0f, 0f), 0.2f);
            // Ten digit sprites, indexed 0 to 9.
            nr.m_NrSprites = Enumerable.Range(0, 10).Select(i => Make.Blank(0.2f)).ToArray();
        }

        /// <summary>A fruit box that hands out apples (at most three lie about) and a bandage box whose roll
        /// unrolls its strip when taken.</summary>
        static void Dispensers(Transform f)
        {
            GameObject fruits = Shape("FruitBox", f, new Vector3(5.4f, 6.8f, -0.5f), 1f);
            // The fruit box allows 3 copies. The bandage box at 668 keeps ObjectInstanceLimiter's
            // own default count.
            fruits.AddComponent<ObjectInstanceLimiter>().m_MaxCount = 3;
            Spawner(Item("Apple", fruits.transform, new Vector3(0f, 0.1f, -0.1f), 0.4f, typeof(ObjectInstanceCreator)));
            GameObject bandages = Shape("BandageBox", f, new Vector3(7f, 7.3f, -0.5f), 1f);
            bandages.AddComponent<ObjectInstanceLimiter>();
            GameObject roll = Item("BandageRoll", bandages.transform, new Vector3(0f, 0.1f, -0.1f), 0.4f, typeof(ExpandedInstance));
            // The strip hangs 0.3 to the right of the roll and starts hidden.
            Shape("Strip", roll.transform, new Vector3(0.3f, 0f, 0f), 0.3f).SetActive(false);
            Spawner(roll);
        }

        /// <summary>The original stays in its box: no gravity, no depth order, until it is taken.</summary>
        static void Spawner(GameObject item)
        {
            // Both calls assume Item has given the object a GravityObject.
            item.GetComponent<GravityObject>().EnableGravity(false);
            item.GetComponent<GravityObject>().EnableOrder(false);
        }

        /// <summary>The printer: a click feeds a white sheet (Printer_E_A) and prints a document (DocSheet copy)
        /// into its tray; the tray's last sheet drops when the next one comes.</summary>
        static void Printer(Transform f)
        {
            GameObject printer = Device("Printer", f, new Vector3(3.6f, 6.6f, -1f), new Vector2(1.2f, 0.8f), typeof(Printer));
            Printer p = printer.GetComponent<Printer>();
            // The sheet's collider comes on a second after it is printed.
            GameObject doc = Make.Node("DocSheet", printer.transform, new Vector3(0f, -0.55f, -0.1f), typeof(GravityObject), typeof(PolygonCollider2D));
            Make.Sprite(doc, 0.4f);
            PolygonCollider2D shape = doc.GetComponent<PolygonCollider2D>();
            // A square 0.4 on a side, centred, matching the sprite's 0.4 size.
            shape.points = new[] { new Vector2(-0.2f, -0.2f), new Vector2(0.2f, -0.2f), new Vector2(0.2f, 0.2f), new Vector2(-0.2f, 0.2f) };
            shape.enabled = false;
            // This puts the bottom at -0.2, the square's lower edge.
            doc.GetComponent<ObjectBottom>().m_Center = new Vector3(0f, -0.2f, 0f);
            doc.GetComponent<GravityObject>().m_DropSound = DropSoundType.Paper;
            doc.SetActive(false);
            GameObject white = Shape("Printer_E_A", printer.transform, new Vector3(0f, 0.3f, -0.05f), 0.4f);
            // The white sheet feeds 0.6 downward, from y 0.3 to -0.3, while a second tween on the
            // same object flattens it to 0.2 of its height. Both keep their default durations.
            TweenLocalPosition feed = white.AddComponent<TweenLocalPosition>();
            feed.from = white.transform.localPosition;
            feed.to = new Vector3(0f, -0.3f, -0.05f);
            TweenScale shrink = white.AddComponent<TweenScale>();
            shrink.from = Vector3.one;
            shrink.to = new Vector3(1f, 0.2f, 1f);
            white.SetActive(false);
            UITweener[] lights = Enumerable.Range(1, 3).Select(i =>
            {
                // With i running from 1 to 3, the lights sit at x -0.25, -0.05 and 0.15 and fade
                // from white to green in 0.5 s. lights[0] is therefore "Light1".
                TweenSpriteColor t = Make.Tween<TweenSpriteColor>(Shape("Light" + i, printer.transform, new Vector3(-0.45f + i * 0.2f, 0.3f, -0.1f), 0.1f), 0.5f);
                t.from = Color.white;
                t.to = Color.green;
                return (UITweener)t;
            }).ToArray();
            p.m_Tween1 = lights[0];
            p.m_Tween2 = lights[1];
            p.m_Tween3 = lights[2];
        }
    }
}
