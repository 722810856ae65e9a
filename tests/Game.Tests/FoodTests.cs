/*
 * Scene tests for feeding in the floor 2 kitchen, driven only by simulated drags, taps and
 * releases with fixed runs of game time between them. The helpers find kitchen objects by their
 * scene path, read the kid's head bone as the drop point and check the emotions animator's current
 * state by name. Each test takes food or an appliance through its steps. It then asserts what can
 * be seen: whether the food object is gone, which mouth state plays, and whether particles, audio
 * or animations run.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>J16 food and feeding, in the kitchen on floor 2 (right).</summary>
public class FoodTests
{
    /// <summary>
    /// Adds the kitchen's scene path in front, so callers pass only the part below it, such as
    /// "Kid" or "Grill".
    /// </summary>
    static GameObject Kitchen(string path) { return Make.Find("BG/Game/Floors/Floor2/Kitchen/" + path); }
    /// <summary>
    /// Food is dropped at the head bone, not the character's root. The head is read again on each
    /// call, so a moved or animated kid is still hit.
    /// </summary>
    static Vector3 Head(Character c) { return c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1").position; }
    /// <summary>
    /// Only layer 0 of the emotions animator is checked; the states used here are Open, Eat, Drink
    /// and Neutral.
    /// </summary>
    static bool Mouth(Character c, string state) { return c.m_EmotionsPlayer.GetCurrentAnimatorStateInfo(0).IsName(state); }

    /// <summary>Holds the food at the kid's mouth a moment and lets it go there.</summary>
    static void Feed(GameObject food, Character kid)
    {
        // The food is held at the head for half a second so the mouth can react. The second wait
        // after the release gives the eating step time to remove the food.
        World.Drag(food.transform.position, Head(kid));
        World.Run(0.5f);
        World.Release();
        World.Run(0.5f);
    }

    [Fact]
    public void TheKidEatsTheFoodItMayEatAndRefusesTheRest()
    {
        World.EnterFloor(2, "Right");
        Character kid = Kitchen("Kid").GetComponent<Character>();
        GameObject apple = Kitchen("Apple");
        // The apple is held over the head without letting go, so the mouth opens before anything
        // is eaten.
        World.Drag(apple.transform.position, Head(kid));
        World.Run(0.5f);
        Assert.True(Mouth(kid, "Open"));
        World.Release();
        World.Run(0.5f);
        // Unity's overloaded == reports a destroyed object as null, so this shows the apple was
        // eaten even though the variable still holds a reference.
        Assert.True(apple == null);
        Assert.True(Mouth(kid, "Eat"));
        // The mouth particle takes on the colour of the food it ate, red for the apple.
        Assert.Equal(Color.red, kid.m_MouthParticle.main.startColor.color);

        // The kid will not eat broccoli, nor the hamburger until it has been on the grill.
        GameObject broccoli = Kitchen("Broccoli"), burger = Kitchen("Hamburger");
        // Each refused item is put down at a different spot left of the head, at -1.6 and then
        // -2.4, so the two do not land on each other.
        float aside = -1.6f;
        foreach (GameObject refused in new[] { broccoli, burger })
        {
            World.Drag(refused.transform.position, Head(kid));
            World.Run(0.5f);
            // Refused food never opens the mouth, even while it is held right at the head.
            Assert.False(Mouth(kid, "Open"));
            World.Drag(Head(kid), Head(kid) + new Vector3(aside, 0f, 0f));
            aside -= 0.8f;
            World.Release();
            World.Run(0.5f);
            // The refused food is still alive after it is let go, so it was not eaten.
            Assert.False(refused == null);
        }
        HamburgerOven grill = Kitchen("Grill").GetComponent<HamburgerOven>();
        // The burger is dropped 0.5 above the grill's centre so that it comes to rest on it.
        World.Drag(burger.transform.position, grill.transform.position + new Vector3(0f, 0.5f, 0f));
        World.Release();
        World.Run(0.5f);
        // Once the burger is on the grill, the grill lists it and switches on its particle
        // emission and its audio.
        Assert.Contains(burger, grill.m_Hamburgers);
        Assert.True(grill.m_Particle.emission.enabled);
        Assert.True(grill.m_Audio.enabled);
        // Grilled now, the burger is no longer refused and is eaten.
        Feed(burger, kid);
        Assert.True(burger == null);
        // The extra 0.1 s lets the grill react to the burger being gone, and its smoke stops.
        World.Run(0.1f);
        Assert.False(grill.m_Particle.emission.enabled);
    }

    [Fact]
    public void ThePizzaBakesOnlyOverAFireFedWithLogsAndIsThenEaten()
    {
        World.EnterFloor(2, "Right");
        Character kid = Kitchen("Kid").GetComponent<Character>();
        PicaBake oven = Kitchen("PizzaOven").GetComponent<PicaBake>();
        GameObject pizza = Kitchen("Pizza"), log = Kitchen("Log");
        // The pizza dropped on the oven is held by the oven's snapper, but it cannot be eaten and
        // there is no smoke while the fire has no logs.
        World.Drag(pizza.transform.position, oven.transform.position);
        World.Release();
        World.Run(0.5f);
        Assert.Same(pizza.GetComponent<Snapper>(), oven.m_Snapper.m_SnapObject);
        Assert.False(pizza.GetComponent<CanEatFood>().m_Eatable);
        Assert.False(oven.m_Particle.emission.enabled);

        // Each log let go in the fire makes it bigger (0.1, then 0.5, 0.9 and 1.3 of its size).
        World.Drag(log.transform.position, oven.m_Flames.transform.position);
        World.Release();
        World.Run(0.3f);
        Assert.Equal(0.5f, oven.m_Flames.m_Multiplier, 3);
        // Tapping the log, which now lies in the fire, feeds it again and raises the multiplier
        // from 0.5 to 0.9.
        World.Tap(log);
        World.Run(0.2f);
        // At 0.9 the pizza is still not eatable; the next log brings the fire to 1.3, and only
        // then can it be eaten.
        Assert.False(pizza.GetComponent<CanEatFood>().m_Eatable);
        World.Tap(log);
        World.Run(0.2f);
        Assert.Equal(1.3f, oven.m_Flames.m_Multiplier, 3);
        Assert.True(pizza.GetComponent<CanEatFood>().m_Eatable);
        Assert.True(oven.m_Particle.emission.enabled);
        Assert.True(oven.GetComponent<AudioSource>().enabled);

        // Three seconds after the last log the fire starts dying down, a tenth a second.
        World.Run(2.6f);
        // 0.2 + 2.6 = 2.8 s have passed since the last log, still under three, so the size stays
        // at 1.3.
        Assert.Equal(1.3f, oven.m_Flames.m_Multiplier, 3);
        World.Run(0.4f);
        // At 3.2 s the fire has dropped one step of 0.1: 1.3 - 0.1 = 1.2.
        Assert.Equal(1.2f, oven.m_Flames.m_Multiplier, 3);
        // The pizza became eatable at 1.3 and can still be eaten while the fire shrinks.
        Feed(pizza, kid);
        Assert.True(pizza == null);
    }

    [Fact]
    public void TheFoodMachineSwapsALoafForToast()
    {
        World.EnterFloor(2, "Right");
        GameObject machine = Kitchen("FoodMachine"), loaf = Kitchen("Bread");
        // The loaf's starting point is kept to check that the toast comes out in the same place.
        Vector3 place = loaf.transform.position;
        World.Drag(place, machine.transform.position);
        World.Release();
        World.Run(0.5f);
        Assert.True(loaf == null);
        Assert.True(machine.GetComponent<Animation>().isPlaying);
        // 2.7 s more lets the machine finish and put out the toast, which is found by its clone
        // name.
        World.Run(2.7f);
        GameObject toast = Make.Find("Toast(Clone)");
        Assert.Equal("Food", toast.tag);
        // The toast must land at the loaf's starting height (to 2 decimals) and within 0.2 of its
        // x on either side.
        Assert.Equal(place.y, toast.transform.position.y, 2);
        Assert.InRange(toast.transform.position.x, place.x - 0.2f, place.x + 0.2f);

        // A click only runs the machine.
        World.Run(1f);
        World.Tap(machine);
        Assert.True(machine.GetComponent<Animation>().isPlaying);
        // Checked right after the tap: exactly one toast exists, so a tap without bread runs the
        // animation and makes no new food.
        Assert.Single(Object.FindObjectsOfType<CanEatFood>(), f => f.name == "Toast(Clone)");
    }

    [Fact]
    public void ALoafTakenBackOutOfTheFoodMachineIsNotSwappedAndTheOneLeftInItIs()
    {
        World.EnterFloor(2, "Right");
        GameObject machine = Kitchen("FoodMachine"), first = Kitchen("Bread");
        // The second loaf is a clone 0.6 to the right of the first, under the same parent.
        Vector3 place = first.transform.position, otherPlace = place + new Vector3(0.6f, 0f, 0f);
        GameObject second = Object.Instantiate(first, otherPlace, Quaternion.identity, first.transform.parent);
        // A short run lets the new clone settle in the scene before any touch.
        World.Run(0.1f);
        World.Drag(place, machine.transform.position);
        // A second finger carries the other loaf in, and the first takes its loaf out and lets go.
        for (int i = 0; i <= 10; i++)
        {
            // Finger 1 moves in 11 steps from the clone's spot to the machine, with i from 0 to 10
            // giving lerp factors 0, 0.1 … 1, one 60th of a second apart. All the while, finger 0
            // still holds the first loaf over the machine.
            Input.SetTouch(1, Camera.main.WorldToScreenPoint(Vector3.Lerp(otherPlace, machine.transform.position, i / 10f)));
            World.Run(1f / 60f);
        }
        World.Drag(machine.transform.position, place);
        World.Release();
        World.Run(0.5f);
        // Neither loaf has been swapped yet: the first was taken back out, and finger 1 still
        // holds the second.
        Assert.False(first == null);
        Assert.False(second == null);
        // Letting go of finger 1 drops the second loaf in the machine, and it is taken; the first
        // loaf stays.
        Input.ReleaseTouch(1);
        World.Run(0.5f);
        Assert.True(second == null);
        Assert.False(first == null);
    }

    [Fact]
    public void TheBabyDrinksItsMilkTheKetchupPoursAndTheCoffeeMachineFillsACup()
    {
        World.EnterFloor(2, "Right");
        Baby baby = Kitchen("Baby").GetComponent<Baby>();
        GameObject milk = Kitchen("Milk");
        // The bottle is held at the soother holder on the baby's head.
        World.Drag(milk.transform.position, baby.transform.Find("BabyHead/SootherHolder").position);
        World.Run(0.6f);
        Assert.True(baby.m_Emotion.GetCurrentAnimatorStateInfo(0).IsName("Eat"));
        // While the baby drinks, the bottle is tilted to 45 degrees; once it is let go, it goes
        // back to 0.
        Assert.Equal(45f, milk.transform.eulerAngles.z, 1);
        World.Release();
        World.Run(0.4f);
        Assert.True(baby.m_Emotion.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        Assert.Equal(0f, milk.transform.eulerAngles.z, 1);

        GameObject ketchup = Kitchen("Ketchup");
        ParticleSystem sauce = ketchup.transform.Find("Particle").GetComponent<ParticleSystem>();
        // Touch presses without moving. Pressed, the ketchup pours and tilts to 35 degrees. On
        // release, the emission is off at once, with no time run.
        World.Touch(ketchup.transform.position);
        World.Run(0.3f);
        Assert.True(sauce.emission.enabled);
        Assert.Equal(35f, ketchup.transform.eulerAngles.z, 1);
        World.Release();
        Assert.False(sauce.emission.enabled);

        // Pressed, the machine pours for a moment; a cup put under it is filled with coffee.
        GameObject machine = Kitchen("CoffeeMachine");
        ParticleSystem coffee = machine.transform.Find("Coffee").GetComponent<ParticleSystem>();
        World.Tap(machine);
        Assert.True(coffee.emission.enabled);
        // After 1.6 s the pour started by the press has stopped.
        World.Run(1.6f);
        Assert.False(coffee.emission.enabled);
        LiquidContainer cup = Kitchen("CoffeeCup").GetComponent<LiquidContainer>();
        // The cup is dropped 0.3 above the cup holder so that it settles into it.
        World.Drag(cup.transform.position, Kitchen("CupHolder").transform.position + new Vector3(0f, 0.3f, 0f));
        World.Release();
        // Within a second the machine pours by itself, and the cup is partly full, between 0.3 and
        // 0.9.
        World.Run(1f);
        Assert.True(coffee.emission.enabled);
        Assert.InRange(cup.m_Value, 0.3f, 0.9f);
        World.Run(1.5f);
        // After 1.5 s more the cup is full at 1 and coffee-coloured, and the pour has stopped.
        Assert.Equal(1f, cup.m_Value, 2);
        Assert.Equal(new Color(0.4f, 0.25f, 0.1f), cup.m_Material.color);
        Assert.False(coffee.emission.enabled);
    }
}
