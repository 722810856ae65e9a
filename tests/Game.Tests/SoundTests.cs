/*
 * Tests sound playback through the shared AudioSource on App._Instance.m_Sounds and through the
 * sources on single objects. Each test first enters a floor with World, then drives the game only
 * with simulated touch, release, click and time steps. It checks isPlaying or volume after each
 * step. Find builds paths under floor 3's hierarchy, so it only works once the playroom is loaded.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>J27: the sound manager plays the pick, drop and custom sounds from its lists; the
/// playroom's objects (floor 3) play their own on click, press and drag.</summary>
public class SoundTests
{
    static GameObject Find(string name) { return Make.Find("BG/Game/Floors/Floor3/" + name); }

    /// <summary>
    /// Read again on each use, so it always refers to the App instance of the floor just entered.
    /// </summary>
    static AudioSource Manager { get { return App._Instance.m_Sounds.GetComponent<AudioSource>(); } }

    static void Playroom() { World.EnterFloor(3, "Right"); }

    [Fact]
    public void TheBellRingsWhenClickedTheDuckSqueaksAndTheChimeSoundsWhenPressed()
    {
        Playroom();
        AudioSource bell = Find("Bell").GetComponent<AudioSource>();
        // The bell sounds on release, not on touch, so silence is expected while it is held.
        World.Touch(bell.transform.position);
        Assert.False(bell.isPlaying);
        World.Release();
        Assert.True(bell.isPlaying);

        SoundOnClick duck = Find("Duck").GetComponent<SoundOnClick>();
        World.Touch(duck.transform.position);
        // The duck's source takes one of its m_Sounds clips as soon as it is touched, before any
        // release.
        Assert.Contains(duck.GetComponent<AudioSource>().clip, duck.m_Sounds);
        Assert.True(duck.GetComponent<AudioSource>().isPlaying);
        World.Release();

        // Checked before the chime is pressed, so the later true result can only come from the
        // chime.
        Assert.False(Manager.isPlaying);
        World.Touch(Find("Chime").transform.position);
        Assert.True(Manager.isPlaying);
        World.Release();
    }

    [Fact]
    public void TheVacuumSoundsWhenPickedHumsWithItsSpeedAndSoundsWhenDropped()
    {
        Playroom();
        GameObject vacuum = Find("Vacuum");
        AudioSource hum = vacuum.GetComponent<AudioSource>();
        Vector3 at = vacuum.transform.position;
        Assert.False(hum.isPlaying);
        World.Touch(at);
        Assert.True(Manager.isPlaying);
        Assert.True(hum.isPlaying);
        // Twenty touches move the vacuum left in steps of 0.1 units. The moving vacuum's hum
        // volume follows its speed and must land between 0.4 and 1.
        for (int i = 1; i <= 20; i++) World.Touch(at + Vector3.left * 0.1f * i);
        Assert.InRange(hum.volume, 0.4f, 1f);
        // Held still for half a second, the volume falls below 0.05 and the pick sound has ended.
        World.Run(0.5f);
        Assert.True(hum.volume < 0.05f);
        Assert.False(Manager.isPlaying);

        World.Release();
        // After release, the hum stops and the manager plays the drop sound.
        World.Run(0.2f);
        Assert.False(hum.isPlaying);
        Assert.True(Manager.isPlaying);
    }

    [Fact]
    public void TheFanHumFadesWithTheCamerasDistance()
    {
        Playroom();
        AudioSource hum = Find("Fan").GetComponent<AudioSource>();
        // The distance is measured in 2D, so the camera's z offset does not count.
        float near = Vector2.Distance(Camera.main.transform.position, hum.transform.position);
        Assert.InRange(near, 5f, 15f);
        // The expected volume falls in a straight line from 0.5 at 5 units to 0 at 15. For
        // example, near = 10 gives (1 - 0.5) * 0.5 = 0.25.
        Assert.Equal((1f - (near - 5f) / 10f) * 0.5f, hum.volume, 3);

        // Back to the title and in again on the floor's left side.
        World.Click("BG/Game/App/GUI/Home");
        World.Run(1.5f);
        World.Click("BG/Intro/GUI/PlayScale/Play");
        World.Run(1f);
        World.Click("BG/Intro/GUI/Levels/Floor4_Left");
        World.Run(1.5f);
        // Beyond 15 units the formula gives zero, so the source keeps playing at volume 0.
        Assert.True(Vector2.Distance(Camera.main.transform.position, hum.transform.position) > 15f);
        Assert.True(hum.isPlaying);
        Assert.Equal(0f, hum.volume, 3);
    }

    [Fact]
    public void TheManagerSkipsNullAndUnknownTypesWaitsForADelayAndItsShotsGoWhenDone()
    {
        World.EnterFloor(1);
        SoundManager sounds = App._Instance.m_Sounds;
        // Each Null type and the out-of-range value 999 must be skipped, so nothing is playing
        // after 0.1 s.
        sounds.PlayOneShot(CustomSoundType.Null);
        sounds.PlayOneShot(PickSoundType.Null);
        sounds.PlayOneShot(DropSoundType.Null, 0f);
        sounds.PlayOneShot((CustomSoundType)999);
        World.Run(0.1f);
        Assert.False(Manager.isPlaying);

        // The drop sound is delayed by 0.3 s: still silent at 0.25 s, playing by 0.35 s.
        sounds.PlayOneShot(DropSoundType.Drop, 0.3f);
        World.Run(0.25f);
        Assert.False(Manager.isPlaying);
        World.Run(0.1f);
        Assert.True(Manager.isPlaying);

        GameObject shot = sounds.CreateAudioShot(CustomSoundType.Water);
        GameObject looping = sounds.CreateAudioShot(Make.Clip("Loop"), true);
        Assert.Same(sounds.transform, shot.transform.parent);
        Assert.True(shot.GetComponent<AudioSource>().isPlaying);
        // By 0.6 s the one-shot object has destroyed itself, which Unity's == null reports. The
        // looping one is still there.
        World.Run(0.6f);
        Assert.True(shot == null);
        Assert.True(looping != null);
        // A null clip makes no shot object.
        Assert.Null(sounds.CreateAudioShot((AudioClip)null));
    }
}
