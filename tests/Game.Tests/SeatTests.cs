/*
 * Seats and poses characters on floor 1's ward props and in the floor 3 van by dragging them with
 * a simulated finger. DropOn grabs a character at the centre of its box collider and releases it
 * so its feet land on a given spot. Seat aims the feet at a holder's origin, and GetUp aims them
 * at a free spot on the left of the ward. After each drop the tests check the animator flags,
 * collider shape, parent and gravity the holder set, and Hold presses a control for a set time to
 * move chairs, beds and buttons.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>J10: characters seated and posed in the ward (floor 1, x 22..39) and in the storeroom's
/// van (floor 3), from the player's scene with touches.</summary>
public class SeatTests
{
    /// <summary>
    /// Half the character's height in game units: a standing or seated character's origin sits this
    /// far above its feet.
    /// </summary>
    const float Half = Characters.Height / 2f * Characters.GameScale;

    /// <summary>
    /// Ward props are looked up by path under floor 1's Ward node and returned as the component the
    /// test needs.
    /// </summary>
    static T Ward<T>(string path) { return Make.Find("BG/Game/Floors/Floor1/Ward/" + path).GetComponent<T>(); }

    static Character Patient()
    {
        // The ward's own Patient, found after entering floor 1 from the right, is the character
        // under test.
        World.EnterFloor(1, "Right");
        return Ward<Character>("Patient");
    }

    /// <summary>Takes the character by its collider's middle and lets it go with its feet over the spot.</summary>
    public static void DropOn(Character c, Vector3 feet)
    {
        // The grab point is the collider's centre, so the touch lands on the character even where
        // the centre differs from the transform origin.
        Vector3 grab = c.GetComponent<BoxCollider2D>().bounds.center;
        // The finger ends at the feet spot plus Half plus the grab's offset from the origin, so
        // the origin ends Half above the feet; with the centre 0.1 above the origin, Half 1 and
        // feet at y 10, the finger stops at 11.1.
        World.Drag(grab, feet + new Vector3(0f, Half, 0f) + grab - c.transform.position);
        World.Release();
        // Half a second lets the holder snap the character in, or gravity drop it, before the
        // caller asserts.
        World.Run(0.5f);
    }

    static void Seat(Character c, SnapperHolder seat) { DropOn(c, seat.transform.position); }

    /// <summary>Back to the free floor at the left, where the patient waited.</summary>
    static void GetUp(Character c) { DropOn(c, new Vector3(24f, 13.7f, 0f)); }

    /// <summary>
    /// The finger presses at the control's origin, stays there for the given time, then lifts;
    /// controls that act while held move in proportion to that time.
    /// </summary>
    static void Hold(Component control, float seconds)
    {
        World.Touch(control.transform.position);
        World.Run(seconds);
        World.Release();
    }

    [Fact]
    public void ACharacterDroppedOnAChairSitsThereAndGetsUpWhenPulledAway()
    {
        Character patient = Patient(), visitor = Ward<Character>("Chair/Visitor");
        AnimationSnapper chair = Ward<AnimationSnapper>("Chair");
        // The visitor starts seated on the chair.
        Assert.True(visitor.m_Animator.GetBool("Sit"));

        // Getting up clears Sit, empties the chair, turns gravity back on and lands the visitor's
        // bottom on the ward ground of floor 1.
        GetUp(visitor);
        Assert.False(visitor.m_Animator.GetBool("Sit"));
        Assert.False(chair.m_HoldingObject);
        Assert.True(visitor.m_UseGravity);
        Assert.Equal(Player.Ward.Ground, visitor.m_Bottom.GetCenterPoint().y, 2);
        Assert.Equal(1, visitor.m_Floor);

        Seat(patient, chair);
        // The chair keeps the patient as its snapped object and child, and the patient's snapper
        // points back at the chair.
        Assert.Same(patient.gameObject, chair.m_SnapObject.gameObject);
        Assert.Same(chair, patient.GetComponent<Snapper>().m_Parent);
        Assert.Same(chair.transform, patient.transform.parent);
        Assert.True(patient.m_Animator.GetBool("Sit"));
        Assert.Equal(ExpressionType.Smile, patient.m_CurrentEmotion);
        Assert.False(patient.m_UseGravity);
        // Seated, the origin is Half above the chair's origin, to three decimals.
        Assert.Equal(chair.transform.position.y + Half, patient.transform.position.y, 3);

        // The chair is taken: the visitor is refused and falls to the floor in front of it.
        Seat(visitor, chair);
        // The first sitter stays, because a chair holds one character.
        Assert.Same(patient.gameObject, chair.m_SnapObject.gameObject);
        Assert.False(visitor.m_Animator.GetBool("Sit"));
        Assert.Equal(Player.Ward.Ground, visitor.m_Bottom.GetCenterPoint().y, 2);
    }

    [Fact]
    public void TheDryerChairKnowsWhoSitsAndAtTheOpenLaptopTheSitterTypesUntilGettingUp()
    {
        Character patient = Patient();
        ChairDryer dryer = Ward<ChairDryer>("DryerChair");
        // The dryer chair records its sitter in m_Character and clears it to null on getting up.
        Seat(patient, dryer);
        Assert.Same(patient, dryer.m_Character);
        GetUp(patient);
        Assert.Null(dryer.m_Character);

        Laptop laptop = Ward<Laptop>("Laptop");
        ChairSnapperLaptop chair = Ward<ChairSnapperLaptop>("LaptopChair");
        Seat(patient, chair);
        Assert.True(patient.m_Animator.GetBool("Sit"));
        // In the laptop chair the sitter gets Sit, but not Keyboard until the laptop is opened.
        Assert.False(patient.m_Animator.GetBool("Keyboard"));

        World.Tap(laptop.gameObject);
        World.Run(0.3f);
        Assert.True(laptop.m_Open);
        // localEulerAngles reports z within 0..360, so a lid opened to -100 degrees reads 260, and
        // subtracting 360 gives -100 again.
        Assert.Equal(-100f, laptop.transform.localEulerAngles.z - 360f, 1);
        // Opened with someone in the laptop chair, the laptop takes them as its sitter, locks
        // their animation into Keyboard and starts its particles and sound.
        Assert.Same(patient, laptop.m_SittingCharacter);
        Assert.True(patient.m_Animator.GetBool("Keyboard"));
        Assert.True(patient.m_LockedAnimation);
        Assert.True(laptop.m_Particle.emission.enabled);
        Assert.True(laptop.GetComponent<AudioSource>().isPlaying);

        GetUp(patient);
        // Getting up undoes each of these: no sitter, no Keyboard, no lock and no particle
        // emission.
        Assert.Null(laptop.m_SittingCharacter);
        Assert.False(patient.m_Animator.GetBool("Keyboard"));
        Assert.False(patient.m_LockedAnimation);
        Assert.False(laptop.m_Particle.emission.enabled);
    }

    [Fact]
    public void TheDentistChairsPedalAndLeverMoveTheSeatWithTheCharacterOnIt()
    {
        Character patient = Patient();
        DentistChairSnapper chair = Ward<DentistChairSnapper>("DentistChair");
        Animator anim = chair.GetComponent<Animator>();
        Seat(patient, chair);
        // On the dentist chair the character becomes a child of Chair_Main, not the chair root, so
        // it moves with the seat.
        Transform seat = chair.transform.Find("Chair_Main");
        Assert.Same(seat, patient.transform.parent);
        Assert.Equal(seat.position.y + Half, patient.transform.position.y, 2);
        // Seated, the collider is 0.5 by 0.6; the standing size of 0.5 by 0.8 comes back on
        // getting up.
        Assert.Equal(new Vector2(0.5f, 0.6f), patient.GetComponent<BoxCollider2D>().size);
        // The chair's moving factor starts at 0.5 and is passed to the sitter's animator.
        Assert.Equal(0.5f, patient.m_Animator.GetFloat("ChairMovingFactor"));

        // The lever turns the chair (0.5 a second) and the seated character with it, up to the end.
        Hold(Ward<DentistChairRotate>("DentistChair/RotateLever"), 0.5f);
        // From 0.5, holding the lever for 0.5 s at 0.5 a second gives 0.75, and the sitter's
        // factor matches the chair's exactly.
        Assert.Equal(0.75f, anim.GetFloat("RotateFactor"), 2);
        Assert.Equal(anim.GetFloat("RotateFactor"), patient.m_Animator.GetFloat("ChairMovingFactor"));
        // Another full second would reach 1.25, but the factor stops at the end of 1, with up to a
        // hundredth allowed above it.
        Hold(Ward<DentistChairRotate>("DentistChair/RotateLever"), 1f);
        Assert.InRange(anim.GetFloat("RotateFactor"), 1f, 1.01f);

        // The pedal lowers the seat from 0.1 to the bottom, where it stops with a click; a tap
        // after that coasts it ten frames up.
        DentistChairHeight pedal = Ward<DentistChairHeight>("HeightPedal");
        // Half a second on the pedal takes the value from 0.1 down to between -0.01 and 0, and the
        // click has finished playing by then.
        Hold(pedal, 0.5f);
        Assert.InRange(pedal.m_Value, -0.01f, 0f);
        // The chair animation's normalized time follows the pedal value, to one decimal.
        Assert.Equal(pedal.m_Value, anim.GetCurrentAnimatorStateInfo(0).normalizedTime, 1);
        Assert.False(pedal.GetComponent<AudioSource>().isPlaying);
        float bottom = pedal.m_Value;
        World.Tap(pedal.gameObject);
        World.Run(0.3f);
        // Ten frames at 0.5/60 each gives the bottom value plus about 0.083.
        Assert.Equal(bottom + 10 * 0.5f / 60f, pedal.m_Value, 3);

        GetUp(patient);
        Assert.Equal(new Vector2(0.5f, 0.8f), patient.GetComponent<BoxCollider2D>().size);
    }

    [Fact]
    public void TheMRIHealsAPatientSlidInWhileItRunsAndTheSurgeryBedCarriesItsPatient()
    {
        Character patient = Patient();
        SurgeryBedSnapper surgery = Ward<SurgeryBedSnapper>("SurgeryBed");
        Seat(patient, surgery);
        // On the surgery bed the character lies with a 0.8 by 0.3 collider, and the blanket is
        // stretched to 1.2 on y.
        Assert.True(patient.m_Animator.GetBool("SurgeryLay"));
        Assert.Equal(new Vector2(0.8f, 0.3f), patient.GetComponent<BoxCollider2D>().size);
        Assert.Equal(1.2f, surgery.m_Blanket.transform.localScale.y);
        Assert.Equal(0.1f, patient.m_Animator.GetFloat("BedHeight"));
        // The bed height starts at 0.1; holding the bed's button for 0.5 s raises it to about 0.35
        // in both the character's and the bed's animator.
        Hold(surgery.m_Button, 0.5f);
        Assert.Equal(0.35f, patient.m_Animator.GetFloat("BedHeight"), 1);
        Assert.Equal(0.35f, surgery.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime, 1);
        GetUp(patient);
        // Getting up shrinks the blanket back to 0.78.
        Assert.Equal(0.78f, surgery.m_Blanket.transform.localScale.y);

        ResonanceBedSnapper bed = Ward<ResonanceBedSnapper>("Resonance/ResonanceBed");
        Seat(patient, bed);
        // Lying on the resonance bed shows its x-ray sprite, which is hidden again on getting up.
        Assert.True(bed.m_XraySprite.activeSelf);
        // A tap turns the machine and its lights on; the patient is still sick at this point.
        World.Tap(bed.m_Resonance.gameObject);
        Assert.True(bed.m_Resonance.m_On);
        Assert.True(bed.m_Resonance.m_LightsOn.activeSelf);
        Assert.True(patient.m_SickMode.m_IsSick);
        // One 0.4 s hold on the bed's button leaves the patient sick; a second one heals them, and
        // the button value then reads about 0.4.
        Hold(bed.m_Button, 0.4f);
        Assert.True(patient.m_SickMode.m_IsSick);
        Hold(bed.m_Button, 0.4f);
        Assert.False(patient.m_SickMode.m_IsSick);
        Assert.Equal(0.4f, bed.m_Button.m_Value, 1);
        GetUp(patient);
        Assert.False(bed.m_XraySprite.activeSelf);
    }

    [Fact]
    public void TheRunTracksButtonSetsTheRunnersSpeedAndTheHeartClipFollows()
    {
        Character patient = Patient();
        RunTrackSnapper track = Ward<RunTrackSnapper>("RunTrack");
        RunTrackButton button = Ward<RunTrackButton>("RunTrack/RunTrackFront");
        Seat(patient, track);
        Assert.Same(patient, track.m_Character);
        Assert.True(patient.m_Animator.GetBool("Run"));

        // One tap: after 0.5 s the speed is 1, the face shows Wow, the belt texture scrolls at -3
        // and the first clip plays at 0.3 volume.
        World.Tap(button.gameObject);
        World.Run(0.5f);
        Assert.Equal(ExpressionType.Wow, patient.m_CurrentEmotion);
        Assert.Equal(1f, patient.m_Animator.GetFloat("RunTrackSpeed"));
        Assert.Equal(-3f, button.m_TextureOffset.m_Speed);
        Assert.Same(button.m_AClips[0], button.m_Audio.clip);
        Assert.Equal(0.3f, button.m_Audio.volume);
        // Three more taps make four in all; a second later the speed has reached 4, the face
        // laughs and the wind particles play.
        for (int i = 0; i < 3; i++) World.Tap(button.gameObject);
        World.Run(0.5f);
        Assert.Equal(ExpressionType.Laugh, patient.m_CurrentEmotion);
        Assert.True(button.m_WindParticle.isPlaying);
        World.Run(0.5f);
        Assert.Equal(4f, patient.m_Animator.GetFloat("RunTrackSpeed"));

        GetUp(patient);
        // Getting up drops the speed to 0 and switches to clip 7 at 0.12 volume.
        Assert.Equal(0f, patient.m_Animator.GetFloat("RunTrackSpeed"));
        Assert.Same(button.m_AClips[7], button.m_Audio.clip);
        Assert.Equal(0.12f, button.m_Audio.volume);
        // With no runner, a tap leaves the target speed at 0 and nothing plays.
        World.Tap(button.gameObject);
        Assert.Equal(0f, button.m_TargetSpeed);
        Assert.False(button.m_Audio.isPlaying);
        Assert.False(button.m_WindParticle.isPlaying);

        // Let go on no one, the heart clip goes back to its place by the track.
        HeartBeatClip clip = Ward<HeartBeatClip>("HeartClip");
        Vector3 home = clip.transform.position;
        // The clip is carried 2.5 left and 2 down and let go where no one stands.
        World.Carry(clip.gameObject, home + new Vector3(-2.5f, -2f, 0f));
        World.Run(1f);
        Assert.True(Vector3.Distance(home, clip.transform.position) < 0.01f);
    }

    [Fact]
    public void YogaPosesTakeTurnsEachWithItsOwnShapeAndTheBallCarriesItsRider()
    {
        Character patient = Patient();
        YogaCarpetSnapper carpet = Ward<YogaCarpetSnapper>("YogaCarpet");
        AudioSource calm = carpet.GetComponent<AudioSource>();
        // Poses cycle as pose % 3, so the three seatings give indices 1, 2 and then 0, and each
        // index picks its own collider size from m_ColliderSettings.
        for (int pose = 1; pose <= 3; pose++)
        {
            Seat(patient, carpet);
            Assert.Equal(pose % 3, patient.m_Animator.GetInteger("YogaPoseIndex"));
            Assert.Equal(carpet.m_ColliderSettings[pose % 3].size, patient.GetComponent<BoxCollider2D>().size);
            // The calm sound and particles run for indices 1 and 2, but not for index 0 on the
            // third seating.
            Assert.Equal(pose < 3, calm.isPlaying);
            Assert.Equal(pose < 3, carpet.m_Particle.emission.enabled);
            GetUp(patient);
            // Each time the patient gets up, the standing collider comes back and the sound stops.
            Assert.Equal(new Vector2(0.5f, 0.8f), patient.GetComponent<BoxCollider2D>().size);
            Assert.False(calm.isPlaying);
        }

        YogaBallSnapper seat = Ward<YogaBallSnapper>("YogaBall/Seat");
        Animator ball = seat.transform.parent.GetComponent<Animator>();
        Seat(patient, seat);
        // While someone sits, the ball's animator flags Snapper and the rider's m_YogaBallIndex is
        // 1.
        Assert.True(ball.GetBool("Snapper"));
        Assert.Equal(1, patient.m_YogaBallIndex);
        // The rider's offset from the ball is saved before the ball is lifted to (28, 16) and left
        // to fall for a second.
        Vector3 onBall = patient.transform.position - ball.transform.position;
        World.Drag(ball.transform.position, new Vector3(28f, 16f, 0f));
        World.Release();
        World.Run(1f);
        // The ball ends on the ward ground with the rider at the same x and y offset, so the rider
        // travelled with it.
        Assert.Equal(Player.Ward.Ground, ball.GetComponent<ObjectBottom>().GetCenterPoint().y, 2);
        Assert.Equal(onBall.x, (patient.transform.position - ball.transform.position).x, 3);
        Assert.Equal(onBall.y, (patient.transform.position - ball.transform.position).y, 3);
        GetUp(patient);
        Assert.False(ball.GetBool("Snapper"));
    }

    [Fact]
    public void TheScalesCountTheWeightUnlessTheLuggagePadBesideThemIsInUse()
    {
        Character patient = Patient();
        ScalesCharSnapperHolder scales = Ward<ScalesCharSnapperHolder>("Scales/Pad");
        Seat(patient, scales);
        // 2.5 s lets the reading count up; it is parsed with the invariant culture because it uses
        // a dot as the decimal mark, like "0.00".
        World.Run(2.5f);
        float weight = float.Parse(scales.m_Text.text, System.Globalization.CultureInfo.InvariantCulture);
        Assert.InRange(weight, 50f, 80f);
        GetUp(patient);
        World.Run(2.5f);
        Assert.Equal("0.00", scales.m_Text.text);

        GameObject suitcase = Make.Find("BG/Game/Floors/Floor1/Ward/Suitcase");
        Transform pad = scales.transform.parent.Find("LuggagePad");
        // The suitcase is dropped 0.3 above the luggage pad beside the scales and ends up as the
        // pad's child.
        World.Drag(suitcase.transform.position, pad.position + new Vector3(0f, 0.3f, 0f));
        World.Release();
        World.Run(0.5f);
        Assert.Same(pad, suitcase.transform.parent);
        // With the pad in use, the scales refuse the patient, who falls to the ward ground
        // instead.
        Seat(patient, scales);
        Assert.False(scales.m_HoldingObject);
        Assert.Equal(Player.Ward.Ground, patient.m_Bottom.GetCenterPoint().y, 2);
    }

    [Fact]
    public void TheWCSeatTakesSomeoneOnlyBehindAnOpenDoorAndTheClosedDoorLocksThemIn()
    {
        Character patient = Patient();
        SnapperToiletSeat seat = Ward<SnapperToiletSeat>("WCSeat");
        WCDoor door = Ward<WCDoor>("WCDoor");
        // With the door shut, the seat takes no one.
        Seat(patient, seat);
        Assert.False(seat.m_HoldingObject);

        // Opening the door also enables the WC floor and trash renderers.
        TapDoor(door);
        Assert.True(door.m_Open);
        Assert.True(door.m_WCFloor.enabled);
        Assert.True(door.m_WCTrash.enabled);
        Seat(patient, seat);
        Assert.Same(patient.gameObject, seat.m_SnapObject.gameObject);
        Assert.True(patient.m_Animator.GetBool("Toilet"));

        // Shutting the door on a seated character turns its collider off; opening the door again
        // turns it back on.
        TapDoor(door);
        Assert.False(door.m_Open);
        Assert.False(patient.GetComponent<BoxCollider2D>().enabled);
        TapDoor(door);
        Assert.True(patient.GetComponent<BoxCollider2D>().enabled);
        GetUp(patient);
        Assert.False(seat.m_HoldingObject);
    }

    /// <summary>A tap on the door at its hinge side, where no one in the WC stands.</summary>
    static void TapDoor(WCDoor door)
    {
        Bounds b = door.m_Collider.bounds;
        // The touch lands at most 0.25 in from the collider's left edge, or at its centre if that
        // is closer: bounds from x 10 to 12 give 10.25, and from 10 to 10.4 give 10.2.
        World.Touch(new Vector3(Mathf.Min(b.center.x, b.min.x + 0.25f), b.center.y, 0f));
        World.Release();
        World.Run(0.3f);
    }

    [Fact]
    public void TheVanTakesPassengersAndTheStretcherOnlyWithItsDoorOpen()
    {
        // Floor 3 is entered without a side; the van and stretcher sit in its Storeroom.
        World.EnterFloor(3);
        GameObject room = Make.Find("BG/Game/Floors/Floor3/Storeroom");
        Character bather = room.transform.Find("Van/BackSeat/Bather").GetComponent<Character>();
        CarSlidingDoor door = room.transform.Find("Van/Door").GetComponent<CarSlidingDoor>();
        SnapperBackSeat seat = room.transform.Find("Van/BackSeat").GetComponent<SnapperBackSeat>();
        CarBedAnimationSnapper bed = room.transform.Find("Van/Bed").GetComponent<CarBedAnimationSnapper>();
        Transform slot = room.transform.Find("Van/StretcherSlot");
        StretchersAnimationSnapper stretcher = room.transform.Find("Stretcher").GetComponent<StretchersAnimationSnapper>();
        // The bather starts seated on the van's back seat, and the sliding door starts shut.
        Assert.True(bather.m_Animator.GetBool("Sit"));
        Assert.False(door.m_isOpen);

        // On the stretcher the bather lies, in a lying shape, and rides with it.
        DropOn(bather, stretcher.transform.position + stretcher.m_MyOffset);
        Assert.Same(stretcher.m_SnapParent, bather.transform.parent);
        Assert.True(bather.m_Animator.GetBool("StretcherLay"));
        Assert.Equal(new Vector2(0.8f, 0.3f), bather.GetComponent<BoxCollider2D>().size);

        // With the door shut the stretcher stays out, and the back seat takes no one.
        MoveStretcher(stretcher.transform, slot.position + new Vector3(0f, 0.3f, 0f));
        Assert.NotSame(slot, stretcher.transform.parent);
        DropOn(bather, seat.transform.position);
        Assert.False(seat.m_HoldingObject);
        // Refused by the seat, the bather falls to the storeroom ground.
        Assert.Equal(Storeroom.Ground, bather.m_Bottom.GetCenterPoint().y, 2);
        // A touch 0.8 above the door's origin opens it.
        World.Touch(door.transform.position + new Vector3(0f, 0.8f, 0f));
        World.Release();
        Assert.True(door.m_isOpen);
        // Back on the stretcher and pushed again, the stretcher now becomes the slot's child with
        // the bather still on it.
        DropOn(bather, stretcher.transform.position + stretcher.m_MyOffset);
        MoveStretcher(stretcher.transform, slot.position + new Vector3(0f, 0.3f, 0f));
        Assert.Same(slot, stretcher.transform.parent);
        Assert.Same(stretcher.m_SnapParent, bather.transform.parent);

        // On the inner bed, shutting the door locks the bather in; opening it lets them out.
        DropOn(bather, bed.transform.position);
        // On the inner bed the bather lies, but keeps the standing collider size, unlike the lying
        // shape on the stretcher.
        Assert.True(bather.m_Animator.GetBool("Lay"));
        Assert.Equal(new Vector2(0.5f, 0.8f), bather.GetComponent<BoxCollider2D>().size);
        World.Run(0.5f);
        World.Touch(door.transform.position + new Vector3(0f, 0.8f, 0f));
        World.Release();
        Assert.False(door.m_isOpen);
        // Shut in, the bather's collider is off, and a drop aimed at the back seat leaves the
        // bather as the bed's child.
        Assert.False(bather.GetComponent<BoxCollider2D>().enabled);
        DropOn(bather, seat.transform.position);
        Assert.Same(bed.transform, bather.transform.parent);
        World.Run(0.5f);
        World.Touch(door.transform.position + new Vector3(0f, 0.8f, 0f));
        World.Release();
        Assert.True(bather.GetComponent<BoxCollider2D>().enabled);
    }

    /// <summary>The stretcher is pushed slowly (a fast release would throw it) and let go.</summary>
    static void MoveStretcher(Transform stretcher, Vector3 to)
    {
        // Forty steps keep the push slow.
        World.Drag(stretcher.position, to, 40);
        World.Release();
        World.Run(0.5f);
    }
}
