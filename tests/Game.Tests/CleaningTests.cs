/*
 * Drives the cleaning and grooming tools on floor 3 through the World input helpers, then checks
 * sprite alpha, particle emission, audio, expressions and hair state after each gesture. Find
 * resolves names under the gym, Scrub rubs an item back and forth at a point, HoldAt holds an item
 * with its pivot on a chosen spot, and Emitting reads a particle system's emission flag. Several
 * tests chain steps on one character, so each step works on the state the previous one left, such
 * as the spray tinting the style the hood has just chosen.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>J25: cleaning and grooming in the gym on floor 3.</summary>
public class CleaningTests
{
    static GameObject Find(string path) { return Make.Find("BG/Game/Floors/Floor3/Gym/" + path); }

    /// <summary>Holds the object at a point, moving it back and forth by a little, for about the given time.</summary>
    static void Scrub(GameObject item, Vector3 at, float seconds)
    {
        World.Drag(item.transform.position, at);
        // Each round counts as 20/60 of a second, so the loop makes about three rounds per second;
        // for 1.2 it runs at t = 0, 0.33, 0.67 and 1.0, four rounds.
        for (float t = 0f; t < seconds; t += 20f / 60f)
        {
            // Each round goes 0.2 to the right and back, ending where it began, so the next round
            // and a following Scrub start from the same point.
            World.Drag(at, at + new Vector3(0.2f, 0f, 0f));
            World.Drag(at + new Vector3(0.2f, 0f, 0f), at);
        }
    }

    /// <summary>
    /// It reads the emission module's enabled flag rather than isPlaying, so a system that plays
    /// with emission switched off counts as not emitting.
    /// </summary>
    static bool Emitting(Transform t) { return t.GetComponent<ParticleSystem>().emission.enabled; }

    /// <summary>Picks the item up and holds it with its pivot at a point (after the pick offset has
    /// settled), the finger still down.</summary>
    static void HoldAt(GameObject item, Vector3 at)
    {
        World.Drag(item.transform.position, at);
        World.Run(0.3f);
        // The settled item may sit away from the finger; moving the finger by the same gap past
        // the target puts the pivot on it, so aiming at (5, 5) with the item at (5, 4.7) moves the
        // finger to (5, 5.3).
        Vector3 finger = at + (at - item.transform.position);
        World.Drag(at, finger, 3);
    }

    [Fact]
    public void TheTowelWipesAStainAway()
    {
        World.EnterFloor(3);
        Transform[] spots = Find("DirtSpots").GetComponent<DirtPositions>().m_Positions;
        // Only spots that have a child hold a stain, and the gym starts with three of them.
        Transform[] stains = spots.Where(s => s.childCount > 0).Select(s => s.GetChild(0)).ToArray();
        Assert.Equal(3, stains.Length);
        Transform stain = stains[0];
        // About two seconds of scrubbing 0.1 above the stain's pivot leaves it only partly faded,
        // with alpha between 0.2 and 0.5.
        Scrub(Find("Towel"), stain.position + new Vector3(0f, 0.1f, 0f), 2f);
        Assert.InRange(stain.GetComponent<SpriteRenderer>().color.a, 0.2f, 0.5f);
        Scrub(Find("Towel"), stain.position + new Vector3(0f, 0.1f, 0f), 1.2f);
        World.Release();
        // A further 1.2 s finishes it: its Dirt child is gone and alpha has reached zero or below.
        Assert.Null(stain.Find("Dirt"));
        Assert.True(stain.GetComponent<SpriteRenderer>().color.a <= 0f);
        Assert.NotEmpty(Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name == "MagicDust(Clone)"));
        // Another stain still has its Dirt, so the towel cleans only the one it is rubbed on.
        Assert.NotNull(spots.First(s => s.childCount > 0 && s.GetChild(0) != stain).GetChild(0).Find("Dirt"));
    }

    [Fact]
    public void TheBroomSweepsALeafInFivePassesAndTheTowelDriesWhatIsWet()
    {
        World.EnterFloor(3);
        GameObject broom = Find("Broom");
        Transform leaf = Find("Fallen").transform;
        // over is 0.8 above the leaf and off one unit to its right; one pass is off to over and
        // back again.
        Vector3 over = leaf.position + new Vector3(0f, 0.8f, 0f), off = over + new Vector3(1f, 0f, 0f);
        World.Drag(broom.transform.position, off);
        // Carrying the broom out to off already plays its sound.
        Assert.True(broom.GetComponent<AudioSource>().isPlaying);
        for (int pass = 1; pass <= 4; pass++)
        {
            World.Drag(off, over, 4);
            World.Drag(over, off, 4);
            // Each full pass takes 0.2 of alpha: 0.8 after the first pass, down to 0.2 after the
            // fourth.
            Assert.Equal(1f - 0.2f * pass, leaf.GetComponent<SpriteRenderer>().color.a, 3);
        }
        // The fifth pass leaves it invisible (a float's trace of alpha), the next one sweeps it away.
        World.Drag(off, over, 4);
        World.Drag(over, off, 4);
        Assert.Equal(0f, leaf.GetComponent<SpriteRenderer>().color.a, 3);
        // A destroyed Unity object compares equal to null, which is what the final leaf check
        // relies on after this extra half pass.
        World.Drag(off, over, 4);
        World.Release();
        // 0.1 s after release the broom's sound has stopped.
        World.Run(0.1f);
        Assert.False(broom.GetComponent<AudioSource>().isPlaying);
        Assert.True(leaf == null);

        // The towel, held over a wet baby and a wet character, stops their drips with a sound and a puff;
        // over one already dry, it stays silent.
        GameObject towel = Find("Towel");
        AudioSource clean = towel.transform.Find("CleanSound").GetComponent<AudioSource>();
        Transform babyWet = Find("Baby/WetParticle").transform, visitorWet = Find("Visitor/Body1/WetParticle").transform;
        foreach (Transform wet in new[] { babyWet, visitorWet })
        {
            ParticleSystem.EmissionModule e = wet.GetComponent<ParticleSystem>().emission;
            // EmissionModule is a handle onto the system, so setting enabled on this copy switches
            // the real emission on and gives the towel a drip to stop.
            e.enabled = true;
        }
        World.Drag(towel.transform.position, Find("Baby").transform.position);
        Assert.False(Emitting(babyWet));
        Assert.True(clean.isPlaying);
        // The sound is stopped by hand so the next moves can show that passing over the already
        // dry baby again does not replay it.
        clean.Stop();
        World.Drag(Find("Baby").transform.position, Find("Baby").transform.position + new Vector3(0f, 2f, 0f));
        World.Drag(Find("Baby").transform.position + new Vector3(0f, 2f, 0f), Find("Baby").transform.position);
        Assert.False(clean.isPlaying);
        World.Drag(Find("Baby").transform.position, Find("Visitor").transform.position);
        World.Release();
        Assert.False(Emitting(visitorWet));
        Assert.True(clean.isPlaying);
        // Carried on to the visitor and released, the towel dries it and plays again, and the two
        // dryings leave two puff clones.
        Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "TowelPuff(Clone)"));
        World.Run(2.1f);
        // The puff clones are gone 2.1 s later.
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name == "TowelPuff(Clone)"));
    }

    [Fact]
    public void TheBrushFoamsAndOpensTheMouthUntilItsPasteRunsOutAndTheTubePutsItBack()
    {
        World.EnterFloor(3);
        Character c = Find("Visitor").GetComponent<Character>();
        GameObject brush = Find("ToothBrush");
        Transform foam = brush.transform.Find("ToothBrush_Particle"), paste = brush.transform.Find("toothpaste");
        World.Drag(brush.transform.position, c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1").position);
        // Held at the head, the brush foams at once and its source is enabled; half a second later
        // the mouth is open.
        Assert.True(Emitting(foam));
        Assert.True(brush.GetComponent<AudioSource>().enabled);
        World.Run(0.5f);
        Assert.Equal(ExpressionType.Open, c.GetCurrentExpression());

        // Five seconds of brushing use the paste up: the foam stops and the paste fades.
        World.Run(5f);
        Assert.False(Emitting(foam));
        Assert.Equal(0f, paste.GetComponent<SpriteRenderer>().color.a, 3);
        World.Release();
        World.Run(1f);
        // A second after release the face is back to neutral.
        Assert.Equal(ExpressionType.Neutral, c.GetCurrentExpression());
        // Moved again with its paste used up, the brush does not foam.
        World.Drag(brush.transform.position, brush.transform.position + new Vector3(-1f, 0f, 0f));
        Assert.False(Emitting(foam));
        World.Release();
        World.Run(1f);

        // The tube held against the brush puts paste back on it, and the brush foams again.
        World.Drag(Find("Toothpaste").transform.position, brush.transform.position);
        World.Release();
        World.Run(0.5f);
        // Half a second after the tube is dropped on it, the paste is back to full alpha.
        Assert.Equal(1f, paste.GetComponent<SpriteRenderer>().color.a, 3);
        // Foam follows the finger: a touch 0.15 left of the brush's pivot starts it and release
        // stops it.
        World.Touch(brush.transform.position + new Vector3(-0.15f, 0f, 0f));
        Assert.True(Emitting(foam));
        World.Release();
        Assert.False(Emitting(foam));
    }

    [Fact]
    public void TheHoodStylesTheSeatedHairAndTheSprayTheDryerAndThePerfumeReachTheCharacter()
    {
        World.EnterFloor(3);
        Character c = Find("Visitor").GetComponent<Character>();
        Transform hair = c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Hair");

        // The perfume, held at the character (its spray goes right), makes it smile.
        Parfume perfume = Find("Perfume").GetComponent<Parfume>();
        // The spot is 1.4 left of and 2.2 above the character; held there, the perfume already
        // emits but has no target yet.
        Vector3 above = c.transform.position + new Vector3(-1.4f, 2.2f, 0f);
        HoldAt(perfume.gameObject, above);
        Assert.Null(perfume.m_LastTarget);
        Assert.True(perfume.transform.Find("Particle_flow").GetComponent<ParticleSystem>().emission.enabled);
        // Lowering it by one unit brings the spray onto the character, which is recorded as the
        // last target within 0.05 s.
        World.Drag(perfume.transform.position, perfume.transform.position + new Vector3(0f, -1f, 0f), 2);
        World.Run(0.05f);
        Assert.Same(c, perfume.m_LastTarget);
        World.Run(0.3f);
        Assert.Equal(ExpressionType.Smile, c.GetCurrentExpression());
        World.Release();

        // Seated under the hood, a click lowers it: the hair turns to a style of the same colour and
        // the hood rises again.
        Transform seat = Find("Salon/DryerChair").transform;
        // Subtracting m_Bottom.m_Center turns the wanted bottom point, 0.1 above the seat, into
        // the point for the character's pivot.
        World.Drag(c.transform.position, seat.position - c.m_Bottom.m_Center + new Vector3(0f, 0.1f, 0f));
        World.Release();
        World.Run(0.6f);
        Assert.Same(c, seat.GetComponent<ChairDryer>().m_Character);
        // The colour is set and kept in one statement so the new style can be compared against it.
        Color before = hair.Find("Hair1").GetComponent<SpriteRenderer>().color = new Color(0.6f, 0.3f, 0.1f);
        GameObject hood = Find("Salon/DryerHood");
        World.Tap(hood);
        World.Run(1f);
        // A tap lowers the hood, and one second later it sits at local y 3.4 with its particles
        // running.
        Assert.Equal(3.4f, hood.transform.localPosition.y, 3);
        Assert.True(Emitting(hood.transform.Find("Particle")));
        World.Run(1.1f);
        Assert.False(hair.Find("Hair1").gameObject.activeSelf);
        // Single throws unless exactly one child of the hair is active, so this also proves the
        // old style was hidden and not joined by another.
        Transform style = hair.Cast<Transform>().Single(t => t.gameObject.activeSelf);
        Assert.StartsWith("Afro", style.name);
        Assert.Equal(before, style.GetComponent<SpriteRenderer>().color);
        World.Run(0.6f);
        // 0.6 s later the hood has risen back to y 4 and its particles have stopped.
        Assert.Equal(4f, hood.transform.localPosition.y, 3);
        Assert.False(Emitting(hood.transform.Find("Particle")));

        // The spray aimed at the hair tints it towards its colour the longer it sprays.
        HairSpray spray = Find("HairSpray").GetComponent<HairSpray>();
        Vector3 hairLine = c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/HairTrigger").position;
        // The spray is held one unit left of and 0.2 below the hair trigger.
        HoldAt(spray.gameObject, hairLine + new Vector3(-1f, -0.2f, 0f));
        World.Run(1f);
        Color tinted = style.GetComponent<SpriteRenderer>().color;
        // After a second the green and blue of the style have both grown above the set 0.3 and
        // 0.1, and the spray's m_Delta is positive.
        Assert.True(tinted.g > before.g && tinted.b > before.b && spray.m_Delta > 0f);
        World.Release();

        // The hand dryer blows the hair and closes the eyes while it is held at it.
        GameObject blower = Find("HandDryer");
        HoldAt(blower, hairLine + new Vector3(-1.6f, 0f, 0f));
        Assert.True(hair.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HairAnimation"));
        Animator eyes = c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Eyes").GetComponent<Animator>();
        Assert.True(eyes.GetBool("Close"));
        World.Release();
        // Release puts the hair back to Idle and reopens the eyes with no time run in between.
        Assert.True(hair.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        Assert.False(eyes.GetBool("Close"));
    }

    [Fact]
    public void TheEmptyBathSplashesAndThePenWearsThePapersMaskAway()
    {
        World.EnterFloor(3);
        GameObject bath = Find("BabyBath");
        // edge lies 0.6 right of and 0.2 below the bath's pivot, and it is touched later while the
        // baby is seated.
        Vector3 edge = bath.transform.position + new Vector3(0.6f, -0.2f, 0f);
        World.Tap(bath);
        World.Run(0.2f);
        Assert.True(bath.GetComponent<AudioSource>().isPlaying);
        // Tapped while empty, the bath plays its sound and spawns exactly one splash clone within
        // 0.2 s.
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "WaterEffect(Clone)");

        GameObject baby = Find("Baby");
        World.Drag(baby.transform.position, Find("BabyBath/BathSeat").transform.position + new Vector3(0f, 0.6f, 0f));
        World.Release();
        World.Run(2.1f);
        // Dropped 0.6 above the seat, the baby has snapped into it 2.1 s later, with its Bath flag
        // set.
        Assert.Same(baby, Find("BabyBath/BathSeat").GetComponent<BabySnapperHolder>().m_SnapObject.gameObject);
        Assert.True(baby.GetComponent<Animator>().GetBool("Bath"));
        // With the baby seated, the sound is stopped by hand so the touch at the edge can be shown
        // to neither restart it nor splash.
        bath.GetComponent<AudioSource>().Stop();
        World.Touch(edge);
        World.Release();
        World.Run(0.2f);
        Assert.False(bath.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name == "WaterEffect(Clone)"));

        // Moved about on the paper, the pen wears the mask (held still, it does not).
        GameObject pen = Find("Pen");
        Material mask = Find("Paper/Mask").GetComponent<MeshRenderer>().material;
        Vector3 paper = Find("Paper").transform.position;
        World.Drag(pen.transform.position, paper);
        Assert.True(pen.GetComponent<AudioSource>().enabled);
        // Three back and forth rubs of 0.3 by 0.2 wear the mask's _Alpha into the range 0.5 to
        // 0.9.
        for (int i = 0; i < 3; i++)
        {
            World.Drag(paper, paper + new Vector3(0.3f, 0.2f, 0f));
            World.Drag(paper + new Vector3(0.3f, 0.2f, 0f), paper);
        }
        World.Run(0.1f);
        float written = mask.GetFloat("_Alpha");
        Assert.InRange(written, 0.5f, 0.9f);
        World.Run(0.5f);
        // Half a second with the pen held still leaves _Alpha exactly unchanged.
        Assert.Equal(written, mask.GetFloat("_Alpha"));
        World.Release();
        // Release disables the pen's source.
        Assert.False(pen.GetComponent<AudioSource>().enabled);
    }
}
