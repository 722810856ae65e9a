/*
 * Tests dragging floor 1 dressing-room items onto a character's body parts and off again, checking
 * where each item is parented, what it heals or changes on the character, and what is restored
 * afterwards. Each test enters the floor, places a character, and looks items up through Item. It
 * drives the finger through Put and PullOff, which wrap World.Drag and World.Release, and calls
 * World.Run to let delayed effects (faces, arm layers, items going home or falling) happen before
 * asserting them. The path constants name transforms inside the character's hierarchy that items
 * are dropped on and parented to.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>J13: things put on a character's body parts, from the dressing room (floor 1).</summary>
public class MountTests
{
    /// <summary>
    /// The paths are relative to the character's root and are used with c.transform.Find. Mouth
    /// lies inside Head's subtree, while Body is a direct child of the root.
    /// </summary>
    const string Head = "Body1/Spine1/Spine2/Spine3/Head 1", Mouth = Head + "/SootherTrigger", Body = "BodyTrigger";
    /// <summary>
    /// Left and Right stop at the third arm segment, where hand items are dropped and parented; the
    /// two differ only in the side prefix.
    /// </summary>
    const string Left = "Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/LeftArm3 1";
    const string Right = "Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/RightArm3 1";
    /// <summary>
    /// Unlike the arm paths, this one ends at the leg trigger itself; the leg cast test finds
    /// "Leg3" under it.
    /// </summary>
    const string RightLeg = "Body1/RightLeg1 1/RightLeg2 1/LegTriggerR";

    /// <summary>
    /// The name may be a nested path such as "HeartMonitor/Clip". GetComponent returns null when
    /// the object lacks T, so asking for a specific mount type also checks which kind of mount the
    /// item carries.
    /// </summary>
    static T Item<T>(string name) where T : Component
    {
        return Make.Find("BG/Game/Floors/Floor1/DressingRoom/" + name).GetComponent<T>();
    }

    /// <summary>The item is picked and dropped on a point (it rides a little above the finger).</summary>
    static void Put(Component item, Vector3 at)
    {
        // The finger stops 0.1 below the target because the item rides a little above the finger,
        // so the item itself ends over the target.
        World.Drag(item.transform.position, at + new Vector3(0f, -0.1f, 0f));
        // Mounting happens on release: callers assert m_IsMounted right after Put with no
        // World.Run in between.
        World.Release();
    }

    /// <summary>A worn item is pulled off to the left of the character and let go there.</summary>
    static void PullOff(Component item)
    {
        // This is a fixed world point rather than one relative to the character. It only works as
        // "off the body" while the character stands away from it.
        World.Drag(item.transform.position, new Vector3(12.4f, 14.6f, 0f));
        World.Release();
    }

    [Fact]
    public void ABandageDroppedOnTheHeadIsWornHealsItAndComesOffAsItWas()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f, ConditionType.BrokenHead);
        BandageMount bandage = Item<BandageMount>("Bandage");
        // The loose sprite is saved before mounting so the test can check that taking the bandage
        // off brings back this exact sprite after m_MountSprite replaced it.
        Sprite loose = bandage.GetComponent<SpriteRenderer>().sprite;
        Transform head = c.transform.Find(Head);

        Put(bandage, head.position);
        // Worn means: parented to the head, registered in the head trigger's slot, placed at the
        // item's own m_Position and m_Scale, tilted 15 degrees, with the mount sprite, curing
        // BrokenHead and with gravity off.
        Assert.True(bandage.m_IsMounted);
        Assert.Same(head, bandage.transform.parent);
        Assert.Same(bandage, head.GetComponent<HatTrigger>().m_MountedObject);
        Assert.Equal(bandage.m_Position, bandage.transform.localPosition);
        Assert.Equal(bandage.m_Scale, bandage.transform.localScale);
        Assert.Equal(15f, bandage.transform.localEulerAngles.z, 3);
        Assert.Same(bandage.m_MountSprite, bandage.GetComponent<SpriteRenderer>().sprite);
        Assert.False(c.m_SickMode.m_IsSick);
        Assert.False(bandage.m_UseGravity);
        // The face follows 0.3 s later, with its sound, and goes back to neutral when that ends.
        World.Run(0.35f);
        // 0.35 s is just past the 0.3 s delay. The further 0.6 s (0.95 s in all) outlasts the
        // sound, so the face is neutral again.
        Assert.Equal(ExpressionType.Smile, c.GetCurrentExpression());
        Assert.True(c.IsPlayingSound());
        World.Run(0.6f);
        Assert.Equal(ExpressionType.Neutral, c.GetCurrentExpression());

        // Taking it off undoes each mounting change, including clearing the head trigger's slot.
        PullOff(bandage);
        Assert.False(bandage.m_IsMounted);
        Assert.Null(head.GetComponent<HatTrigger>().m_MountedObject);
        Assert.Equal(Vector3.one, bandage.transform.localScale);
        Assert.Equal(0f, bandage.transform.localEulerAngles.z, 3);
        Assert.Same(loose, bandage.GetComponent<SpriteRenderer>().sprite);
        World.Run(1f);
        // After a second the bandage has fallen and rests with its transform 0.175 above the 13.5
        // ground height. The same ground height is expected for the necklace and the cash note.
        // The comparison uses two decimal places.
        Assert.Equal(13.5f + 0.175f, bandage.transform.position.y, 2);
        // A landed item is parented to the floor's GroundLeft object, not back to the dressing
        // room.
        Assert.Same(Make.Find("BG/Game/Floors/Floor1/GroundLeft").transform, bandage.transform.parent);
    }

    [Fact]
    public void EachThingGoesOnItsBodyPartAndComesOffAtItsOwnSize()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f);
        // Each row gives the item, the path it is dropped on, and the path it must be parented to.
        // Where the last two differ, the item retargets: Glasses go to Eyes, Hoop to Body1,
        // Weights to the right arm, and the Bag dropped on the right hand ends under the left.
        string[,] table =
        {
            // item, dropped on, worn on
            { "Hat", Head, Head }, { "Glasses", Head, Head + "/Eyes" }, { "EarTool", Head, Head },
            { "Soother", Mouth, Mouth }, { "Teeth", Mouth, Mouth },
            { "Necklace", Body, Body }, { "Guitar", Body, Body }, { "Hoop", Body, "Body1" }, { "Weights", Body, Right },
            { "Gloves", Left, Left }, { "ArmCast", Left, Left }, { "Bag", Right, Left }, { "Balloon", Right, Right },
            { "Umbrella", Right, Right }, { "Smartphone", Left, Left }, { "Magazine", Right, Right }, { "Shaker", Left, Left },
            { "LegCast", RightLeg, RightLeg },
        };
        // Each item is pulled off before the next row, so its body part is free again and no row
        // displaces an earlier one.
        for (int i = 0; i < table.GetLength(0); i++)
        {
            // Every row's item must carry a MountRefactor or a subclass, since GetComponent also
            // returns derived components (Balloon is an ArmsUpMount elsewhere, for example).
            MountRefactor item = Item<MountRefactor>(table[i, 0]);
            Put(item, c.transform.Find(table[i, 1]).position);
            // The item name is the assertion message, so a failure names its row.
            Assert.True(item.m_IsMounted, table[i, 0]);
            Assert.Same(c.transform.Find(table[i, 2]), item.transform.parent);

            PullOff(item);
            Assert.False(item.m_IsMounted, table[i, 0]);
            // Off the body, every item returns to unit scale and zero rotation, whatever size or
            // mirroring it had while worn.
            Assert.Equal(Vector3.one, item.transform.localScale);
            Assert.Equal(Vector3.zero, item.transform.localEulerAngles);
        }
    }

    [Fact]
    public void APartRefusesWhatIsNotItsTypeAndTheBodyAndHandsTakeTurns()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f);
        MountRefactor hat = Item<MountRefactor>("Hat"), balloon = Item<MountRefactor>("Balloon"), necklace = Item<MountRefactor>("Necklace");
        // The right hand does not accept a head item, so the hat stays unmounted.
        Put(hat, c.transform.Find(Right).position);
        Assert.False(hat.m_IsMounted);

        // Something on the body lets go of what the hands hold, and the other way round.
        Put(balloon, c.transform.Find(Right).position);
        // Mounting on the body empties the right-hand slot, and the balloon it held is no longer
        // mounted.
        Put(necklace, c.transform.Find(Body).position);
        Assert.True(necklace.m_IsMounted);
        Assert.False(balloon.m_IsMounted);
        Assert.Null(c.m_RightTrigger.m_MountedObject);
        MountRefactor gloves = Item<MountRefactor>("Gloves");
        // The reverse case: a hand item makes the body let go of the necklace.
        Put(gloves, c.transform.Find(Left).position);
        Assert.True(gloves.m_IsMounted);
        Assert.False(necklace.m_IsMounted);
        Assert.Null(c.m_BodyTrigger.m_MountedObject);
        World.Run(0.5f);
        // Half a second later the displaced necklace rests on the ground, measured at its
        // ObjectBottom centre (y 13.5).
        Assert.Equal(13.5f, necklace.GetComponent<ObjectBottom>().GetCenterPoint().y, 2);
    }

    [Fact]
    public void ABagTakenOffTheLeftHandAndGivenToTheRightComesOffAgain()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f);
        MountRefactor bag = Item<MountRefactor>("Bag");
        Put(bag, c.transform.Find(Left).position);
        PullOff(bag);
        // Dropped on the right hand, the bag is recorded in the right trigger's slot but parented
        // under the left arm, as in the table above.
        Put(bag, c.transform.Find(Right).position);
        Assert.Same(bag, c.m_RightTrigger.m_MountedObject);
        Assert.Same(c.transform.Find(Left), bag.transform.parent);
        // Pulling it off must clear the slot that recorded it (right) even though its parent is
        // the left arm.
        PullOff(bag);
        Assert.False(bag.m_IsMounted);
        Assert.Null(c.m_RightTrigger.m_MountedObject);
    }

    [Fact]
    public void TheArmRisesForAHandItemHalfWayWhileItNearsAndFullyWhileItIsHeld()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f);
        ArmsUpMount balloon = Item<ArmsUpMount>("Balloon");
        Transform hand = c.transform.Find(Right);
        // The drag stays held, so the balloon only nears the hand without mounting. Over 0.4 s the
        // right arm's layer climbs to 0.5 while the left stays at 0.
        World.Drag(balloon.transform.position, hand.position + new Vector3(0f, -0.1f, 0f));
        World.Run(0.4f);
        // The right arm's layer is 4 (the left's 5).
        Assert.Equal(0.5f, c.m_Animator.GetLayerWeight(4), 3);
        Assert.Equal(0f, c.m_Animator.GetLayerWeight(5), 3);
        // Once released and held, the weight reaches 1 and the hand sprite is flipped vertically.
        World.Release();
        World.Run(0.4f);
        Assert.Equal(1f, c.m_Animator.GetLayerWeight(4), 3);
        Assert.True(hand.Find("Hand").GetComponent<SpriteRenderer>().flipY);

        PullOff(balloon);
        // The flip is undone at once on removal, while the layer weight eases back to 0 within 0.4
        // s.
        Assert.False(hand.Find("Hand").GetComponent<SpriteRenderer>().flipY);
        World.Run(0.4f);
        Assert.Equal(0f, c.m_Animator.GetLayerWeight(4), 3);
    }

    [Fact]
    public void TetheredItemsStayWithinReachGoHomeAndHoldTheWearerWithinReachOfTheirDevice()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 12.3f);
        HeartBeatClip clip = Item<HeartBeatClip>("HeartMonitor/Clip");
        Transform monitor = clip.transform.parent;
        // The clip's home local position under the monitor is saved for the return checks.
        Vector3 home = clip.transform.localPosition;

        // The drag target is far away, but the clip is held 3 to 3.501 from the monitor, its
        // tether reach.
        World.Drag(clip.transform.position, new Vector3(16.5f, 11f, 0f));
        Assert.InRange(Vector2.Distance(clip.transform.position, monitor.position), 3f, 3.501f);
        World.Release();
        // Released without a wearer, the clip goes home under the monitor within 0.4 s.
        World.Run(0.4f);
        Assert.Same(monitor, clip.transform.parent);
        Assert.Equal(home, clip.transform.localPosition);

        // Worn on the left arm, the clip shows the monitor's line and plays its sound.
        Put(clip, c.transform.Find(Left).position);
        Assert.True(clip.m_IsMounted);
        Assert.True(monitor.Find("Line").gameObject.activeSelf);
        Assert.True(clip.GetComponent<AudioSource>().isPlaying);
        // Dragging the wearer is limited by the same reach, measured to the monitor.
        World.Drag(c.transform.position, new Vector3(17f, 15f, 0f));
        Assert.InRange(Vector2.Distance(c.transform.position, monitor.position), 3f, 3.501f);
        World.Release();
        World.Run(1f);

        // The mask belongs to another device: putting it on lets the clip go home.
        BreathMaskCar mask = Item<BreathMaskCar>("BreathMachine/Mask");
        // The mask belongs to a different device, so mounting it releases the clip and hides the
        // monitor's line.
        Put(mask, c.transform.Find(Mouth).position);
        Assert.True(mask.m_IsMounted);
        Assert.False(clip.m_IsMounted);
        Assert.False(monitor.Find("Line").gameObject.activeSelf);
        World.Run(0.4f);
        Assert.Same(monitor, clip.transform.parent);
        Assert.Equal(home, clip.transform.localPosition);
        Assert.Equal(Vector3.one, clip.transform.localScale);
        // The wearer's m_CenterObj becomes the mask's centre, tying the character to the breath
        // machine instead.
        Assert.Same(mask.transform.parent, c.transform.Find(Mouth));
        Assert.Same(mask.m_CenterObj, c.m_CenterObj);

        // After removal the mask goes back under its centre object, and the character is no longer
        // radius-limited and may change floor again.
        PullOff(mask);
        World.Run(0.4f);
        Assert.Equal(Vector3.one, mask.transform.localScale);
        Assert.Same(mask.m_CenterObj, mask.transform.parent);
        Assert.False(c.m_LimitRadius);
        Assert.False(c.IsLimited());
        Assert.True(c.m_CanChangeFloor);
    }

    [Fact]
    public void TheDripGoesInTheForearmUnderTheSleeveAndTiesItsStandToIt()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 12.8f);
        DripMount needle = Item<DripMount>("DripStand/Needle");
        GravityObject stand = needle.transform.parent.GetComponent<GravityObject>();
        // The sleeve is found through the needle's own m_CustomParentPath, so it matches the
        // parent the needle will use.
        GameObject sleeve = c.transform.Find(needle.m_CustomParentPath + "/LeftSprite2").gameObject;
        // Here the stand is limited, not the character. The stand is held within a radius of the
        // needle and cannot change floor.
        Put(needle, c.transform.Find(Left).position);
        Assert.Same(sleeve.transform.parent, needle.transform.parent);
        Assert.False(sleeve.activeSelf);
        Assert.True(needle.m_HeartBeatLine.activeSelf);
        Assert.True(stand.m_LimitRadius);
        Assert.Same(needle.transform, stand.m_CenterObj);
        Assert.False(stand.m_CanChangeFloor);

        // Removal undoes each change, and the needle goes back under the stand.
        PullOff(needle);
        World.Run(0.4f);
        Assert.True(sleeve.activeSelf);
        Assert.False(needle.m_HeartBeatLine.activeSelf);
        Assert.False(stand.m_LimitRadius);
        Assert.True(stand.m_CanChangeFloor);
        Assert.Same(stand.transform, needle.transform.parent);
    }

    [Fact]
    public void TheArmCastHealsTheArmItIsPutOnAndTheLegCastCoversTheShoeWhileWorn()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f, ConditionType.BrokenArm);
        AnimatingMirrorMount cast = Item<AnimatingMirrorMount>("ArmCast");
        // On the right arm the cast mounts and sets the ArmCast bool, but the character stays
        // sick, so the break is on the other arm.
        Put(cast, c.transform.Find(Right).position);
        Assert.True(cast.m_IsMounted);
        Assert.True(c.m_SickMode.m_IsSick);
        Assert.True(c.m_Animator.GetBool("ArmCast"));
        PullOff(cast);
        Assert.False(c.m_Animator.GetBool("ArmCast"));
        // On the left arm it heals and plays the mirrored animation. Mirroring negates m_Scale.x;
        // for example, 0.8 becomes -0.8.
        Put(cast, c.transform.Find(Left).position);
        Assert.False(c.m_SickMode.m_IsSick);
        Assert.True(c.m_Animator.GetBool("ArmCast_Mirror"));
        Assert.Equal(-cast.m_Scale.x, cast.transform.localScale.x, 4);

        LegCastMount leg = Item<LegCastMount>("LegCast");
        Transform foot = leg.transform.Find("Cast_Leg_R2");
        // The right shoe of the character's current shoe is hidden while the leg cast is worn.
        GameObject shoe = c.transform.Find("ShoeTrigger").GetComponent<ShoeTrigger>().m_CurrentShoe.m_RightShoe.gameObject;
        Put(leg, c.transform.Find(RightLeg).position);
        Assert.False(shoe.activeSelf);
        // The foot part of the cast moves under the leg's Leg3 so that it follows the leg, then
        // returns under the cast on removal.
        Assert.Same(c.transform.Find(RightLeg + "/Leg3"), foot.parent);
        PullOff(leg);
        Assert.True(shoe.activeSelf);
        Assert.Same(leg.transform, foot.parent);
    }

    [Fact]
    public void AMirroredThingHealsWhatItHealsLikeAnyOther()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f, ConditionType.Flu);
        CustomArmsUpMount umbrella = Item<CustomArmsUpMount>("Umbrella");
        umbrella.m_HealingType = ConditionType.Flu;
        Put(umbrella, c.transform.Find(Right).position);
        Assert.True(umbrella.m_IsMounted);
        Assert.False(c.m_SickMode.m_IsSick);
    }

    [Fact]
    public void TheLegCastGoesOnAndComesOffABarefootCharacter()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f);
        // With no current shoe there is nothing to hide. The test checks that mounting and removal
        // still work.
        c.transform.Find("ShoeTrigger").GetComponent<ShoeTrigger>().m_CurrentShoe = null;
        LegCastMount leg = Item<LegCastMount>("LegCast");
        CharacterTrigger slot = c.transform.Find(RightLeg).GetComponent<CharacterTrigger>();
        Put(leg, slot.transform.position);
        Assert.Same(leg, slot.m_MountedObject);
        Assert.False(leg.m_UseGravity);
        PullOff(leg);
        Assert.Null(slot.m_MountedObject);
        Assert.Same(leg.transform, leg.transform.Find("Cast_Leg_R2").parent);
    }

    [Fact]
    public void TheHandsetTalksOnTheCordAndGoesBackOnItsBase()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f);
        PhoneTop handset = Item<PhoneTop>("Handset");
        Vector2 home = handset.transform.position;
        Put(handset, c.transform.Find(Right).position);
        // 0.35 s lets the talking face appear after its delay.
        World.Run(0.35f);
        Assert.True(handset.m_IsMounted);
        Assert.Equal(ExpressionType.Talk, c.GetCurrentExpression());
        Assert.True(c.m_Animator.GetBool("Phone"));
        // The character's centre becomes the handset's, so the cord ties the wearer to the phone.
        Assert.Same(handset.m_CenterObj, c.m_CenterObj);

        PullOff(handset);
        World.Run(0.4f);
        Assert.False(handset.m_IsMounted);
        // Removal sends it back to its base position exactly, compared in 2D, with the down sprite
        // and a neutral face.
        Assert.Equal(home, (Vector2)handset.transform.position);
        Assert.Same(handset.m_DownSprite, handset.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(ExpressionType.Neutral, c.GetCurrentExpression());
    }

    [Fact]
    public void ANoteFromTheCashMachineGoesInAHand()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f);
        ATM atm = Item<ATM>("ATM");
        World.Tap(atm.gameObject);
        World.Run(0.5f);
        // Assert.Single fails unless the tap created exactly one note, and it returns that note.
        GameObject note = Assert.Single(atm.m_CreatedMoney);
        Assert.Equal(13.5f, note.GetComponent<ObjectBottom>().GetCenterPoint().y, 2);
        // Put takes a Component, so the note is passed by its transform.
        Put(note.transform, c.transform.Find(Right).position);
        Assert.True(note.GetComponent<ArmsUpMount>().m_IsMounted);
        Assert.Same(c.transform.Find(Right), note.transform.parent);
    }
}
