using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>J09: items snapped into holders in the storeroom (floor 3, x 1..8), from the player's
/// scene with touches.</summary>
public class SnapTests
{
    static GameObject Store(string path) { return Make.Find("BG/Game/Floors/Floor3/Storeroom/" + path); }

    static AudioSource Manager { get { return App._Instance.m_Sounds.GetComponent<AudioSource>(); } }

    /// <summary>Takes the item by its collider's middle and lets it go with its middle about at the
    /// point (it rides a little above the finger).</summary>
    static void Put(GameObject item, Vector3 at)
    {
        World.Drag(item.GetComponent<Collider2D>().bounds.center, at - new Vector3(0f, 0.2f, 0f));
        World.Release();
    }

    /// <summary>Puts the item just above the holder's place and waits for the snap to settle.</summary>
    static void PutOn(GameObject item, Component holder)
    {
        Put(item, holder.transform.position + new Vector3(0f, 0.2f, 0f));
        World.Run(0.5f);
    }

    [Fact]
    public void AnItemDroppedOnItsHolderSnapsInWithASoundAndSparkleAndIsFreedWhenPulledOut()
    {
        World.EnterFloor(3);
        SnapperHolder hook = Store("TowelHook").GetComponent<SnapperHolder>();
        GameObject towel1 = Store("TowelHook/Towel1"), towel2 = Store("Towel2");
        Assert.Same(towel1, hook.m_SnapObject.gameObject);
        Assert.False(towel1.GetComponent<GravityObject>().m_UseGravity);

        // The hook is taken: the second towel stays on the shelf beside it.
        Put(towel2, hook.transform.position + new Vector3(0.35f, 0.2f, 0f));
        World.Run(0.5f);
        Assert.Same(towel1, hook.m_SnapObject.gameObject);
        Assert.Equal("Shelf", towel2.transform.parent.name);

        // Pulled out, the first towel is held in its pressed look and lands in its folded one.
        World.Drag(towel1.transform.position + new Vector3(-0.1f, 0f, 0f), new Vector3(3f, 40.8f, 0f));
        Assert.True(towel1.transform.Find("Pressed").gameObject.activeSelf);
        World.Release();
        World.Run(0.5f);
        Assert.False(hook.m_HoldingObject);
        Assert.Null(hook.m_SnapObject);
        Assert.Null(towel1.GetComponent<Snapper>().m_Parent);
        Assert.Equal(Storeroom.ShelfC, towel1.GetComponent<ObjectBottom>().GetCenterPoint().y, 2);
        Assert.True(towel1.transform.Find("Ground").gameObject.activeSelf);
        Assert.False(towel1.transform.Find("Pressed").gameObject.activeSelf);

        // The hook is free: the second towel slides in, then clicks and sparkles.
        World.Drag(towel2.transform.position, hook.transform.position);
        World.Run(0.4f);
        World.Release();
        Assert.Same(hook.transform, towel2.transform.parent);
        Assert.False(Manager.isPlaying);
        World.Run(0.45f);
        Assert.True(Manager.isPlaying);
        Assert.Equal(hook.transform.position + new Vector3(0f, 0.2f, -0.1f), towel2.transform.position);
        GameObject sparkle = Object.FindObjectsOfType<ParticleSystem>().Select(p => p.gameObject).Single(g => g.name == "MagicDust(Clone)");
        Assert.Equal(towel2.transform.position - Vector3.forward, sparkle.transform.position);
        Assert.Same(hook, towel2.GetComponent<Snapper>().m_Parent);
    }

    [Fact]
    public void EachHolderTakesOnlyItsKindAndPlacesItInItsOwnWay()
    {
        World.EnterFloor(3);
        GameObject flag = Store("Flag"), bag = Store("BloodBag"), apple = Store("Apple"), aid = Store("BandAid");
        Transform hook = Store("TowelHook").transform, flagHolder = Store("FlagHolder").transform, stand = Store("DripStand").transform, basket = Store("Basket").transform;

        // Wrong kind: the towel hook lets the flag fall; the flag holder stands it upright.
        PutOn(flag, hook);
        Assert.NotSame(hook, flag.transform.parent);
        PutOn(flag, flagHolder);
        Assert.Same(flagHolder, flag.transform.parent);
        Assert.Equal(0f, flag.transform.localEulerAngles.z, 3);

        // The drip stand takes the bag at once, tilted as the stand is, and hangs it up.
        Put(bag, stand.position + new Vector3(0f, 0.2f, 0f));
        Assert.Same(stand, bag.transform.parent);
        Assert.Equal(new Vector3(0f, 0.2f, -0.1f), bag.transform.localPosition);
        Assert.Equal(20f, bag.transform.eulerAngles.z, 3);
        Assert.True(bag.GetComponent<BloodBag>().m_StateUp.activeSelf);
        World.Drag(bag.transform.position, new Vector3(6.2f, 40.8f, 0f));
        World.Release();
        Assert.True(bag.GetComponent<BloodBag>().m_StateDown.activeSelf);

        // The basket takes the apple only when it is put close to its place; pulled out, the apple
        // stays in the air where it is let go, still the basket's.
        Put(apple, basket.position + new Vector3(0.4f, 0.2f, 0f));
        World.Run(0.5f);
        Assert.False(basket.GetComponent<SnapperHolder>().m_HoldingObject);
        PutOn(apple, basket);
        Assert.Same(basket, apple.transform.parent);
        World.Drag(apple.transform.position, new Vector3(2.4f, 40.9f, 0f));
        World.Release();
        World.Run(0.5f);
        Assert.False(basket.GetComponent<SnapperHolder>().m_HoldingObject);
        Assert.Same(basket, apple.transform.parent);
        Assert.InRange(apple.transform.position.y, 40.9f, 41.1f);

        // The band-aid turns over into its box and back when taken out.
        SnapperHolder box = Store("BandAidBox").GetComponent<SnapperHolder>();
        PutOn(aid, box);
        Assert.Equal(new Vector3(0f, 180f, 90f), aid.transform.localEulerAngles);
        World.Drag(aid.transform.position, new Vector3(5.6f, 40.6f, 0f));
        Assert.Equal(Vector3.zero, aid.transform.localEulerAngles);
        World.Release();

        // The pot keeps its potato (it can no longer be taken); the light box shows the photo's
        // picture and lets the photo go.
        GameObject potato = Store("Potato"), photo = Store("Photo");
        PutOn(potato, Store("Pot").GetComponent<SnapperHolder>());
        Assert.False(potato.GetComponent<BoxCollider2D>().enabled);
        DocSnapper light = Store("LightBox").GetComponent<DocSnapper>();
        Put(photo, light.transform.position + new Vector3(0f, 0.2f, 0f));
        World.Run(0.5f);
        Assert.False(photo);
        Assert.False(light.m_HoldingObject);
        Assert.Equal(0.7f, light.transform.Find("Mask").GetComponent<MeshRenderer>().material.GetFloat("_Alpha"));
    }

    [Fact]
    public void ABasketSetToSnapAtOnceSparklesOverItsFirstApple()
    {
        World.EnterFloor(3);
        SnapperHolderDistance basket = Store("Basket").GetComponent<SnapperHolderDistance>();
        GameObject apple = Store("Apple");
        basket.m_TransitionSpeed = 0f;
        basket.m_HasEffect = true;
        basket.m_Effect = ParticleType.MagicDust;
        Put(apple, basket.transform.position + new Vector3(0f, 0.2f, 0f));
        Assert.Same(basket.transform, apple.transform.parent);
        Assert.Contains(apple.transform.position - Vector3.forward, Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name == "MagicDust(Clone)").Select(p => p.transform.position));
    }

    [Fact]
    public void TheMedKitTakesToolsInTheirPlacesOnlyWhileOpenAndTheBagOnlyItsMedicine()
    {
        World.EnterFloor(3);
        MedKit kit = Store("MedKit").GetComponent<MedKit>();
        MedKitMount mount = kit.GetComponent<MedKitMount>();
        GameObject syringe = Store("Syringe"), scope = Store("Stethoscope"), pills = Store("Pills");
        SnapperHolder bag = Store("MedicineBag").GetComponent<SnapperHolder>();

        // Shut, it will not take the syringe (which lands beside it).
        Put(syringe, kit.transform.position + new Vector3(0.38f, 0.2f, 0f));
        World.Run(0.5f);
        Assert.NotSame(kit.transform.Find("SnapParent"), syringe.transform.parent);

        // A tap opens the closed kit: the lid animates open, its collider goes, it sounds.
        World.Tap(kit.gameObject);
        Assert.True(kit.m_Open);
        Assert.True(kit.transform.Find("TopScale/Top").GetComponent<Animator>().GetBool("Open"));
        Assert.False(kit.transform.Find("TopCollider").gameObject.activeSelf);
        Assert.True(kit.GetComponent<AudioSource>().isPlaying);
        Assert.True(mount.m_UnMountObjects[0].activeSelf);

        // Open, it takes both tools, each in its own place and turn.
        Transform slots = kit.transform.Find("SnapParent");
        Vector3 place = kit.transform.position + kit.m_MyOffset;
        PutOn(syringe, kit);
        PutOn(scope, kit);
        Assert.Same(slots, syringe.transform.parent);
        Assert.Same(slots, scope.transform.parent);
        Assert.Equal(place + syringe.GetComponent<Snapper>().m_Offset - syringe.GetComponent<ObjectBottom>().m_Center, syringe.transform.position);
        Assert.Equal(place + scope.GetComponent<Snapper>().m_Offset - scope.GetComponent<ObjectBottom>().m_Center, scope.transform.position);
        Assert.Equal(90f, syringe.transform.localEulerAngles.z, 3);
        Assert.Same(scope.GetComponent<SpriteRenderer>().sprite, typeof(SwitchSpriteOnDown).GetField("m_InitSprite", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(scope.GetComponent<SwitchSpriteOnDown>()));

        // Taken out, the syringe turns back; the bag will not have it, but takes the pills.
        World.Drag(syringe.transform.position, bag.transform.position + new Vector3(0f, 0.2f, 0f));
        Assert.Equal(0f, syringe.transform.eulerAngles.z, 3);
        World.Release();
        World.Run(0.5f);
        Assert.NotSame(bag.transform, syringe.transform.parent);
        PutOn(pills, bag);
        Assert.Same(bag.transform, pills.transform.parent);

        // Shut, the kit is carried when picked up.
        World.Tap(kit.gameObject);
        Assert.False(kit.m_Open);
        Assert.True(kit.transform.Find("TopCollider").gameObject.activeSelf);
        World.Touch(kit.transform.position);
        Assert.True(mount.m_MountObject.activeSelf);
        Assert.False(mount.m_UnMountObjects[0].activeSelf);
        World.Release();
    }

    [Fact]
    public void TheWaterMachineFillsAGlassPutUnderItWithItsPouringSound()
    {
        World.EnterFloor(3);
        WaterMashineSnapperHolder machine = Store("WaterMachine").GetComponent<WaterMashineSnapperHolder>();
        LiquidContainer glass = Store("Glass").GetComponent<LiquidContainer>();
        PutOn(glass.gameObject, machine);
        Assert.Same(machine.transform, glass.transform.parent);
        Assert.True(machine.m_Particle.emission.enabled);
        Assert.True(machine.m_Tween.enabled);
        AudioSource shot = App._Instance.m_Sounds.GetComponentsInChildren<AudioSource>().Single(a => a.name == "AudioShot(Clone)");
        Assert.Same(App._Instance.m_Sounds.m_CustomSounds[(int)CustomSoundType.Bubbles], shot.clip);
        Assert.Equal(machine.m_Particle.main.startColor.color, glass.m_Material.color);
        Assert.InRange(glass.m_Value, 0.1f, 0.4f);

        // Taken away mid-way, the pouring stops; put back, the glass fills up.
        World.Drag(glass.transform.position, new Vector3(5.8f, 39.4f, 0f));
        World.Release();
        World.Run(0.1f);
        Assert.False(machine.m_Particle.emission.enabled);
        Assert.False(shot);
        float level = glass.m_Value;
        World.Run(0.3f);
        Assert.Equal(level, glass.m_Value);
        PutOn(glass.gameObject, machine);
        World.Run(2f);
        Assert.Equal(1f, glass.m_Value);
        Assert.False(machine.m_Particle.emission.enabled);
    }

    [Fact]
    public void TheBabyLiesInTheIncubatorUnderItsLidAndWearsWhatIsPutOnIt()
    {
        World.EnterFloor(3);
        IncubatorSnapperHolder incubator = Store("Incubator").GetComponent<IncubatorSnapperHolder>();
        Baby baby = Store("Incubator/Baby").GetComponent<Baby>();
        Animator pose = baby.GetComponent<Animator>();
        Assert.True(pose.GetBool("Lay"));
        Assert.Equal("Lay", baby.m_lastState);
        Assert.True(incubator.m_ScreenInfo.activeSelf);
        Assert.False(incubator.m_Monitor.activeSelf);

        // The lid shuts the baby in and lets it out.
        TapCollider(incubator.m_Lid.m_Collider);
        Assert.False(incubator.m_Lid.m_Open);
        Assert.False(baby.GetComponent<Collider2D>().enabled);
        TapCollider(incubator.m_Lid.m_Collider);
        Assert.True(baby.GetComponent<Collider2D>().enabled);

        // Taken out onto the shelf, it sits up; the incubator's monitor comes back.
        Put(baby.gameObject, new Vector3(4.2f, Storeroom.ShelfA + 0.6f, 0f));
        World.Run(0.5f);
        Assert.False(pose.GetBool("Lay"));
        Assert.True(pose.GetBool("Sit"));
        Assert.Null(baby.GetComponent<Snapper>().m_Parent);
        Assert.True(incubator.m_Monitor.activeSelf);
        Assert.False(incubator.m_ScreenInfo.activeSelf);

        // It wears diapers (which cannot be taken while worn), pampers and a soother, and smiles.
        DiapersSnapperHolder diapersHolder = baby.transform.Find("DiapersHolder").GetComponent<DiapersSnapperHolder>();
        Transform pampersHolder = baby.transform.Find("PampersHolder"), sootherHolder = baby.transform.Find("SootherHolder");
        GameObject diapers = Store("Diapers"), pampers = Store("Pampers"), soother = Store("Soother");
        PutOn(diapers, diapersHolder);
        Assert.Same(diapersHolder.transform, diapers.transform.parent);
        Assert.False(diapers.GetComponent<Collider2D>().enabled);
        Assert.False(diapers.transform.Find("Packed").GetComponent<Collider2D>().enabled);
        Assert.True(baby.m_Emotion.GetCurrentAnimatorStateInfo(0).IsName("Smile"));
        Put(pampers, pampersHolder.position + new Vector3(0f, 0.2f, 0f));
        Assert.Same(pampersHolder, pampers.transform.parent);
        Assert.Equal(Vector3.zero, pampers.transform.localPosition);
        Put(soother, sootherHolder.position + new Vector3(0f, 0.15f, 0f));
        Assert.Same(sootherHolder, soother.transform.parent);
        Assert.Equal(10f, soother.transform.eulerAngles.z, 3);
        Assert.True(soother.GetComponent<SootherMount>().m_Tween.enabled);
        Assert.True(soother.GetComponent<AudioSource>().isPlaying);

        // The baby bed takes the diapers off (they drop, packed) and lays the baby down.
        BabySnapperHolder bed = Store("BabyBed").GetComponent<BabySnapperHolder>();
        PutOn(baby.gameObject, bed);
        Assert.Same(bed.transform, baby.transform.parent);
        Assert.True(pose.GetBool("Lay"));
        Assert.Null(diapersHolder.m_SnapObject);
        Assert.True(diapers.GetComponent<Collider2D>().enabled);
        Assert.True(diapers.transform.Find("Packed").gameObject.activeSelf);
        Assert.Same(pampersHolder, pampers.transform.parent);

        // With its lid shut, the incubator will not take the baby back.
        TapCollider(incubator.m_Lid.m_Collider);
        PutOn(baby.gameObject, incubator);
        Assert.False(incubator.m_HoldingObject);
        Assert.False(pose.GetBool("Lay"));
    }

    [Fact]
    public void TheBathTakesABatherOrABabyButNeverBoth()
    {
        World.EnterFloor(3);
        Character bather = Store("Van/BackSeat/Bather").GetComponent<Character>();
        Baby baby = Store("Incubator/Baby").GetComponent<Baby>();
        BathAnimationSnapperHolder tub = Store("Bath/Tub").GetComponent<BathAnimationSnapperHolder>();
        BabyBathSnapperHolder babyTub = Store("Bath/BabyTub").GetComponent<BabyBathSnapperHolder>();
        ParticleSystem.EmissionModule wet = bather.transform.Find("Body1/WetParticle").GetComponent<ParticleSystem>().emission;
        Transform stretcher = Store("Stretcher").transform;

        SeatTests.DropOn(bather, tub.transform.position);
        Assert.Same(bather.gameObject, tub.m_SnapObject.gameObject);
        Assert.True(bather.m_Animator.GetBool("Bath"));
        Assert.False(wet.enabled);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "WaterEffect(Clone)" && p.transform.position == tub.transform.parent.Find("EffectPos").position);

        // The baby is not let in with the bather; once the bather is out (dripping), it is.
        PutOn(baby.gameObject, babyTub);
        Assert.Null(babyTub.m_SnapObject);
        Assert.False(baby.GetComponent<Animator>().GetBool("Bath"));
        SeatTests.DropOn(bather, stretcher.position + new Vector3(0f, 0.2f, 0f));
        Assert.True(wet.enabled);
        PutOn(baby.gameObject, babyTub);
        Assert.Same(baby.gameObject, babyTub.m_SnapObject.gameObject);
        Assert.True(baby.GetComponent<Animator>().GetBool("Bath"));
        SeatTests.DropOn(bather, tub.transform.position);
        Assert.False(bather.m_Animator.GetBool("Bath"));
        Assert.False(tub.m_HoldingObject);
    }

    [Fact]
    public void ACupCarriedFromTheFootOfAStackUpOntoItsTopCupStacksThere()
    {
        World.EnterFloor(3);
        PlaceSameObjetOnAnother cup1 = Store("Cup1").GetComponent<PlaceSameObjetOnAnother>(), cup2 = Store("Cup2").GetComponent<PlaceSameObjetOnAnother>();
        GameObject copy = Object.Instantiate(cup2.gameObject, cup2.transform.parent);
        copy.name = "Cup3";
        copy.transform.position = cup2.transform.position - new Vector3(1.3f, 0f, 0f);
        PlaceSameObjetOnAnother cup3 = copy.GetComponent<PlaceSameObjetOnAnother>();
        Put(cup2.gameObject, cup1.transform.position);
        World.Run(0.5f);
        Assert.Same(cup1, cup2.m_SnappedBelow);

        // It touches the bottom cup (taken), then only the top one, and is let go there.
        Vector3 foot = cup1.transform.position + new Vector3(-0.25f, -0.3f, 0f), top = cup2.transform.position;
        World.Drag(World.On(copy), foot);
        World.Run(0.3f);
        World.Drag(foot, top);
        World.Run(0.3f);
        World.Release();
        World.Run(0.5f);
        Assert.Same(cup2, cup3.m_SnappedBelow);
        Assert.Same(cup3, cup2.m_SnappedTop);
        Assert.Equal(cup2.transform.Find("SnapPoint").position, cup3.transform.position);
    }

    [Fact]
    public void CupsStackThePlateKeepsWhatFitsTheBinTakesTheRestAndTheRiceItsToppings()
    {
        World.EnterFloor(3);
        PlaceSameObjetOnAnother cup1 = Store("Cup1").GetComponent<PlaceSameObjetOnAnother>(), cup2 = Store("Cup2").GetComponent<PlaceSameObjetOnAnother>();
        Put(cup2.gameObject, cup1.transform.position);
        World.Run(0.5f);
        Assert.Same(cup1, cup2.m_SnappedBelow);
        Assert.Same(cup2, cup1.m_SnappedTop);
        Assert.Same(cup1.transform, cup2.transform.parent);
        Assert.Equal(cup1.transform.Find("SnapPoint").position, cup2.transform.position);
        Vector3 onTop = cup2.transform.localPosition;
        Put(cup1.gameObject, new Vector3(4.3f, 38.3f, 0f));
        World.Run(0.5f);
        Assert.Equal(Storeroom.ShelfA, cup1.m_Bottom.GetCenterPoint().y, 2);
        Assert.Equal(onTop, cup2.transform.localPosition);

        // What fits is the plate's while it is over it, and lands on it in front of it; the pie
        // does not fit.
        Plate plate = Store("Plate").GetComponent<Plate>();
        GameObject cookie = Store("Cookie"), pie = Store("BigPie");
        World.Drag(cookie.transform.position, plate.transform.position + new Vector3(0f, 0.1f, 0f));
        Assert.Same(plate.transform, cookie.transform.parent);
        World.Release();
        World.Run(0.5f);
        Assert.Same(plate.transform, cookie.transform.parent.parent);
        Assert.True(cookie.transform.position.z < plate.transform.position.z - 0.5f);
        World.Drag(pie.transform.position, plate.transform.position + new Vector3(0f, 0.1f, 0f));
        Assert.NotSame(plate.transform, pie.transform.parent);

        // Taken on to the bin, the pie is drawn in, smaller, and is gone.
        GameObject bin = Store("RecyclingBin");
        World.Drag(plate.transform.position + new Vector3(0f, 0.1f, 0f), bin.transform.position - new Vector3(0f, 0.2f, 0f));
        World.Release();
        World.Run(0.45f);
        Assert.InRange(pie.transform.localScale.x, 0.1f, 0.6f);
        Assert.True(bin.transform.Find("RecyclingBin").GetComponent<Animation>().isPlaying);
        Assert.True(Manager.isPlaying);
        World.Run(0.5f);
        Assert.False(pie);

        // The shrimp goes onto the rice as its topping.
        GameObject shrimp = Store("Shrimp"), rice = Store("Rice");
        Put(shrimp, rice.transform.position);
        World.Run(0.1f);
        Assert.False(shrimp);
        Assert.Equal(new[] { "Shrims" }, rice.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));

    }

    [Fact]
    public void TheMagnetAndTheRingMountOnlyOnTheirOwnTargetsAndComeOffAgain()
    {
        World.EnterFloor(3);
        MountOnly magnet = Store("Magnet").GetComponent<MountOnly>(), ring = Store("Ring").GetComponent<MountOnly>();
        Transform fridge = Store("FridgeDoor").transform;
        SnapperHolder stand = Store("RingStand").GetComponent<SnapperHolder>();

        Put(magnet.gameObject, stand.transform.position + new Vector3(0f, 0.3f, 0f));
        Assert.False(magnet.m_IsMounted);
        Put(magnet.gameObject, fridge.position);
        Assert.True(magnet.m_IsMounted);
        Assert.Same(fridge, magnet.transform.parent);
        Assert.Equal(magnet.m_Position, magnet.transform.localPosition);
        Assert.False(magnet.GetComponent<GravityObject>().m_UseGravity);

        Put(ring.gameObject, fridge.position + new Vector3(0f, -0.3f, 0f));
        Assert.False(ring.m_IsMounted);
        World.Run(0.5f);
        Put(ring.gameObject, stand.transform.position + new Vector3(0f, 0.3f, 0f));
        Assert.True(ring.m_IsMounted);
        Assert.Same(stand.transform, ring.transform.parent);
        Assert.True(stand.m_HoldingObject);
        Assert.True(Manager.isPlaying);

        // Taken off, the ring frees its stand and falls onto the shelf.
        World.Drag(ring.GetComponent<Collider2D>().bounds.center, new Vector3(5.6f, 40.6f, 0f));
        Assert.False(ring.m_IsMounted);
        Assert.False(stand.m_HoldingObject);
        World.Release();
        World.Run(0.5f);
        Assert.Equal(Storeroom.ShelfC, ring.GetComponent<ObjectBottom>().GetCenterPoint().y, 2);
        Assert.True(ring.GetComponent<GravityObject>().m_UseGravity);
    }

    [Fact]
    public void PaperDroppedInTheOpenWCBinIsThrownAwayButNothingElse()
    {
        World.EnterFloor(1, "Right");
        GameObject paper = Make.Find("BG/Game/Floors/Floor1/Ward/Paper"), suitcase = Make.Find("BG/Game/Floors/Floor1/Ward/Suitcase");
        WCDoor door = Make.Find("BG/Game/Floors/Floor1/Ward/WCDoor").GetComponent<WCDoor>();
        Vector3 bin = door.m_WCTrash.transform.position;
        Put(paper, bin);
        World.Run(1f);
        Assert.True(paper);
        World.Touch(new Vector3(36.9f, 15.6f, 0f));
        World.Release();
        Assert.True(door.m_WCTrash.enabled);
        Put(paper, bin);
        World.Run(1f);
        Assert.False(paper);
        Put(suitcase, bin);
        World.Run(1f);
        Assert.True(suitcase);
    }

    static void TapCollider(Collider2D c)
    {
        World.Touch(c.bounds.center);
        World.Release();
    }
}
