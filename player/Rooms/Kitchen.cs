// Floor 2, x 22..39: the kitchen (J16 food and feeding, J17 liquids). On the floor: the food machine
// with a loaf to swap for toast, the grill, food (an apple, broccoli the kid will not eat, a raw
// hamburger), the kid to feed, the pizza oven over its fire with a log and a raw pizza, the baby
// and its milk, and under the shelf the coffee machine and its cup. On the shelf: a pot, a cup and a
// dripping jug by the tap, the teacup and the teapot, ketchup, a rolling pin, and the water
// dispenser that hands out filled glasses. What is held a while (fed, poured, filled) stays within
// x 24..36, as near the screen's edges a held object pans the camera. Art and sounds are blank
// placeholders.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public class Kitchen : Room
    {
        /// <summary>The layer of what the teapot and the water dispenser pour into.</summary>
        public const int WaterLayer = 11;

        Transform m_Room;

        public override void Build(Hospital h)
        {
            m_Room = Make.Node("Kitchen", h.Floor(2).transform).transform;
            Character kid = Characters.Make(h, "Kid", m_Room, new Vector3(30f, TreatmentRoom.Standing(2), 0f));

            // The coffee machine pours into the cup put under it, and pours when pressed.
            GameObject machine = Make.Node("CoffeeMachine", m_Room, new Vector3(37.3f, 25.6f, 1f), typeof(CoffeMashine));
            Make.Sprite(machine, 0.8f);
            Make.Box(machine, new Vector2(0.8f, 0.8f));
            GameObject cupHolder = Make.Node("CupHolder", m_Room, new Vector3(37.3f, 24.3f, 1f), typeof(WaterMashineSnapperHolder));
            Make.Box(cupHolder, new Vector2(0.6f, 0.6f), true);
            WaterMashineSnapperHolder coffee = cupHolder.GetComponent<WaterMashineSnapperHolder>();
            coffee.m_CanOrder = machine.GetComponent<CoffeMashine>().m_CanOrder = false;
            coffee.m_SnapTags = new List<string> { "Cup" };
            coffee.m_FillSound = CustomSoundType.Coffee;
            coffee.m_Particle = TreatmentRoom.Particles("Coffee", machine.transform, new Vector3(0f, -0.5f, 0f));
            ParticleSystem.MainModule brew = coffee.m_Particle.main;
            brew.startColor = new Color(0.4f, 0.25f, 0.1f);
            machine.GetComponent<CoffeMashine>().m_Coffe = coffee;
            Container("CoffeeCup", new Vector3(38.3f, 24.15f, 0f), new Vector2(0.3f, 0.3f), typeof(Snapper)).tag = "Cup";

            // Ketchup tilts and pours while held; the rolling pin's flour stays off.
            TreatmentRoom.Particles("Particle", Item("Ketchup", new Vector3(36.4f, 27.3f, 0f), new Vector2(0.25f, 0.6f), typeof(Tomato)).transform, new Vector3(0f, 0.35f, 0f));
            GameObject pin = Item("RollingPin", new Vector3(37.1f, 27.08f, 0f), new Vector2(0.7f, 0.15f), typeof(RollingPin));
            TreatmentRoom.Particles("Particle", pin.transform, Vector3.zero);
            pin.GetComponent<RollingPin>().m_Trails = Make.Node("Trails", pin.transform);

            Food("Apple", new Vector3(25.9f, 24.15f, 0f), new Vector2(0.3f, 0.3f), true).gameObject.AddComponent<ObjectColor>().m_Color = Color.red;
            Food("Broccoli", new Vector3(26.5f, 24.15f, 0f), new Vector2(0.3f, 0.3f), true).m_CharactersWontEat.Add(kid);
            Food("Hamburger", new Vector3(27.1f, 24.12f, 0f), new Vector2(0.4f, 0.25f), false);

            // The grill smokes and sizzles while food lies on it, and grilled food may be eaten.
            GameObject grill = Make.Node("Grill", m_Room, new Vector3(24.9f, 24.3f, 1f), typeof(HamburgerOven));
            Make.Sprite(grill, 0.9f);
            Make.Box(grill, new Vector2(0.9f, 0.6f), true);
            HamburgerOven oven = grill.GetComponent<HamburgerOven>();
            oven.m_Particle = TreatmentRoom.Particles("Smoke", grill.transform, new Vector3(0f, 0.4f, 0f));
            oven.m_Audio = TreatmentRoom.Source(grill, "Sizzle", true);
            oven.m_Audio.playOnAwake = true;
            oven.m_Audio.enabled = false;

            BuildPizzaOven();
            BuildFoodMachine(h);

            // The baby drinks from the milk bottle held to its mouth.
            Baby baby = Characters.MakeBaby(h, "Baby", m_Room, new Vector3(34.8f, 24.5f, 0f));
            GameObject mouth = Make.Node("SootherHolder", baby.transform.Find("BabyHead"), new Vector3(0f, -0.1f, -0.01f), typeof(SootherSnapperHolder));
            Make.Box(mouth, new Vector2(0.3f, 0.2f), true);
            SootherSnapperHolder soother = mouth.GetComponent<SootherSnapperHolder>();
            soother.m_CanOrder = false;
            soother.m_Baby = baby;
            soother.m_SnapTags = new List<string> { "Soother" };
            Item("Milk", new Vector3(35.7f, 24.25f, 0f), new Vector2(0.2f, 0.5f), typeof(GravityObject), typeof(Milk));

            BuildShelf();
        }

        /// <summary>The pizza oven holds the pizza over the fire; logs dropped into the fire make it
        /// bigger, and a big enough fire bakes what the oven holds.</summary>
        void BuildPizzaOven()
        {
            GameObject ovenObject = Make.Node("PizzaOven", m_Room, new Vector3(31.8f, 24.9f, 1f), typeof(SnapperHolder), typeof(PicaBake));
            Make.Sprite(ovenObject, 1f);
            Make.Box(ovenObject, new Vector2(1f, 0.5f), true);
            SnapperHolder holder = ovenObject.GetComponent<SnapperHolder>();
            holder.m_CanOrder = false;
            holder.m_SnapName = "Pizza";
            PicaBake bake = ovenObject.GetComponent<PicaBake>();
            bake.m_Snapper = holder;
            bake.m_Particle = TreatmentRoom.Particles("Steam", ovenObject.transform, new Vector3(0f, 0.4f, 0f));
            TreatmentRoom.Source(ovenObject, "Bake", true).playOnAwake = true;

            GameObject fire = Make.Node("Flames", m_Room, new Vector3(31.8f, 24.3f, 1f), typeof(FlameResizer));
            Make.Box(fire, new Vector2(1f, 0.5f), true);
            for (int i = 0; i < 2; i++)
            {
                GameObject flame = Make.Node("Flame" + i, fire.transform, new Vector3(-0.2f + i * 0.4f, 0f, 0f));
                Make.Sprite(flame, 0.4f);
                TweenScale flicker = Make.Tween<TweenScale>(flame, 0.5f);
                flicker.from = Vector3.one * 0.8f;
                flicker.to = Vector3.one * 1.2f;
            }
            bake.m_Flames = fire.GetComponent<FlameResizer>();
            Item("Log", new Vector3(32.8f, 24.1f, 0f), new Vector2(0.5f, 0.15f), typeof(GravityObject)).tag = "Log";
            Food("Pizza", new Vector3(33.4f, 24.07f, 0f), new Vector2(0.5f, 0.12f), false).gameObject.AddComponent<Snapper>();
        }

        /// <summary>The food machine takes a loaf dropped into it and, after its animation, hands out
        /// toast where the loaf lay.</summary>
        void BuildFoodMachine(Hospital h)
        {
            GameObject machine = Make.Node("FoodMachine", m_Room, new Vector3(22.9f, 25f, 1f), typeof(FoodExchanger), typeof(Animation));
            Make.Sprite(machine, 1.2f);
            Make.Box(machine, new Vector2(1f, 1.2f), true);
            Make.Node("DestroyPosition", machine.transform, new Vector3(0f, 0.3f, -0.1f));
            Make.Node("CreatePosition", machine.transform, new Vector3(0f, -0.3f, -0.1f));
            TreatmentRoom.Particles("Particle", machine.transform, new Vector3(0f, -0.4f, -0.1f));
            TreatmentRoom.Particles("Particle_flow", machine.transform, new Vector3(0f, 0.6f, -0.1f));
            FoodExchanger exchanger = machine.GetComponent<FoodExchanger>();
            exchanger.m_CanOrder = false;
            exchanger.m_Sound = CustomSoundType.Bling;

            Vector3 loafPlace = new Vector3(24f, 24.12f, 0f);
            GameObject loaf = Item("Bread", loafPlace, new Vector2(0.4f, 0.24f), typeof(GravityObject));
            loaf.tag = "FoodExchangable";
            GameObject toast = TreatmentRoom.Item(h.m_Prefabs, "Toast", loafPlace, new Vector2(0.3f, 0.24f), false, typeof(GravityObject), typeof(CanEatFood));
            toast.tag = "Food";
            exchanger.m_Changables = new[]
            {
                new ChangableObject { Name = "Bread", m_Input = loaf.GetComponent<SpriteRenderer>().sprite, m_Outputs = new List<GameObject> { toast } }
            };
        }

        /// <summary>The shelf: the pot, cup and jug by the tap, the teapot and its teacup, and the water
        /// dispenser, whose glass slides out under the tap and fills.</summary>
        void BuildShelf()
        {
            GameObject shelf = Make.Node("Shelf", m_Room, new Vector3(35f, 26.9f, 1f));
            shelf.layer = Hospital.GroundLayer;
            Make.Sprite(shelf, 8f);
            Make.Box(shelf, new Vector2(8f, 0.2f));

            LiquidContainer pot = Container("Pot", new Vector3(31.6f, 27.25f, 0f), new Vector2(0.5f, 0.5f));
            pot.m_CanRecieveWater = pot.m_CanGiveWater = pot.m_CanSpillWater = true;
            LiquidContainer cup = Container("Cup", new Vector3(32.3f, 27.15f, 0f), new Vector2(0.3f, 0.3f));
            cup.m_RotateToTarget = true;
            DripLiquid jug = (DripLiquid)Container("Jug", new Vector3(32.9f, 27.2f, 0f), new Vector2(0.3f, 0.4f), typeof(DripLiquid));
            jug.m_CanGiveWater = jug.m_CanSpillWater = true;
            jug.m_Dripping = TreatmentRoom.Particles("Dripping", jug.transform, new Vector3(0f, -0.2f, 0f));

            GameObject tap = Make.Node("Tap", m_Room, new Vector3(33.8f, 28.3f, 1f), typeof(WC_Sink));
            Make.Sprite(tap, 0.9f);
            Make.Box(tap, new Vector2(0.9f, 0.6f), true);
            WC_Sink sink = tap.GetComponent<WC_Sink>();
            sink.m_CanOrder = false;
            sink.m_Sound = CustomSoundType.Water;
            sink.m_Water = Make.Node("Water", tap.transform, new Vector3(0f, -0.3f, 0f), typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            ParticleSystem.MainModule water = sink.m_Water.main;
            water.playOnAwake = false;
            TreatmentRoom.Source(tap, "Tap", true);

            GameObject teapot = Item("TeaPot", new Vector3(35.4f, 27.2f, 0f), new Vector2(0.5f, 0.4f), typeof(TeaPot));
            TreatmentRoom.Particles("Particle", teapot.transform, new Vector3(0.3f, 0.1f, 0f));
            teapot.GetComponent<TeaPot>().m_Color = new Color(0.6f, 0.35f, 0.1f);
            teapot.GetComponent<TeaPot>().m_MaskWater = 1 << WaterLayer;
            GameObject teacup = Item("TeaCup", new Vector3(34.6f, 27.15f, 0f), new Vector2(0.3f, 0.3f), typeof(GravityObject), typeof(FillableWater));
            teacup.layer = WaterLayer;
            Make.Sprite(Make.Node("PotWater", teacup.transform, new Vector3(0f, -0.1f, -0.01f)), 0.25f);
            FillableWater tea = teacup.GetComponent<FillableWater>();
            tea.m_Full = new Vector3(0f, 0.05f, -0.01f);
            tea.m_CanRecieveWater = true;

            GameObject dispenser = Make.Node("WaterDispenser", m_Room, new Vector3(38.3f, 28.6f, 1f), typeof(WaterDispenser));
            Make.Sprite(dispenser, 0.8f);
            Make.Box(dispenser, new Vector2(0.6f, 0.8f));
            WaterDispenser water2 = dispenser.GetComponent<WaterDispenser>();
            water2.m_CanOrder = false;
            water2.m_Color = new Color(0.7f, 0.85f, 1f);
            water2.m_MaskWater = 1 << WaterLayer;
            TreatmentRoom.Particles("Particle", dispenser.transform, new Vector3(0f, -0.5f, 0f));
            GameObject glass = TreatmentRoom.Item(dispenser.transform, "GlassReference", new Vector3(0.5f, -1.45f, -0.1f), new Vector2(0.25f, 0.3f), true,
                typeof(GravityObject), typeof(FillableWaterGlass));
            Make.Node("PotWater", glass.transform, new Vector3(0f, 0f, -0.01f), typeof(MeshRenderer));
            glass.GetComponent<GravityObject>().m_CanDrag = false;
            glass.GetComponent<FillableWaterGlass>().m_CanGiveWater = true;
            TweenLocalPosition slide = Make.Tween<TweenLocalPosition>(glass, 0.3f);
            slide.from = glass.transform.localPosition;
            slide.to = new Vector3(0f, -1.45f, -0.1f);
            slide.enabled = true;
            glass.SetActive(false);
        }

        GameObject Item(string name, Vector3 position, Vector2 size, params System.Type[] scripts)
        {
            return TreatmentRoom.Item(m_Room, name, position, size, false, scripts);
        }

        /// <summary>Food the mouth eats: eatable at once, or only once cooked.</summary>
        CanEatFood Food(string name, Vector3 position, Vector2 size, bool eatable)
        {
            GameObject go = Item(name, position, size, typeof(GravityObject), typeof(CanEatFood));
            go.tag = "Food";
            CanEatFood food = go.GetComponent<CanEatFood>();
            food.m_Eatable = eatable;
            return food;
        }

        /// <summary>A container of food liquid (a trigger, so it meets others), empty at start, with the
        /// "PotWater" mesh its level and colour show on; it takes, receives and may be drunk from.</summary>
        LiquidContainer Container(string name, Vector3 position, Vector2 size, params System.Type[] extra)
        {
            List<System.Type> scripts = new List<System.Type> { typeof(GravityObject) };
            scripts.AddRange(extra);
            if (!scripts.Exists(t => typeof(LiquidContainer).IsAssignableFrom(t))) scripts.Add(typeof(LiquidContainer));
            GameObject go = TreatmentRoom.Item(m_Room, name, position, size, true, scripts.ToArray());
            Make.Node("PotWater", go.transform, new Vector3(0f, 0f, -0.01f), typeof(MeshRenderer));
            LiquidContainer c = go.GetComponent<LiquidContainer>();
            c.m_CanTakeWater = c.m_CanRecieveWater = c.m_Drinkable = true;
            // Nothing decided yet: a scene holds an empty text here, never none.
            c.m_ActionToDo = string.Empty;
            return c;
        }
    }
}
