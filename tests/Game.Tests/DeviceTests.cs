/*
 * Tests taps and holds on floor 0 and floor 3 devices, comparing each by a state string built from
 * the fields that change. SwitchesAndBack records that string, taps through TapAndHear, checks the
 * string changed, taps again and checks it matches the first. TapAndHear waits 0.45 s before
 * checking the clip and isPlaying, then another 0.6 s so the device settles before the next tap.
 * Other tests cover devices that act only while held, devices that switch back by themselves, the
 * radio's station cycle, a pair of shelf doors, the fish, the dentist lamp and a spinning dangler.
 */
using System;
using Player;
using UnityEngine;
using Xunit;

/// <summary>J18: a tap switches a device or opens a door, drawer, curtain or shelf, with its sound
/// and sprite, and the next tap switches it back.</summary>
public class DeviceTests
{
    static GameObject Find(int floor, string name) { return Make.Find("BG/Game/Floors/Floor" + floor + "/" + name); }

    /// <summary>
    /// activeSelf becomes a word so it can be joined into a state string.
    /// </summary>
    static string Active(GameObject go) { return go.activeSelf ? "shown" : "hidden"; }

    /// <summary>Taps the device twice: the first tap changes its state (and its source plays the
    /// first clip), the second brings the state back (and plays the second clip).</summary>
    static void SwitchesAndBack(GameObject go, Func<string> state, string on = null, string off = null)
    {
        string before = state();
        TapAndHear(go, on);
        // Any one part of the string changing is enough here, but for the second check every part
        // must return.
        Assert.NotEqual(before, state());
        TapAndHear(go, off);
        Assert.Equal(before, state());
    }

    static void TapAndHear(GameObject go, string clip)
    {
        World.Tap(go);
        World.Run(0.45f);
        // A null clip skips the sound check, for devices whose source is not checked.
        if (clip != null)
        {
            AudioSource a = go.GetComponent<AudioSource>();
            Assert.Equal(clip, a.clip.name);
            Assert.True(a.isPlaying, go.name + " plays " + clip);
        }
        // With this extra 0.6 s each tap takes 1.05 s, enough for an opening or closing to finish
        // before the next tap.
        World.Run(0.6f);
    }

    [Fact]
    public void FurnitureOpensOnATapAndClosesOnTheNext()
    {
        World.EnterFloor(0);
        GameObject g;
        g = Find(0, "Curtains");
        SwitchesAndBack(g, () => g.transform.localScale.ToString());
        GameObject c2 = Find(0, "Curtains2");
        SwitchesAndBack(c2, () => c2.GetComponent<Animator>().GetBool("Open").ToString());
        GameObject d = Find(0, "Drawer");
        // The drawer's state joins its local position with whether its HoldParent is shown, so
        // both must return after closing.
        SwitchesAndBack(d, () => d.transform.localPosition + Active(d.transform.Find("HoldParent").gameObject), "DrawerOpen", "DrawerClose");
        // Opened again while it is still shutting, the drawer keeps its holder shown.
        foreach (float wait in new[] { 1f, 0.1f, 1f })
        {
            // The taps open it, wait 1 s, start closing it, wait only 0.1 s, then reopen it while
            // it is still shutting.
            World.Tap(d);
            World.Run(wait);
        }
        Assert.Equal("shown", Active(d.transform.Find("HoldParent").gameObject));
        // One more tap closes it before the next device is tried.
        World.Tap(d);
        World.Run(1f);
        GameObject d2 = Find(0, "DrawerOpen");
        SwitchesAndBack(d2, () => d2.GetComponent<DrawerOpen>().m_InnerHolder.enabled.ToString(), "DrawerOn", "DrawerOff");
        GameObject glass = Find(0, "GlassDoorSound");
        SwitchesAndBack(glass, () => glass.transform.localPosition.ToString(), "GlassOpen", "GlassClose");
        GameObject lid = Find(0, "Laptop/Lid");
        SwitchesAndBack(Find(0, "Laptop"), () => lid.transform.localEulerAngles.ToString());
        GameObject shelf = Find(0, "Shelf");
        SwitchesAndBack(shelf, () => shelf.transform.localPosition.ToString());
        ShelvesDoorTwoColl two = Find(0, "ShelvesDoorTwoColl").GetComponent<ShelvesDoorTwoColl>();
        SwitchesAndBack(two.gameObject, () => two.m_Coll1.enabled + " " + two.m_Coll2.enabled + two.transform.localScale, "CabinetOpen", "CabinetClose");
        GameObject doors = Find(0, "ToggleDoors");
        SwitchesAndBack(doors, () => doors.transform.localEulerAngles.ToString());
        GameObject tv = Find(0, "TVToggle");
        SwitchesAndBack(tv, () => Active(tv.GetComponent<TVScreen>().m_On) + Active(tv.GetComponent<TVScreen>().m_Off), "TvOn", "TvOff");
        FridgeDoor fridge = Find(0, "FridgeDoor").GetComponent<FridgeDoor>();
        Collider2D shelfInside = fridge.m_ShelfColliders.GetComponentInChildren<Collider2D>();
        // The fridge state joins an inner shelf collider's flag, the door collider's size and the
        // tween's rotation.
        SwitchesAndBack(fridge.gameObject, () => shelfInside.enabled + " " + fridge.m_Collider.size + fridge.m_RotateTween.transform.localEulerAngles, "FridgeOpen", "FridgeClose");
        GameObject glow = Find(0, "ToggleLamp/Glow");
        SwitchesAndBack(Find(0, "ToggleLamp"), () => Active(glow));
        GameObject lever = Find(0, "EnableTweenOnDown");
        SwitchesAndBack(lever, () => lever.transform.localEulerAngles.ToString());
    }

    [Fact]
    public void WashroomAndClinicDevicesSwitchOnATapAndBackOnTheNext()
    {
        World.EnterFloor(3, "Right");
        WCDoor door = Find(3, "WCDoor").GetComponent<WCDoor>();
        SwitchesAndBack(door.gameObject, () => door.m_Collider.size + " " + door.m_WCFloor.enabled + door.m_WCTrash.enabled, "WCDoorOpen", "WCDoorClose");
        // A further tap leaves the door in its changed state, with a second to finish, before the
        // toilet is tried.
        World.Tap(door.gameObject);
        World.Run(1f);
        WCToiletToggle toilet = Find(3, "WCToilet").GetComponent<WCToiletToggle>();
        SwitchesAndBack(toilet.gameObject, () => Active(toilet.m_Garbage) + toilet.m_Snapper.enabled + toilet.m_Collider.size, "LidOpen", "LidClose");
        // The flush shows pressed while held; it runs its water and then ignores presses for 2 s.
        WC_Flush flush = Find(3, "WCFlush").GetComponent<WC_Flush>();
        World.Touch(World.On(flush.gameObject));
        // While pressed, the active sprite shows, both water systems play and m_Playing is set,
        // with m_This hidden.
        Assert.True(flush.m_Active.enabled && flush.m_WaterL.isPlaying && flush.m_WaterR.isPlaying && flush.m_Playing);
        Assert.False(flush.m_This.enabled);
        World.Release();
        // Release swaps the sprites back, but m_Playing stays set until 2 s have passed.
        Assert.True(flush.m_This.enabled && flush.m_Playing);
        Assert.False(flush.m_Active.enabled);
        World.Run(2f);
        Assert.False(flush.m_Playing);
        WCLight light = Find(3, "WCLight").GetComponent<WCLight>();
        SwitchesAndBack(light.gameObject, () => Active(light.m_spriteOn) + Active(light.m_spriteOff) + Active(light.m_Darkness), "SwitchOn", "SwitchOff");
        WC_Sink sink = Find(3, "WC_Sink").GetComponent<WC_Sink>();
        SwitchesAndBack(sink.gameObject, () => sink.m_Water.isPlaying + " " + sink.GetComponent<AudioSource>().isPlaying);
        HandDryer dryer = Find(3, "HandDryer").GetComponent<HandDryer>();
        SwitchesAndBack(dryer.gameObject, () => dryer.m_Wind.isPlaying.ToString());
        IncubatorLid incubator = Find(3, "Incubator/IncubatorLid").GetComponent<IncubatorLid>();
        SwitchesAndBack(incubator.gameObject, () => incubator.m_Open + " " + incubator.m_Collider.size);
        SurgeryLamp lamp = Find(3, "SurgeryLamp").GetComponent<SurgeryLamp>();
        SwitchesAndBack(lamp.gameObject, () => Active(lamp.m_Light.gameObject) + Active(lamp.m_LightCircle.gameObject), "LampOn", "LampOff");
        GameObject plug = Find(3, "EyeBoardPowerPlug");
        SwitchesAndBack(plug, () => Active(plug.transform.Find("ON").gameObject), "PlugOut", "PlugIn");
        ResonanceButton mri = Find(3, "ResonanceButton").GetComponent<ResonanceButton>();
        SwitchesAndBack(mri.gameObject, () => Active(mri.m_LightsOn) + Active(mri.m_LightsOff) + Active(mri.m_MonitorLines) + mri.m_Source.isPlaying);
    }

    [Fact]
    public void HeldDevicesActOnlyWhileTheFingerIsDownAndRevealedSpritesStay()
    {
        World.EnterFloor(0);
        SpriteRenderer button = Find(0, "SwitchSpriteOnDown").GetComponent<SpriteRenderer>();
        Sprite idle = button.sprite;
        AudioSource music = Find(0, "EnableAudioOnDown").GetComponent<AudioSource>();
        ParticleSystem smoke = Find(0, "EmitParticlesOnDown").GetComponent<ParticleSystem>();
        SpriteRenderer[] revealed = { Find(0, "EnableSpriteOnClick").GetComponent<SpriteRenderer>(), Find(0, "EnableSpriteRenderer").GetComponent<SpriteRenderer>() };
        // Each check sits at the same index as its device; the first three act only while held and
        // the last two reveal a sprite.
        Func<bool>[] on = { () => button.sprite != idle, () => music.isPlaying, () => smoke.emission.enabled, () => revealed[0].enabled, () => revealed[1].enabled };
        GameObject[] devices = { button.gameObject, music.gameObject, smoke.gameObject, revealed[0].gameObject, revealed[1].gameObject };
        for (int i = 0; i < devices.Length; i++)
        {
            Assert.False(on[i](), devices[i].name);
            World.Touch(World.On(devices[i]));
            World.Run(0.5f);
            Assert.True(on[i](), devices[i].name);
            World.Release();
            // Each starts off and is on after half a second held, and after release only indexes 3
            // and 4 stay on.
            Assert.Equal(i >= 3, on[i]());
        }
    }

    [Fact]
    public void TimedDevicesSwitchBackByThemselves()
    {
        World.EnterFloor(0);
        GameObject call = Find(0, "ToggleObjectActive/Light"), sparkle = Find(0, "EnableObjectOnClick/Sparkle");
        SpriteRenderer bell = Find(0, "SwitchSpriteOnClick").GetComponent<SpriteRenderer>();
        Sprite idle = bell.sprite;
        DrinksMashineButton drinks = Find(0, "DrinkMachine/Button").GetComponent<DrinksMashineButton>();
        Transform shots = App._Instance.m_Sounds.transform;
        int before = shots.childCount;
        foreach (string device in new[] { "ToggleObjectActive", "EnableObjectOnClick", "SwitchSpriteOnClick", "DrinkMachine/Button" })
            World.Tap(Find(0, device));
        World.Run(0.2f);
        Assert.True(call.activeSelf && sparkle.activeSelf && bell.sprite != idle && drinks.m_Particle.emission.enabled);
        // Exactly one new child appears under the shared sounds object, and it is gone again a
        // second later.
        Assert.Equal(before + 1, shots.childCount);
        World.Run(1f);
        // One more second switches all four back by themselves.
        Assert.False(call.activeSelf || sparkle.activeSelf || bell.sprite != idle || drinks.m_Particle.emission.enabled);
        Assert.Equal(before, shots.childCount);
    }

    [Fact]
    public void TheRadioStepsThroughThreeStationsAndOff()
    {
        World.EnterFloor(0);
        Radio radio = Find(0, "Radio").GetComponent<Radio>();
        AudioSource a = radio.GetComponent<AudioSource>();
        ParticleSystem notes = radio.transform.Find("Particle2").GetComponent<ParticleSystem>();
        for (int station = 0; station < 3; station++)
        {
            World.Tap(radio.gameObject);
            // Each tap moves to the next station: the clip is Station0, then 1, then 2, and the
            // notes take that station's colour.
            Assert.Equal("Station" + station, a.clip.name);
            Assert.True(a.isPlaying && notes.emission.enabled);
            Assert.Equal(radio.m_Colors[station], notes.startColor);
            for (int i = 0; i < 3; i++)
                Assert.Equal(i == station, radio.m_SpritesOn[i].enabled && !radio.m_SpritesOff[i].enabled);
        }
        World.Tap(radio.gameObject);
        // The fourth tap stops both sound and notes and shows every off-sprite.
        Assert.False(a.isPlaying || notes.emission.enabled);
        Assert.All(radio.m_SpritesOff, s => Assert.True(s.enabled));

        // A radio built without the notes' particle steps through its stations and off all the same.
        radio.gameObject.SetActive(false);
        // The copy is made from the inactive radio and loses its particle child before activation,
        // so it starts without Particle2.
        Radio bare = UnityEngine.Object.Instantiate(radio.gameObject, radio.transform.parent).GetComponent<Radio>();
        UnityEngine.Object.DestroyImmediate(bare.transform.Find("Particle2").gameObject);
        bare.gameObject.SetActive(true);
        for (int press = 0; press < 4; press++)
        {
            World.Tap(bare.gameObject);
            Assert.Equal(press < 3, bare.GetComponent<AudioSource>().isPlaying);
            // For presses 0 to 2 it plays and lights sprite press % 3; press 3 turns it off,
            // wrapping to sprite 0, which must now be hidden.
            Assert.Equal(press < 3, bare.m_SpritesOn[press % 3].enabled);
        }
    }

    [Fact]
    public void EitherDoorOfAPairKeepsTheirShelfReachable()
    {
        World.EnterFloor(0);
        ShelvesDoubleDoor left = Find(0, "ShelvesDoubleDoor").GetComponent<ShelvesDoubleDoor>();
        GameObject right = Find(0, "ShelvesDoubleDoorRight");
        // Taps go left, right, left, right: the shelf collider stays on while either door is open
        // and goes off only when the second right tap closes the last one.
        foreach ((GameObject door, bool reachable) in new[] { (left.gameObject, true), (right, true), (left.gameObject, true), (right, false) })
        {
            World.Tap(door);
            World.Run(0.5f);
            Assert.Equal(reachable, left.m_Coll.enabled);
        }
    }

    [Fact]
    public void TheFishReactToATapTheSmallOneOnlyWhenIdleAndTheDentistLampTurnsToThePatient()
    {
        World.EnterFloor(3, "Right");
        GameObject mad = Find(3, "FishMad"), octopus = Find(3, "FishOctopus"), small = Find(3, "FishSmall");
        ParticleSystem angry = mad.transform.Find("Particle").GetComponent<ParticleSystem>();
        World.Tap(mad);
        Assert.True(angry.emission.enabled && mad.GetComponent<AudioSource>().isPlaying);
        // The angry fish slows its animator to 0.3 with particles on, and both are back to normal
        // 1.1 s later.
        Assert.Equal(0.3f, mad.GetComponent<Animator>().GetFloat("Speed"));
        World.Run(1.1f);
        Assert.False(angry.emission.enabled);
        Assert.Equal(1f, mad.GetComponent<Animator>().GetFloat("Speed"));

        World.Tap(octopus);
        Assert.True(octopus.GetComponent<FishOctopus>().m_Emitter.isPlaying && octopus.GetComponent<Animator>().IsTriggerSet("Hide"));

        Animator fish = small.GetComponent<Animator>();
        // Forced into Hide, the small fish ignores a tap; forced back to Idle, a tap sets Hide and
        // plays its sound.
        fish.Play("Hide");
        World.Tap(small);
        Assert.False(fish.IsTriggerSet("Hide") || small.GetComponent<AudioSource>().isPlaying);
        fish.Play("Idle");
        World.Tap(small);
        Assert.True(fish.IsTriggerSet("Hide") && small.GetComponent<AudioSource>().isPlaying);

        DentistLamp lamp = Find(3, "DentistLamp").GetComponent<DentistLamp>();
        // The lamp is dragged 2 left of and 2 above its target and released.
        World.Drag(World.On(lamp.gameObject), lamp.m_LookAtTarget.transform.position + new Vector3(-2f, 2f, 0f));
        World.Run(0.4f);
        World.Release();
        Vector2 down = lamp.transform.rotation * Vector3.down;
        Vector2 toPatient = ((Vector2)(lamp.m_LookAtTarget.transform.position - lamp.transform.position)).normalized;
        // A dot product above 0.99 means the lamp's down direction points at the patient to within
        // about 8 degrees.
        Assert.True(Vector2.Dot(down, toPatient) > 0.99f);
    }

    [Fact]
    public void DraggingSpinsTheDanglerWhichEasesBackToASlowSpin()
    {
        World.EnterFloor(0);
        GameObject dangler = Find(0, "DanglerSpinning");
        Animator spin = dangler.GetComponent<Animator>();
        // A three-unit drag sets the spin speed to 12.
        World.Drag(World.On(dangler), dangler.transform.position + new Vector3(-3f, 0f, 0f), 4);
        Assert.Equal(12f, spin.GetFloat("Speed"));
        World.Release();
        World.Run(1f);
        // A second after release the speed is easing down, between 7 and 9, and 2.5 s later it has
        // settled at 1.
        Assert.InRange(spin.GetFloat("Speed"), 7f, 9f);
        World.Run(2.5f);
        Assert.Equal(1f, spin.GetFloat("Speed"));
    }
}
