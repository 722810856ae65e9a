using System;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' host: starts the game as the player does, or builds a test's own objects as a scene
/// (so their fields are set before Awake, as a loaded scene's are), and runs frames and input.
/// </summary>
public static class World
{
    const int TestScene = 99;
    const float Frame = 1f / 60f;

    /// <summary>Unloads what is loaded and builds a new scene with the given code.</summary>
    public static void Load(Action build)
    {
        SceneManager.RegisterScene(TestScene, "Test", build);
        SceneManager.Load(TestScene);
    }

    /// <summary>A new run of the app on the same device: nothing loaded, not even what the last run
    /// kept across scenes, the store connection it made gone, no finger down.</summary>
    public static void NewRun()
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>(true))
            if (t != null && t.parent == null) UnityEngine.Object.DestroyImmediate(t.gameObject);
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(IAP).GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        InitRemoteConfigBase.m_DataFetched = false;
        typeof(Application).GetProperty("quitRequested").GetSetMethod(true).Invoke(null, new object[] { false });
        Screen.SetResolution(1920, 1080, true);
        Time.timeScale = 1f;
        Time.captureFramerate = 0;
        // No finger left on the screen by the last test.
        for (int finger = 0; finger < 5; finger++) Input.ReleaseTouch(finger);
    }

    /// <summary>A device that never ran the game: an empty data folder, nothing paid.</summary>
    public static string FreshDevice()
    {
        string dir = Path.Combine(Path.GetTempPath(), "hospital-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = dir;
        Application.systemLanguage = SystemLanguage.English;
        TestStore.ClearPaid();
        NewRun();
        return dir;
    }

    /// <summary>Starts the game as the player does (scene 0, which loads "BG") and runs until the
    /// title shows; on a fresh device unless fresh is false (a restart).</summary>
    public static Hospital StartGame(bool fresh = true)
    {
        if (fresh) FreshDevice();
        else NewRun();
        Scenes.Register();
        SceneManager.Load(0);
        Run(1.5f);
        return Scenes.Hospital;
    }

    /// <summary>Starts the game and opens the hospital on a floor (0 to 3) from the title. Floor 1 is
    /// free; for the others the test buys all floors first (its own call marks the purchase paid).</summary>
    public static Hospital EnterFloor(int floor, string side = "Left")
    {
        FreshDevice();
        if (floor != 1) TestStore.MarkPaid("unlock_all_floors");
        Hospital h = StartGame(false);
        Click("BG/Intro/GUI/PlayScale/Play");
        Run(1f);
        Click("BG/Intro/GUI/Levels/Floor" + (floor + 1) + "_" + side);
        Run(1.5f);
        return h;
    }

    /// <summary>A character made standing on a floor at x (its feet 0.3 in front of the back of the
    /// floor strip), sick with the condition if one is given, started.</summary>
    public static Character Character(Hospital h, int floor, float x, ConditionType condition = ConditionType.None)
    {
        float feet = Hospital.FloorRect(floor).y + 2.7f;
        Character c = Characters.Make(h, "Patient", h.Floor(floor).transform, new Vector3(x, feet + Characters.Height / 2f * Characters.GameScale, 0f),
            idleIndex: -1, sick: condition != ConditionType.None, condition: condition);
        Run(Frame);
        return c;
    }

    /// <summary>The event system's click on a UI object, by path from its root.</summary>
    public static void Click(string path)
    {
        EventSystem.Click(Make.Find(path));
        Run(Frame);
    }

    /// <summary>Finger 0 goes down on (or moves to) a world point, for one frame.</summary>
    public static void Touch(Vector3 world)
    {
        Input.SetTouch(0, Camera.main.WorldToScreenPoint(world));
        Run(Frame);
    }

    /// <summary>Finger 0 goes down over a world position and moves in steps (a frame each) to another.</summary>
    public static void Drag(Vector3 from, Vector3 to, int steps = 10)
    {
        Touch(from);
        for (int i = 1; i <= steps; i++) Touch(Vector3.Lerp(from, to, (float)i / steps));
    }

    /// <summary>Carries an object by its collider's centre to a world point, holds it there a moment
    /// and lets go.</summary>
    public static void Carry(GameObject target, Vector3 to)
    {
        Drag(On(target), to);
        Run(0.3f);
        Release();
    }

    /// <summary>Finger 0 lifts, for one frame.</summary>
    public static void Release()
    {
        Input.ReleaseTouch(0);
        Run(Frame);
    }

    /// <summary>Where a finger lands on an object: its collider's centre (a box can sit off the
    /// object's position), or its position.</summary>
    public static Vector3 On(GameObject target)
    {
        Collider2D c = target.GetComponent<Collider2D>();
        return c != null ? c.bounds.center : target.transform.position;
    }

    /// <summary>A finger goes down on the object as the main camera shows it, and lifts.</summary>
    public static void Tap(GameObject target)
    {
        Touch(On(target));
        Release();
        Run(Frame);
    }

    /// <summary>Runs frames (of 1/60 s unless given) until the given game time has passed.</summary>
    public static void Run(float seconds, float frame = Frame)
    {
        int frames = Mathf.Max(1, Mathf.CeilToInt(seconds / frame - 0.001f));
        for (int i = 0; i < frames; i++) Engine.RunFrame(frame);
    }
}
