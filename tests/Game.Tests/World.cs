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
/// The tests' host: builds a test's objects as a scene (so their fields are set before Awake, as a
/// loaded scene's are) and runs frames.
/// </summary>
public static class World
{
    const int TestScene = 99;

    /// <summary>Unloads what is loaded and builds a new scene with the given code.</summary>
    public static void Load(Action build)
    {
        SceneManager.RegisterScene(TestScene, "Test", build);
        SceneManager.Load(TestScene);
    }

    /// <summary>A device that never ran the game: an empty data folder, nothing paid, 1920x1080.</summary>
    public static string FreshDevice()
    {
        // A new run of the app: nothing loaded, not even what the last run kept across scenes, and
        // the store connection it made gone.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>(true))
            if (t != null && t.parent == null) UnityEngine.Object.DestroyImmediate(t.gameObject);
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(IAP).GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        InitRemoteConfigBase.m_DataFetched = false;
        string dir = Path.Combine(Path.GetTempPath(), "hospital-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = dir;
        TestStore.ClearPaid();
        Screen.SetResolution(1920, 1080, true);
        return dir;
    }

    /// <summary>Starts the game as the player does (scene 0, which loads "BG") on a fresh device and
    /// runs until the title shows; paid: the test has bought all floors first.</summary>
    public static Hospital StartGame(bool paid = false)
    {
        FreshDevice();
        if (paid) TestStore.MarkPaid("unlock_all_floors");
        Scenes.Register();
        SceneManager.Load(0);
        Run(1.5f);
        return Scenes.Hospital;
    }

    /// <summary>Starts the game and opens the hospital on a floor (0 to 3) from the title.</summary>
    public static Hospital EnterFloor(int floor, string side = "Left", bool paid = false)
    {
        Hospital h = StartGame(paid);
        Click("BG/Intro/GUI/PlayScale/Play");
        Run(1f);
        Click("BG/Intro/GUI/Levels/Floor" + (floor + 1) + "_" + side);
        Run(1.5f);
        return h;
    }

    /// <summary>The event system's click on a UI object, by path from its root.</summary>
    public static void Click(string path)
    {
        EventSystem.Click(Make.Find(path));
        Run(1f / 60f);
    }

    /// <summary>A finger goes down on an object (its collider's centre), as InputProcess receives it.</summary>
    public static void Down(GameObject go)
    {
        Collider2D c = go.GetComponent<Collider2D>();
        Input.SetTouch(0, Camera.main.WorldToScreenPoint(c != null ? c.bounds.center : go.transform.position));
        Run(1f / 60f);
    }

    /// <summary>The finger moves to a world point (in steps, a frame each).</summary>
    public static void Move(Vector3 world, int steps = 10)
    {
        Vector2 from = Input.GetTouch(0).position, to = Camera.main.WorldToScreenPoint(world);
        for (int i = 1; i <= steps; i++)
        {
            Input.SetTouch(0, Vector2.Lerp(from, to, (float)i / steps));
            Run(1f / 60f);
        }
    }

    public static void Up()
    {
        Input.ReleaseTouch(0);
        Run(2f / 60f);
    }

    public static void Tap(GameObject go)
    {
        Down(go);
        Up();
    }

    /// <summary>Drags an object by its centre so that its centre ends over a world point, and lets go.</summary>
    public static void Drag(GameObject go, Vector3 to)
    {
        Down(go);
        Move(to);
        Run(0.3f);
        Up();
    }

    /// <summary>Runs frames of 1/60 s until the given game time has passed.</summary>
    public static void Run(float seconds, float frame = 1f / 60f)
    {
        int frames = Mathf.Max(1, Mathf.CeilToInt(seconds / frame));
        for (int i = 0; i < frames; i++) Engine.RunFrame(frame);
    }
}
