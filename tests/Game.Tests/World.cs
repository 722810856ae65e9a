using System;
using UnityEngine;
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

    /// <summary>Runs frames of 1/60 s until the given game time has passed.</summary>
    public static void Run(float seconds, float frame = 1f / 60f)
    {
        int frames = Mathf.Max(1, Mathf.CeilToInt(seconds / frame));
        for (int i = 0; i < frames; i++) Engine.RunFrame(frame);
    }
}
