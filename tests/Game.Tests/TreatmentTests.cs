/*
 * Plays out treatments in floor 2's treatment room. Tools are dragged or touched onto patients
 * while time is stepped, then the patient's m_SickMode and the tools' components are read. Room
 * builds paths under the room. Head gives the world position of a patient's head bone, where
 * several tools are dragged. The time steps bracket each tool's hold time: just before it the
 * patient is still sick, just after it the patient is healed.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>J15 sickness and treatment, in the treatment room on floor 2 (left).</summary>
public class TreatmentTests
{
    static GameObject Room(string path) { return Make.Find("BG/Game/Floors/Floor2/TreatmentRoom/" + path); }
    static Vector3 Head(Character c) { return c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1").position; }

    [Fact]
    public void APressedPatientShowsItsBubbleAndTheDrillHeldOnItsTeethHealsIt()
    {
        World.EnterFloor(2);
        Character patient = Room("ToothPatient").GetComponent<Character>();
        BubblesController bubbles = App._Instance.m_BubblesController;
        // Touching the patient puts it in BubblesController's list with a toothache bubble. After
        // release, the bubble is gone within 1.5 s.
        World.Touch(patient.transform.position);
        SickCharacter sick = bubbles.m_Characters.Find(s => s.m_Character == patient);
        Assert.Equal("BubbleTeethAche(Clone)", sick.m_Bubble.name);
        World.Release();
        World.Run(1.5f);
        Assert.True(sick.m_Bubble == null);

        DentistDrill drill = Room("Drill").GetComponent<DentistDrill>();
        Vector3 wall = drill.transform.position;
        // The drill stays on the head. The patient is still sick at 1 s, healed by 1.6 s, and then
        // removed from the bubbles list.
        World.Drag(wall, Head(patient));
        World.Run(1f);
        Assert.True(patient.m_SickMode.m_IsSick);
        World.Run(0.6f);
        Assert.False(patient.m_SickMode.m_IsSick);
        Assert.DoesNotContain(bubbles.m_Characters, s => s.m_Character == patient);
        World.Release();
        World.Run(0.5f);
        // Once released, the drill returns to its wall spot within 0.5 s.
        Assert.Equal(wall, drill.transform.position);
    }

    [Fact]
    public void OnlyTheToolForItsConditionHealsAPatient()
    {
        World.EnterFloor(2);
        Character flu = Room("FluPatient").GetComponent<Character>();
        GameObject drill = Room("Drill");
        // The drill does not treat flu: 1.7 s on the head leaves the patient sick.
        World.Drag(drill.transform.position, Head(flu));
        World.Run(1.7f);
        World.Release();
        Assert.True(flu.m_SickMode.m_IsSick);

        // Nose drops, tilted and dripping while held, cure the flu after two seconds on the head.
        GameObject drops = Room("NoseDrops");
        World.Drag(drops.transform.position, Head(flu));
        World.Run(1.5f);
        // After 1.5 s held on the head, the drops are tilted to 35 degrees and their particles are
        // playing, but the patient is not healed yet. The patient is healed by 2.1 s.
        Assert.Equal(35f, drops.transform.eulerAngles.z, 1);
        Assert.True(drops.transform.Find("Particle").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(flu.m_SickMode.m_IsSick);
        World.Run(0.6f);
        Assert.False(flu.m_SickMode.m_IsSick);
        World.Release();

        // The laser heals the head it shines on for more than 1.5 s, and only while held (lit).
        Character patient = Room("LaserBed/HeadPatient").GetComponent<Character>();
        SurgeryLamp laser = Room("Laser").GetComponent<SurgeryLamp>();
        // At its starting spot the lit laser is not over the patient's head, so two seconds on
        // leave the patient sick.
        World.Touch(laser.transform.position);
        World.Run(2f);
        Assert.True(laser.m_On);
        Assert.True(patient.m_SickMode.m_IsSick);
        // Moved one unit right and let go, the laser turns off. Two seconds unheld there leave the
        // patient sick.
        World.Drag(laser.transform.position, laser.transform.position + new Vector3(1f, 0f, 0f));
        World.Release();
        Assert.False(laser.m_On);
        World.Run(2f);
        Assert.True(patient.m_SickMode.m_IsSick);
        // Touched again at its new spot over the head, the laser heals the patient within 1.7 s.
        World.Touch(laser.transform.position);
        World.Run(1.7f);
        Assert.False(patient.m_SickMode.m_IsSick);
        World.Release();
    }

    [Fact]
    public void APillPoppedFromTheLeafAndEatenCuresTheFlu()
    {
        World.EnterFloor(2);
        Character flu = Room("FluPatient").GetComponent<Character>();
        GameObject leaf = Room("PillLeaf");
        World.Tap(leaf);
        // The tap pops out a pill, and the leaf then has two children. After 1 s the pill lies on
        // floor 2's ground strip at y 24.06.
        Assert.Equal(2, leaf.transform.childCount);
        World.Run(1f);
        GameObject pill = Make.Find("BG/Game/Floors/Floor2/GroundLeft/Pill");
        Assert.Equal(24f + 0.06f, pill.transform.position.y, 2);
        // It lies under the leaf: the leaf is put aside first.
        World.Drag(leaf.transform.position, leaf.transform.position + new Vector3(1.5f, 0f, 0f));
        World.Release();

        // With the leaf moved aside, a drag from the pill's position picks up the pill.
        World.Drag(pill.transform.position, Head(flu));
        World.Release();
        // The pill is eaten at the head: the patient is still sick at 0.6 s, and by 1.1 s the pill
        // is destroyed and the patient healed.
        World.Run(0.6f);
        Assert.True(flu.m_SickMode.m_IsSick);
        World.Run(0.5f);
        Assert.True(pill == null);
        Assert.False(flu.m_SickMode.m_IsSick);
    }

    [Fact]
    public void TheThermometerReadsAndTheHammerPaddlesSprayAndScissorsDoTheirParts()
    {
        World.EnterFloor(2);
        Character patient = Room("FluPatient").GetComponent<Character>();
        Thermometer thermometer = Room("Thermometer").GetComponent<Thermometer>();
        World.Drag(thermometer.transform.position, patient.transform.position);
        // The thermometer extends after 0.6 s on the patient. A second later, its fill's y scale
        // reads between 0.45 and 0.8.
        World.Run(0.6f);
        Assert.True(thermometer.m_Extended);
        World.Run(1f);
        Assert.InRange(thermometer.m_FillObj.transform.localScale.y, 0.45f, 0.8f);
        World.Release();

        Hammer hammer = Room("Hammer").GetComponent<Hammer>();
        World.Drag(hammer.transform.position, patient.transform.position);
        World.Run(0.4f);
        // The hammer's Animator runs, and the patient shows the Wow face.
        Assert.True(hammer.GetComponent<Animator>().enabled);
        Assert.Equal(ExpressionType.Wow, patient.GetCurrentExpression());
        World.Release();

        ElectrickShock paddles = Room("ShockPaddles").GetComponent<ElectrickShock>();
        Vector3 wall = paddles.transform.position;
        World.Drag(wall, patient.transform.position);
        // The paddles act at once on contact: the heart shows, the ElectrickShock flag is set, the
        // patient laughs and the sound plays. Within 0.4 s of release all of this is cleared and
        // the paddles are back home.
        Assert.True(paddles.m_HeartTween.activeSelf);
        Assert.True(patient.m_Animator.GetBool("ElectrickShock"));
        Assert.Equal(ExpressionType.Laugh, patient.GetCurrentExpression());
        Assert.True(paddles.GetComponent<AudioSource>().isPlaying);
        World.Release();
        World.Run(0.4f);
        Assert.False(patient.m_Animator.GetBool("ElectrickShock"));
        Assert.False(paddles.m_HeartTween.activeSelf);
        Assert.Equal(wall, paddles.transform.position);

        DentistSpray spray = Room("Spray").GetComponent<DentistSpray>();
        ParticleSystem mist = spray.transform.Find("Particles").GetComponent<ParticleSystem>();
        wall = spray.transform.position;
        World.Drag(wall, Head(patient));
        // The mist is emitted only while the spray is held.
        Assert.True(mist.emission.enabled);
        World.Release();
        Assert.False(mist.emission.enabled);
        World.Run(0.4f);
        Assert.Equal(wall, spray.transform.position);

        Transform blade = Room("Scissors/Scizzors2").transform;
        // A touch on the scissors turns the second blade's rotation tween on. Release stops it at
        // -33.884 degrees; DeltaAngle maps the 0..360 euler angle into -180..180.
        World.Touch(blade.parent.position);
        Assert.True(blade.GetComponent<TweenRotation>().enabled);
        World.Release();
        Assert.False(blade.GetComponent<TweenRotation>().enabled);
        Assert.Equal(-33.884f, Mathf.DeltaAngle(0f, blade.localEulerAngles.z), 2);
    }

    [Fact]
    public void TheExtinguisherSpraysWhileHeldAndSlidesHomeOnlyWhenPutBackInItsHolder()
    {
        World.EnterFloor(2);
        FireExtinguisher extinguisher = Room("FireExtinguisher").GetComponent<FireExtinguisher>();
        ParticleSystem spray = extinguisher.transform.Find("Fire_Tip/Particles").GetComponent<ParticleSystem>();
        Vector3 home = extinguisher.transform.position;
        // Dragged 3 left and 2 up and let go away from its holder, it ends at its home height but
        // keeps the new x.
        World.Drag(home, home + new Vector3(-3f, 2f, 0f));
        Assert.True(spray.emission.enabled);
        World.Release();
        Assert.False(spray.emission.enabled);
        World.Run(1f);
        Assert.Equal(home.x - 3f, extinguisher.transform.position.x, 1);
        Assert.Equal(home.y, extinguisher.transform.position.y, 2);

        // Let go 0.4 above home, near its holder, it slides back to exactly its home position.
        World.Drag(extinguisher.transform.position, home + new Vector3(0f, 0.4f, 0f));
        World.Release();
        World.Run(0.5f);
        Assert.Equal(home, extinguisher.transform.position);
    }
}
