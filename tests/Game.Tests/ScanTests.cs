/*
 * Drives floor 3's scanning props through the shared World and Make helpers and checks what they
 * show after each step. Each test enters floor 3 from the right and finds props under the floor 3
 * node. It moves things with Carry, Tap, Touch, Drag and Release, then lets time pass with Run
 * before asserting, because snapping, tweens and sounds only settle over frames. The x-ray tests
 * make their own patient with a chosen condition, so the bone sprites can be checked limb by limb.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>J19: scans and x-rays on floor 3: a character on the x-ray shows its bones, the printer
/// prints the picture and the board holds it; the baby scanner, the echoscope, the dentist's x-ray;
/// the microscope shows the sample on the slide put under it.</summary>
public class ScanTests
{
    /// <summary>
    /// Every prop in these tests lives under the floor 3 node, so the paths given here are relative
    /// to it, e.g. "XRay" or "PlateBox/Plate".
    /// </summary>
    static GameObject Find(string path) { return Make.Find("BG/Game/Floors/Floor3/" + path); }

    /// <summary>A character standing on floor 3 at x.</summary>
    static Character Patient(Hospital h, float x, ConditionType sick)
    {
        // The feet go 3 units above the bottom of floor 3's rectangle, and the origin is lifted by
        // half the scaled character height so that the feet, not the centre, land there.
        float feet = Hospital.FloorRect(3).y + 3f;
        // The sick flag is set only when the condition is not None, so None makes a healthy
        // character.
        return Characters.Make(h, "Patient", h.Floor(3).transform, new Vector3(x, feet + Characters.Height / 2f * Characters.GameScale, 0f),
            sick: sick != ConditionType.None, condition: sick);
    }

    [Fact]
    public void ACharacterOnTheXRayShowsItsBonesAndThePrintedPictureGoesOnTheBoard()
    {
        Hospital h = World.EnterFloor(3, "Right");
        XRaySnapper xray = Find("XRay").GetComponent<XRaySnapper>();
        Character c = Patient(h, 33.5f, ConditionType.BrokenArm);
        // A short run lets the new patient settle before it is picked up.
        World.Run(0.2f);
        // The patient is carried to 1.6 above the x-ray's origin and given a second to snap in and
        // start the scan.
        World.Carry(c.gameObject, xray.transform.position + new Vector3(0f, 1.6f, 0f));
        World.Run(1f);
        // The character's snapper records the x-ray as the holder it snapped into.
        Assert.Equal(xray, c.GetComponent<Snapper>().m_Parent);
        Assert.True(c.GetComponent<Animator>().GetBool("XRay"));
        // While someone stands on it, the bones and ray camera are on and the monitor and printer
        // lights are off; the reverse is checked once the patient steps off.
        Assert.True(xray.m_Bones.activeSelf && xray.m_RayCamera.activeSelf);
        Assert.False(xray.m_Monitor.activeSelf || xray.m_PrinterLights.activeSelf);
        Assert.True(xray.GetComponent<AudioSource>().isPlaying);
        Transform arm = c.transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1");
        // The bone copy of the left forearm follows the character's own bone at the same x and y,
        // one unit lower on z.
        Assert.Equal(arm.position - new Vector3(0f, 0f, 1f), xray.m_LeftArm[1].position);
        // BrokenArm swaps only the left forearm sprite (child 1 of the second left-arm bone) for
        // the broken one; the right arm and the legs keep their healthy sprites.
        Assert.Equal(xray.m_BrokenArm, xray.m_LeftArm[1].GetChild(1).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(xray.m_HealthyArm, xray.m_RightArm[1].GetChild(1).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(xray.m_HealthyLeg, xray.m_LeftLeg[1].GetChild(0).GetComponent<SpriteRenderer>().sprite);

        GameObject printer = Find("XrayPrinter");
        // A tap on the printer while the scan runs prints a photo, which tweens to the printer's
        // TweenTarget within the following second.
        World.Tap(printer);
        World.Run(1f);
        GameObject photo = Make.Find("XRay_Photo");
        Assert.True(photo.activeSelf);
        Assert.Equal(printer.transform.Find("TweenTarget").position, photo.transform.position);
        // The printed image is checked only by type: a Texture2D on the material of the Texture
        // child, not its pixels.
        Assert.IsType<Texture2D>(photo.transform.Find("XRay_Photo/Texture").GetComponent<Renderer>().material.mainTexture);

        XrayBoard board = Find("XrayBoard").GetComponent<XrayBoard>();
        // Dropped on the board, the photo becomes the board's child, its sheet is drawn at 0.75
        // alpha and gravity stops pulling it.
        World.Carry(photo, board.transform.position);
        World.Run(1f);
        Assert.Equal(board.transform, photo.transform.parent);
        Assert.Equal(0.75f, photo.transform.Find("XRay_Photo").GetComponent<SpriteRenderer>().color.a);
        Assert.False(photo.GetComponent<XRayPhoto>().m_UseGravity);
        // A touch 0.7 right of and 0.5 above the board's origin reaches the board's own screen,
        // which is expected to be white after release.
        World.Touch(board.transform.position + new Vector3(0.7f, 0.5f, 0f));
        World.Release();
        Assert.Equal(Color.white, board.m_XScreen.GetComponent<SpriteRenderer>().color);

        // The patient steps off: the bones go and the printer stops printing.
        World.Carry(c.gameObject, xray.transform.position + new Vector3(3f, 1.6f, 0f));
        World.Run(1f);
        Assert.False(xray.m_Bones.activeSelf || xray.m_RayCamera.activeSelf);
        Assert.True(xray.m_PrinterLights.activeSelf && xray.m_Monitor.activeSelf);
        World.Tap(printer);
        World.Run(1f);
        // With nobody scanned, the printer tap prints nothing, so only the first photo is still
        // active; the Where filter leaves out inactive XRayPhoto objects.
        Assert.Single(Object.FindObjectsOfType<XRayPhoto>().Where(p => p.gameObject.activeInHierarchy));
    }

    [Fact]
    public void OnlyTheBrokenLimbShowsBrokenAndAPictureDroppedOnTheFloorLiesTiltedUntilPickedUp()
    {
        Hospital h = World.EnterFloor(3, "Right");
        XRaySnapper xray = Find("XRay").GetComponent<XRaySnapper>();
        // Only the right leg is broken here, so its sprite (child 0 of the second right-leg bone)
        // changes while the left leg and left arm stay healthy.
        Character c = Patient(h, 33.5f, ConditionType.BrokenLegRight);
        World.Run(0.2f);
        World.Carry(c.gameObject, xray.transform.position + new Vector3(0f, 1.6f, 0f));
        World.Run(1f);
        Assert.Equal(xray.m_BrokenLeg, xray.m_RightLeg[1].GetChild(0).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(xray.m_HealthyLeg, xray.m_LeftLeg[1].GetChild(0).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(xray.m_HealthyArm, xray.m_LeftArm[1].GetChild(1).GetComponent<SpriteRenderer>().sprite);

        World.Tap(Find("XrayPrinter"));
        World.Run(1f);
        GameObject photo = Make.Find("XRay_Photo");
        Transform sheet = photo.transform.Find("XRay_Photo");
        // Moved 1.5 to the right, off the board, the photo falls to the floor under a child of the
        // floor 3 node, and its sheet lies tilted 71 degrees on x and 15 on y.
        World.Carry(photo, photo.transform.position + new Vector3(1.5f, 0f, 0f));
        World.Run(1f);
        Assert.Equal(h.Floor(3).transform, photo.transform.parent.parent);
        Assert.Equal(new Vector3(71f, 15f, 0f), sheet.eulerAngles);
        // Touching the photo again stands the sheet upright before the release, so the tilt is
        // reset when it is grabbed, not when it is dropped.
        World.Touch(World.On(photo));
        Assert.Equal(Vector3.zero, sheet.eulerAngles);
        World.Release();
    }

    [Fact]
    public void TheXRayHandleCarriesItsBaseAndStretchesItsArm()
    {
        World.EnterFloor(3, "Right");
        XRayHandle handle = Find("XRayHandle").GetComponent<XRayHandle>();
        Vector3 start = handle.transform.position;
        // The handle is dragged 0.5 right and 1 down; its sound plays while it moves and has
        // stopped after 0.1 s with the finger held still.
        World.Drag(start, start + new Vector3(0.5f, -1f, 0f));
        Assert.True(handle.GetComponent<AudioSource>().isPlaying);
        World.Run(0.1f);
        Assert.False(handle.GetComponent<AudioSource>().isPlaying);
        World.Release();
        float dx = handle.transform.position.x - start.x, dy = handle.transform.position.y - start.y;
        // The handle must have followed the finger down by more than half a unit.
        Assert.True(dy < -0.5f);
        // The base is kept 0.4 above the handle, to three decimals.
        Assert.Equal(0.4f, handle.m_Base.transform.position.y - handle.transform.position.y, 3);
        // The arm's x scale grows from 1 by the handle's horizontal move: a dx of 0.5 gives a
        // scale of 1.5.
        Assert.Equal(1f + dx, handle.m_Arm.transform.localScale.x, 3);
    }

    [Fact]
    public void TheBabyScannerRunsItsMonitorLinesWhilePressedAndTheEchoscopeLightsUp()
    {
        World.EnterFloor(3, "Right");
        BabyScanner scanner = Find("BabyScanner").GetComponent<BabyScanner>();
        // The beeps come from the app-wide sound object, not from the scanner.
        AudioSource beeps = App._Instance.m_Sounds.GetComponent<AudioSource>();
        // After 0.2 s of holding, the monitor lines, animator and scanner sound run and the plain
        // monitor is hidden.
        World.Touch(World.On(scanner.gameObject));
        World.Run(0.2f);
        Assert.True(scanner.m_MonitorLines.activeSelf && scanner.m_Animator.enabled && scanner.GetComponent<AudioSource>().isPlaying);
        Assert.False(scanner.m_Monitor.activeSelf);
        Assert.True(beeps.isPlaying);
        // After 1.4 s of holding, the beeps still play and the first tween has reached its full
        // scale of one.
        World.Run(1.2f);
        Assert.True(beeps.isPlaying);
        Assert.Equal(Vector3.one, scanner.m_Tween1.transform.localScale);
        World.Release();
        // Within 1.5 s of release, everything the press started has stopped and the plain monitor
        // is back.
        World.Run(1.5f);
        Assert.False(scanner.m_MonitorLines.activeSelf || scanner.m_Animator.enabled || scanner.GetComponent<AudioSource>().isPlaying || beeps.isPlaying);
        Assert.True(scanner.m_Monitor.activeSelf);

        // The scan line sits at its value (wrapped into 0..1) along the monitor.
        ScanMonitorLines line = scanner.m_MonitorLines.GetComponentInChildren<ScanMonitorLines>(true);
        // The lines object is switched back on by hand, so the line's update runs even though the
        // scanner turned it off.
        scanner.m_MonitorLines.SetActive(true);
        line.m_Value = 1.5f;
        World.Run(1f / 60f);
        // With a value of 1.5, the line is expected three quarters of the way from m_MinPos to
        // m_MaxPos after one sixtieth of a second.
        Assert.Equal(Vector3.Lerp(line.m_MinPos, line.m_MaxPos, 0.75f), line.transform.localPosition);

        EchoscopeClicks echo = scanner.m_Echoscope;
        World.Tap(echo.gameObject);
        // A tap lights one of the echoscope's lights, at an index from 0 to 3, and the clip in the
        // matching m_Sounds slot plays.
        int lit = System.Array.FindIndex(echo.m_Lights, t => t.enabled);
        Assert.InRange(lit, 0, 3);
        Assert.Equal(echo.m_Sounds[lit], echo.GetComponent<AudioSource>().clip);
        Assert.True(echo.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TheMicroscopeShowsTheSampleOfTheSlideUnderIt()
    {
        World.EnterFloor(3, "Right");
        MicroScope scope = Find("Microscope").GetComponent<MicroScope>();
        GameObject slide = Find("PlateBox/Plate"), blood = Find("BloodSample"), wool = Find("Wool");
        Vector3 under = scope.transform.position;
        // Under the scope the slide snaps to it, but the monitor stays off while the slide has no
        // sample.
        World.Carry(slide, under);
        World.Run(1f);
        Assert.Equal(scope, slide.GetComponent<Snapper>().m_Parent);
        Assert.False(scope.m_Monitor.activeSelf);

        // Dragging the blood onto the slide and holding for 0.5 s before release shows the slide's
        // drop and turns the monitor on.
        World.Drag(World.On(blood), World.On(slide));
        World.Run(0.5f);
        World.Release();
        GameObject drop = slide.GetComponent<MicroPlate>().m_Drop;
        Assert.True(drop.activeSelf && scope.m_Monitor.activeSelf);

        // Taken out, the monitor goes dark; back under, it shows the sample again.
        World.Carry(slide, under + new Vector3(-1f, 0f, 0f));
        World.Run(1f);
        Assert.False(scope.m_Monitor.activeSelf);
        World.Carry(slide, under);
        World.Run(1f);
        Assert.True(scope.m_Monitor.activeSelf);

        // The wool wipes the sample off.
        World.Drag(World.On(wool), World.On(slide));
        World.Run(0.2f);
        World.Release();
        // The wipe turns off both the drop and the monitor.
        Assert.False(drop.activeSelf || scope.m_Monitor.activeSelf);
    }

    [Fact]
    public void TheDentistsXRayIsOnOnlyWhilePressed()
    {
        World.EnterFloor(3, "Right");
        Dentist_Xray x = Find("Dentist_Xray").GetComponent<Dentist_Xray>();
        // The dentist's x-ray has its own Camera child, which should be enabled only while the
        // touch lasts.
        Camera cam = x.transform.Find("Camera").GetComponent<Camera>();
        World.Touch(World.On(x.gameObject));
        World.Run(0.5f);
        Assert.True(cam.enabled && x.m_OnObjects.activeSelf && x.GetComponent<AudioSource>().isPlaying);
        Assert.False(x.m_OffObjects.activeSelf);
        // While pressed, the lamp sprite turns yellow and the DantistXRay renderer's shared
        // material sits at zero alpha.
        Assert.True(Color.yellow == x.m_LampLight.GetComponent<SpriteRenderer>().color);
        Assert.Equal(0f, x.transform.Find("DantistXRay").GetComponent<Renderer>().sharedMaterial.color.a);
        World.Release();
        World.Run(0.5f);
        // Half a second after release, the camera, the on objects and the sound are off and the
        // off objects show again.
        Assert.False(cam.enabled || x.m_OnObjects.activeSelf || x.GetComponent<AudioSource>().isPlaying);
        Assert.True(x.m_OffObjects.activeSelf);
    }
}
