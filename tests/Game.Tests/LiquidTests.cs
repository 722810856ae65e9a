/*
 * Scene tests for pouring and drinking liquids in the kitchen and at the treatment room's blood
 * drip, driven by simulated drags, taps and timed runs. A container's level is read from m_Value,
 * asserted from 0 when empty to 1 when full. Its colour is read from its material or its particle
 * start colour and compared with the tap's water colour kept here. The tests chain transfers: tap
 * to pot or jug, then to cup and the kid's mouth; teapot and dispenser to teacup and glass; needle
 * and bags to the patient.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>J17 liquids, in the kitchen on floor 2 (right) and at the blood drip in the treatment room.</summary>
public class LiquidTests
{
    static GameObject Kitchen(string path) { return Make.Find("BG/Game/Floors/Floor2/Kitchen/" + path); }
    static Vector3 Head(Character c) { return c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1").position; }
    static bool Mouth(Character c, string state) { return c.m_EmotionsPlayer.GetCurrentAnimatorStateInfo(0).IsName(state); }
    /// <summary>
    /// The water colour in 8-bit channels; a pot, jug or cup filled at the tap is expected to take
    /// exactly this colour.
    /// </summary>
    static readonly Color Water = new Color32(13, 166, 220, 255);

    [Fact]
    public void APotFilledAtTheTapPoursIntoTheCupAndTheKidDrinksIt()
    {
        World.EnterFloor(2, "Right");
        WC_Sink tap = Kitchen("Tap").GetComponent<WC_Sink>();
        LiquidContainer pot = Kitchen("Pot").GetComponent<LiquidContainer>(), cup = Kitchen("Cup").GetComponent<LiquidContainer>();
        Character kid = Kitchen("Kid").GetComponent<Character>();
        Vector3 potHome = pot.transform.position;
        // The tap is turned on with a tap before the pot is held under it.
        World.Tap(tap.gameObject);
        Assert.True(tap.m_Water.isPlaying);
        World.Drag(potHome, tap.transform.position);
        World.Run(0.8f);
        // After 0.8 s the pot is partly full; after 1.6 s it is full, and its shader _Alpha is 1.
        Assert.InRange(pot.m_Value, 0.2f, 0.8f);
        Assert.Equal(Water, pot.m_Material.color);
        World.Run(0.8f);
        Assert.Equal(1f, pot.m_Value);
        Assert.Equal(1f, pot.m_Material.GetFloat("_Alpha"));

        // Over the cup the pot gives it its water, at one full level a second, after 0.4 s.
        World.Drag(pot.transform.position, cup.transform.position);
        World.Run(1f);
        Assert.InRange(cup.m_Value, 0.4f, 0.8f);
        // The pour only moves water: after 1 s, less the 0.4 s delay, the cup holds about 0.6 and
        // the pot the other 0.4, which add up to 1.
        Assert.Equal(1f, pot.m_Value + cup.m_Value, 3);
        Assert.Equal(Water, cup.m_Material.color);
        World.Drag(pot.transform.position, potHome);
        World.Release();
        World.Run(0.5f);
        // The cup's level is kept once the pot is back, to show that drinking lowers it.
        float poured = cup.m_Value;

        // At the kid's mouth the cup is drunk until it is empty. (Met at its edge, farther than 0.6,
        // the mouth is let go, and taken again within a second while they overlap.)
        World.Drag(cup.transform.position, Head(kid));
        // 1.3 s gives the kid time to take the cup at the mouth and start the Drink state.
        World.Run(1.3f);
        Assert.True(Mouth(kid, "Drink"));
        Assert.True(cup.m_Value < poured);
        World.Run(1f);
        // One more second empties the cup, and the mouth goes back to Neutral.
        Assert.Equal(0f, cup.m_Value);
        Assert.True(Mouth(kid, "Neutral"));
        World.Release();
    }

    [Fact]
    public void TheCupTakesFromTheDrippingJugAndMovingItOffTheMouthEndsTheDrink()
    {
        World.EnterFloor(2, "Right");
        WC_Sink tap = Kitchen("Tap").GetComponent<WC_Sink>();
        DripLiquid jug = Kitchen("Jug").GetComponent<DripLiquid>();
        LiquidContainer cup = Kitchen("Cup").GetComponent<LiquidContainer>();
        Character kid = Kitchen("Kid").GetComponent<Character>();
        Vector3 jugHome = jug.transform.position;
        World.Tap(tap.gameObject);
        World.Drag(jugHome, tap.transform.position);
        // 1.6 s under the tap fills the jug. Full, it drips in the water colour, and the drip
        // stops as soon as the jug is let go.
        World.Run(1.6f);
        Assert.Equal(1f, jug.m_Value);
        Assert.True(jug.m_Dripping.emission.enabled);
        Assert.Equal(Water, jug.m_Dripping.main.startColor.color);
        World.Drag(jug.transform.position, jugHome);
        World.Release();
        Assert.False(jug.m_Dripping.emission.enabled);
        World.Run(0.5f);

        // The cup held to the jug does the Take action and takes all of its water: the cup ends at
        // 1 and the jug at 0.
        World.Drag(cup.transform.position, jug.transform.position);
        World.Run(1.6f);
        Assert.Equal("Take", cup.m_ActionToDo);
        Assert.Equal(1f, cup.m_Value);
        Assert.Equal(0f, jug.m_Value);
        Assert.Equal(Water, cup.m_Material.color);
        World.Release();

        // Drinking, the cup moved out of reach (but still on the head) ends the pour there.
        World.Drag(cup.transform.position, Head(kid));
        World.Run(1.3f);
        Assert.True(Mouth(kid, "Drink"));
        // m_Distance is true while the kid drinks from the cup. After the move 0.75 to the right
        // it is false, yet m_Other is still the mouth, since the cup remains on the head.
        Assert.True(cup.m_Distance);
        World.Drag(Head(kid), Head(kid) + new Vector3(0.75f, 0f, 0f), 3);
        // The level read right after the move must not change, so no more is drunk once the cup is
        // out of reach.
        float left = cup.m_Value;
        World.Run(0.3f);
        Assert.Same(kid.GetComponentInChildren<FillableMouth>(), cup.m_Other);
        Assert.False(cup.m_Distance);
        Assert.True(Mouth(kid, "Neutral"));
        Assert.Equal(left, cup.m_Value);
        World.Release();
    }

    [Fact]
    public void TheTeapotFillsTheTeacupAndTheDispenserHandsOutAGlassWhichPoursOn()
    {
        World.EnterFloor(2, "Right");
        TeaPot teapot = Kitchen("TeaPot").GetComponent<TeaPot>();
        FillableWater teacup = Kitchen("TeaCup").GetComponent<FillableWater>();
        Transform tea = teacup.transform.Find("PotWater");
        // The tea sprite's local position when empty is kept. The level moves it toward m_Full in
        // step with m_Value; at 0.5 it would sit halfway.
        Vector3 empty = tea.localPosition, home = teapot.transform.position;
        // Held 0.2 left of and above the teacup, the teapot tilts to 36 degrees and pours tea of
        // its own colour.
        World.Drag(home, teacup.transform.position + new Vector3(-0.2f, 0.2f, 0f));
        World.Run(0.6f);
        Assert.Equal(36f, teapot.transform.eulerAngles.z, 1);
        Assert.InRange(teacup.m_Value, 0.2f, 0.7f);
        Assert.Equal(teapot.m_Color, tea.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Vector3.Lerp(empty, teacup.m_Full, teacup.m_Value), tea.localPosition);
        World.Drag(teapot.transform.position, home);
        World.Release();
        // The tea level is kept for the top-up check. The full glass gives the teacup what it
        // lacks, so it keeps this much: with 0.4 brewed, it gives 0.6 and keeps 0.4.
        float brewed = teacup.m_Value;

        WaterDispenser dispenser = Kitchen("WaterDispenser").GetComponent<WaterDispenser>();
        ParticleSystem spout = dispenser.transform.Find("Particle").GetComponent<ParticleSystem>();
        // Tapped, the dispenser makes a glass under its spout and fills it; the glass cannot be
        // dragged while it fills.
        World.Tap(dispenser.gameObject);
        World.Run(1.2f);
        FillableWaterGlass glass = dispenser.transform.Find("GlassReference(Clone)").GetComponent<FillableWaterGlass>();
        Assert.Equal(dispenser.transform.position.x, glass.transform.position.x, 2);
        Assert.True(spout.emission.enabled);
        Assert.InRange(glass.m_Value, 0.1f, 0.8f);
        Assert.False(glass.GetComponent<GravityObject>().m_CanDrag);
        // 1.5 s more fills the glass to 1 in the dispenser's colour, lets it be dragged and stops
        // the spout.
        World.Run(1.5f);
        Assert.Equal(1f, glass.m_Value, 2);
        Assert.Equal(dispenser.m_Color, glass.m_Material.color);
        Assert.True(glass.GetComponent<GravityObject>().m_CanDrag);
        Assert.False(spout.emission.enabled);

        // The filled glass tilts toward the teacup and tops it up with water.
        World.Drag(glass.transform.position, teacup.transform.position);
        World.Run(0.3f);
        // Over the teacup the glass tilts to 30 degrees, and the teacup's liquid takes the
        // dispenser's colour.
        Assert.Equal(30f, glass.transform.eulerAngles.z, 1);
        Assert.Equal(dispenser.m_Color, tea.GetComponent<SpriteRenderer>().color);
        World.Run(1f);
        Assert.Equal(1f, teacup.m_Value);
        Assert.Equal(brewed, glass.m_Value, 1);
        World.Release();
    }

    [Fact]
    public void TheDispenserFillsTheTeacupHeldUnderItsSpoutInsteadOfHandingOutAGlass()
    {
        World.EnterFloor(2, "Right");
        WaterDispenser dispenser = Kitchen("WaterDispenser").GetComponent<WaterDispenser>();
        FillableWater teacup = Kitchen("TeaCup").GetComponent<FillableWater>();
        // The point 0.3 below the spout's particle, where the teacup is held.
        Vector3 under = dispenser.transform.Find("Particle").position + new Vector3(0f, -0.3f, 0f);
        World.Drag(teacup.transform.position, under);
        // Held near the screen's edge the camera pans a moment; the finger keeps the cup there.
        for (int i = 0; i < 60; i++) World.Touch(under);
        // A short second touch on the dispenser starts it while the teacup is held under it, so
        // the teacup is filled and no glass is made.
        Input.SetTouch(1, Camera.main.WorldToScreenPoint(World.On(dispenser.gameObject)));
        World.Run(1f / 60f);
        Input.ReleaseTouch(1);
        World.Run(2.5f);
        Assert.Equal(1f, teacup.m_Value, 2);
        Assert.Equal(dispenser.m_Color, teacup.transform.Find("PotWater").GetComponent<SpriteRenderer>().color);
        Assert.Null(dispenser.transform.Find("GlassReference(Clone)"));
        World.Release();
    }

    [Fact]
    public void TheDripNeedleOnAHandFillsAnEmptyBagWithBloodAndEmptiesAFullOne()
    {
        World.EnterFloor(2);
        Character patient = Make.Find("BG/Game/Floors/Floor2/TreatmentRoom/FluPatient").GetComponent<Character>();
        Transform hook = Make.Find("BG/Game/Floors/Floor2/TreatmentRoom/BagHolder").transform;
        LiquidContainer bag = hook.Find("BloodBag").GetComponent<LiquidContainer>();
        DripMount needle = Make.Find("BG/Game/Floors/Floor2/TreatmentRoom/Needle").GetComponent<DripMount>();
        Transform arm = patient.transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1");
        // Dropped at LeftArm3 1 of the patient's left arm, the needle mounts, is parented to
        // LeftArm2 1 and shows its heart tween.
        World.Drag(needle.transform.position, arm.Find("LeftArm3 1").position);
        World.Release();
        Assert.True(needle.m_IsMounted);
        Assert.Same(arm, needle.transform.parent);
        Assert.True(needle.m_HeartTween.activeSelf);
        World.Run(1f);
        Assert.True(needle.GetComponent<AudioSource>().isPlaying);
        // Starting from an empty bag, one second of drip fills it to between 0.1 and 0.2 with red
        // blood, and the shader _Alpha follows the level.
        Assert.InRange(bag.m_Value, 0.1f, 0.2f);
        Material blood = bag.transform.Find("BloodPack_Down/PotWater").GetComponent<MeshRenderer>().material;
        Assert.Equal(Color.red, blood.color);
        Assert.Equal(bag.m_Value, blood.GetFloat("_Alpha"));

        // Taken off the stand the bag keeps its blood; hung back, it gives it to the patient.
        World.Drag(bag.transform.position, bag.transform.position + new Vector3(1f, -0.5f, 0f));
        float kept = bag.m_Value;
        // Off the stand, the needle's sound stops at once.
        Assert.False(needle.GetComponent<AudioSource>().isPlaying);
        World.Drag(bag.transform.position, hook.position);
        World.Release();
        World.Run(0.5f);
        Assert.Same(hook, bag.transform.parent);
        // Hung back on the hook, the bag is parented to it again and its level falls below what it
        // kept.
        Assert.True(bag.m_Value < kept);
    }

    [Fact]
    public void ADrippingBloodBagPoursIntoTheBagOnTheStandAndDripsItsBlood()
    {
        World.EnterFloor(2);
        Transform room = Make.Find("BG/Game/Floors/Floor2/TreatmentRoom").transform;
        LiquidContainer bag = room.Find("BagHolder/BloodBag").GetComponent<LiquidContainer>();
        // Builds a full drip bag at runtime beside the stand, with GravityObject and DripLiquid
        // components.
        GameObject full = Make.Item(room, "FullBag", new Vector3(11f, 24.25f, 0f), new Vector2(0.4f, 0.5f), true, typeof(GravityObject), typeof(DripLiquid));
        foreach (string state in new[] { "BloodPack_Down", "BloodPack_Up" })
            Make.Node("PotWater", Make.Node(state, full.transform).transform, typeof(MeshRenderer));
        DripLiquid drip = full.GetComponent<DripLiquid>();
        // The new bag is marked as a blood bag that can spill, holding medical liquid, full at 1.
        drip.m_IsBloodBag = drip.m_CanSpillWater = true;
        drip.m_Type = LiquidContainer.LiquidType.Medical;
        drip.m_Value = 1f;
        drip.m_Dripping = Make.Node("Dripping", full.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        World.Run(0.1f);
        Color blood = new Color(0.6f, 0f, 0f);
        // The colour set here must reach both the upper mesh of the stand's bag and the drip
        // particle.
        drip.SetColor(blood);

        World.Drag(full.transform.position, bag.transform.position);
        World.Run(1f);
        // After a second held over the stand's bag, that bag holds between 0.3 and 0.8.
        Assert.InRange(bag.m_Value, 0.3f, 0.8f);
        Assert.Equal(blood, bag.transform.Find("BloodPack_Up/PotWater").GetComponent<MeshRenderer>().material.color);
        Assert.Equal(blood, drip.m_Dripping.main.startColor.color);
        World.Release();
    }
}
