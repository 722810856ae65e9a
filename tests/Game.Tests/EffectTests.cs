/*
 * Tests floor 3's timed decorations, the particle manager, PolygonBuilding contours and the Test
 * component. Most tests enter floor 3 from the "Right", run time in steps, and then read
 * transforms, material texture offsets and tween fields. Particle copies made by the manager are
 * told apart from the rooms' own systems by the "(Clone)" suffix Unity gives instantiated objects,
 * and their prefab names are parsed back into ParticleType values. The last test redirects Console
 * output while the floor loads and restores it afterwards.
 */
using System.Collections.Generic;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J28 particles and ambient effects, the J26 tween components of the playroom (floor 3) and
/// J35 the Test component.</summary>
public class EffectTests
{
    /// <summary>
    /// Make.Find takes a full path, so only the part below floor 3 is added here.
    /// </summary>
    static GameObject Find(string name) { return Make.Find("BG/Game/Floors/Floor3/" + name); }

    /// <summary>The particle systems made from the manager's prefabs (copies), not the rooms' own.</summary>
    static ParticleSystem[] Made() { return System.Array.FindAll(Object.FindObjectsOfType<ParticleSystem>(), p => p.name.EndsWith("(Clone)")); }

    /// <summary>
    /// Every floor 3 test enters the same way, from the "Right".
    /// </summary>
    static void Playroom() { World.EnterFloor(3, "Right"); }

    [Fact]
    public void TheFanTheTVTheWaterTheBubbleAndThePosterChangeAsTimeGoesBy()
    {
        Playroom();
        Transform fan = Find("Fan").transform;
        Material tv = Find("TV").GetComponent<Renderer>().sharedMaterial;
        Material water = Find("Aquarium/Water").GetComponent<Renderer>().sharedMaterial;
        Transform bubble = Find("Aquarium/Bubble").transform;
        Quaternion turn = fan.rotation;
        // Starting values are taken so that the later checks measure change rather than absolute
        // values.
        float scroll = tv.mainTextureOffset.x, drift = water.mainTextureOffset.x;
        // The bubble starts at a scale between 0.1 and 0.9.
        Assert.InRange(bubble.localScale.x, 0.1f, 0.9f);
        World.Run(0.25f);
        // In 0.25 s the fan turns 90 degrees, which is 360 per second. The TV scrolls 0.0625,
        // which is 0.25 per second, and the water drifts 0.025, which is 0.1 per second.
        Assert.Equal(90f, Quaternion.Angle(turn, fan.rotation), 0);
        Assert.Equal(scroll + 0.0625f, tv.mainTextureOffset.x, 2);
        Assert.Equal(0f, tv.mainTextureOffset.y);
        Assert.Equal(drift + 0.025f, water.mainTextureOffset.x, 2);
        World.Run(10f, 0.1f);
        // After 10.25 s in all, the bubble has grown to full size and the water has not moved
        // since 0.25 s. The TV kept going: 10.25 s at 0.25 per second is 2.5625, which wraps into
        // 0 to 1.
        Assert.Equal(Vector3.one, bubble.localScale);
        Assert.Equal(drift + 0.025f, water.mainTextureOffset.x, 2);
        Assert.Equal(Mathf.Repeat(scroll + 2.5625f, 1f), tv.mainTextureOffset.x, 2);
        Assert.Equal(new Color(0.3f, 0.6f, 1f), Find("Poster").GetComponent<Renderer>().sharedMaterial.GetColor("_ColorUnder"));
    }

    [Fact]
    public void CloudsCrossTheWindowAgainAtRandomSpeedsAndTheBalloonFliesAgainAfterAWhile()
    {
        Playroom();
        Transform clouds = Find("Window/Clouds").transform, balloon = Find("Window/Balloon").transform;
        TweenLocalPosition cloudsTween = clouds.GetComponent<TweenLocalPosition>(), balloonTween = balloon.GetComponent<TweenLocalPosition>();
        // The balloon's colour is one of the entries in its RandomColor list.
        Assert.Contains(balloon.GetComponent<SpriteRenderer>().color, balloon.GetComponent<RandomColor>().m_Colors);
        World.Run(1.5f, 0.1f);
        // At 1.5 s the balloon is partway up, between -1.4 and 1.7.
        Assert.InRange(balloon.localPosition.y, -1.4f, 1.7f);
        World.Run(3.7f, 0.1f);
        Assert.True(clouds.localPosition.x > 0.5f);
        Assert.Equal(-1.5f, balloon.localPosition.y, 3);
        // By 5.2 s the clouds are past x 0.5, and the balloon is back at -1.5 with a new delay of
        // 30 to 50 s.
        Assert.InRange(balloonTween.delay, 30f, 50f);

        World.Run(2f, 0.1f);
        // Two seconds later the clouds have started again from the left, their tween enabled with
        // a duration of 6 to 10 s.
        Assert.True(clouds.localPosition.x < 0f);
        Assert.True(cloudsTween.enabled);
        Assert.InRange(cloudsTween.duration, 6f, 10f);
        // Run until 4 s before the delay ends: the balloon is still at rest, and 3 s later it has
        // risen above -1.
        World.Run(balloonTween.delay - 4f, 0.25f);
        Assert.Equal(-1.5f, balloon.localPosition.y, 3);
        World.Run(3f, 0.1f);
        Assert.True(balloon.localPosition.y > -1f);
    }

    [Fact]
    public void TheFishSwimsToAnotherSpotEachTimeTakingItsHeightOverAHundredSeconds()
    {
        Playroom();
        RandomLocalTween fish = Find("Aquarium/Tank/Fish").GetComponent<RandomLocalTween>();
        TweenLocalPosition swim = fish.GetComponent<TweenLocalPosition>();
        // The list starts with the fish's current target, so the first change can be checked
        // against it.
        List<Vector3> targets = new List<Vector3> { swim.to };
        // At most 300 frames of 1/60 s, which is 5 s, stopping once 5 targets are gathered.
        for (int i = 0; i < 300 && targets.Count < 5; i++)
        {
            World.Run(1f / 60f);
            // Only frames where the target changed are checked. The new tween starts from the old
            // target, and its duration is the vertical distance over 100, for example 2 units up
            // gives 0.02 s.
            if (swim.to == targets[targets.Count - 1]) continue;
            Assert.Equal(targets[targets.Count - 1], swim.from);
            Assert.Equal(Mathf.Abs(swim.to.y - swim.from.y) / 100f, swim.duration, 4);
            targets.Add(swim.to);
        }
        Assert.Equal(5, targets.Count);
        for (int i = 0; i < targets.Count; i++)
        {
            // Every target is one of the fish's listed positions, and no target repeats the one
            // just before it.
            Assert.Contains(targets[i], fish.m_Positions);
            if (i > 0) Assert.NotEqual(targets[i - 1], targets[i]);
        }
        // After StopAnimation the fish rests at its last target, and the tween stays disabled.
        fish.StopAnimation();
        World.Run(1f);
        Assert.Equal(targets[targets.Count - 1], fish.transform.localPosition);
        Assert.False(swim.enabled);
    }

    [Fact]
    public void TheSignPopsInAgainEachTimeTheFloorIsShown()
    {
        Playroom();
        Transform sign = Find("Sign").transform;
        // Leaving floor 3 hides the sign, sets its scale to zero and enables its TweenScale.
        // Coming back up, it grows to full size again.
        Assert.Equal(Vector3.one, sign.localScale);
        World.Click("BG/Game/App/GUI/Down/Down");
        World.Run(3f);
        Assert.False(sign.gameObject.activeInHierarchy);
        Assert.Equal(Vector3.zero, sign.localScale);
        Assert.True(sign.GetComponent<TweenScale>().enabled);
        World.Click("BG/Game/App/GUI/Up/Up");
        World.Run(3f);
        Assert.Equal(Vector3.one, sign.localScale);
    }

    [Fact]
    public void TheFlashButtonShowsTheWhiteScreenWhichFades()
    {
        Playroom();
        GameObject white = Find("Flash/White");
        // The white screen is hidden until clicked. It appears nearly opaque, has faded to 0 alpha
        // within 0.5 s, and each click shows it again.
        Assert.False(white.activeSelf);
        World.Click("BG/Game/Floors/Floor3/Flash");
        Assert.True(white.activeSelf);
        Assert.InRange(white.GetComponent<Image>().color.a, 0.8f, 1f);
        World.Run(0.5f);
        Assert.Equal(0f, white.GetComponent<Image>().color.a);
        World.Click("BG/Game/Floors/Floor3/Flash");
        Assert.InRange(white.GetComponent<Image>().color.a, 0.8f, 1f);
    }

    [Fact]
    public void TheBackrestLineAndThePillowFollowTheDraggedHeadEndAndTheCableTheVacuum()
    {
        Playroom();
        Transform hinge = Find("Bed/Hinge").transform, head = Find("Bed/HeadEnd").transform, pillow = Find("Bed/Pillow").transform;
        LineRenderer backrest = Find("Bed/Backrest").GetComponent<LineRenderer>();
        World.Touch(head.position);
        // Each touch targets 0.3 above the head end's current position, so ten touches push it up
        // step by step.
        for (int i = 1; i <= 10; i++) World.Touch(head.position + new Vector3(0f, 0.3f, 0f));
        World.Release();
        // The head end stays 1.2 from the hinge. The pillow's z rotation is 360 minus the head
        // end's angle from left, and the pillow sits 0.2 right of and 0.2 above the head end.
        Assert.Equal(1.2f, Vector2.Distance(head.position, hinge.position), 3);
        float angle = Vector2.Angle(head.position - hinge.position, Vector2.left);
        Assert.InRange(angle, 30f, 150f);
        Assert.Equal(360f - angle, pillow.eulerAngles.z, 2);
        Assert.Equal(head.position.x + 0.2f, pillow.position.x, 3);
        Assert.Equal(head.position.y + 0.2f, pillow.position.y, 3);
        // The backrest line runs from the hinge to the head end.
        Assert.Equal(hinge.position, backrest.GetPosition(0));
        Assert.Equal(head.position, backrest.GetPosition(1));

        Transform vacuum = Find("Vacuum").transform;
        World.Touch(vacuum.position);
        // The vacuum is moved one unit left. After 0.5 s the cable starts at Wire1's x and y with
        // the vacuum's z and ends at the vacuum.
        World.Touch(vacuum.position + Vector3.left);
        World.Release();
        World.Run(0.5f);
        LineRenderer cable = Find("Cable").GetComponent<LineRenderer>();
        Vector3 socket = Find("Cable/Wire1").transform.position;
        Assert.Equal(new Vector3(socket.x, socket.y, vacuum.position.z), cable.GetPosition(0));
        Assert.Equal(vacuum.position, cable.GetPosition(2));
    }

    [Fact]
    public void EachParticleEffectAppearsAtItsPointAndGoesAway()
    {
        World.EnterFloor(1);
        Particles particles = App._Instance.m_Particles;
        Transform parent = Make.Find("BG/Game/Floors/Floor1").transform;
        foreach (ParticleType type in System.Enum.GetValues(typeof(ParticleType)))
        {
            // Each type is placed at its own x, its enum value, so each copy's position shows
            // which call made it.
            Vector3 at = new Vector3((int)type, 12f, -1f);
            // Three overloads are called per type: no parent, parented with 0.5, and parented with
            // a scale of 2.
            particles.CreateParticle(type, at);
            particles.CreateParticle(type, at, parent, 0.5f);
            particles.CreateParticle(type, at, Vector3.one * 2f, parent);
        }
        ParticleSystem[] made = Made();
        // Exactly three copies exist per type.
        Assert.Equal(3 * System.Enum.GetValues(typeof(ParticleType)).Length, made.Length);
        foreach (ParticleSystem p in made)
        {
            Assert.True(p.isPlaying);
            // The type is recovered from the copy's name, so each prefab is named after its enum
            // value.
            ParticleType type = (ParticleType)System.Enum.Parse(typeof(ParticleType), p.name.Replace("(Clone)", ""));
            // Parented copies are checked in local space and unparented ones in world space; both
            // must match the position that was passed.
            Assert.Equal(new Vector3((int)type, 12f, -1f), p.transform.parent == null ? p.transform.position : p.transform.localPosition);
        }
        World.Run(1f);
        // After 1 s, one copy of every three is gone; after 2.1 s none remain.
        Assert.Equal(2 * made.Length / 3, Made().Length);
        World.Run(1.1f);
        Assert.Empty(Made());
    }

    [Fact]
    public void AContourClosesOnItsFirstPointRelativeToItsHolder()
    {
        GameObject ground = null;
        List<Transform> points = new List<Transform>();
        // The holder sits at (1, 1, 0), and its three points are roots at z 3.
        World.Load(() =>
        {
            ground = new GameObject("Ground", typeof(PolygonBuilding));
            ground.transform.position = new Vector3(1f, 1f, 0f);
            foreach (Vector3 p in new[] { new Vector3(0f, 0f, 3f), new Vector3(4f, 0f, 3f), new Vector3(4f, 2f, 3f) })
                points.Add(Make.Node("P", null, p).transform);
        });
        ground.GetComponent<PolygonBuilding>().CreateContour(points);
        LineRenderer line = ground.GetComponentInChildren<LineRenderer>();
        // The line is in local space and closes the contour, so it has 4 positions. Point (0, 0,
        // 3) becomes (-1, -1, 0) and point (4, 2, 3) becomes (3, 1, 0): the holder's offset is
        // taken off and z is dropped.
        Assert.False(line.useWorldSpace);
        Assert.Equal(4, line.positionCount);
        Assert.Equal(new Vector3(-1f, -1f, 0f), line.GetPosition(0));
        Assert.Equal(new Vector3(3f, 1f, 0f), line.GetPosition(2));
        Assert.Equal(line.GetPosition(0), line.GetPosition(3));
    }

    [Fact]
    public void TheTestComponentLogsTheConvertedPairs()
    {
        TextWriter console = System.Console.Out;
        StringWriter log = new StringWriter();
        // Output is redirected only while the floor loads, and the finally block restores the
        // console even if loading throws.
        System.Console.SetOut(log);
        try
        {
            Playroom();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        // Carriage returns are removed so the expected lines match whatever line endings were
        // written.
        Assert.Contains("1 0\n2 0\n3 0\n4 0\n5 0\n", log.ToString().Replace("\r", ""));
    }
}
