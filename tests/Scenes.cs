using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on an empty engine with no saved progress and a fixed seed.</summary>
static class Scenes
{
    /// <summary>Loads a scene made by the builder, as the engine host would, and returns the game time.</summary>
    public static void Load(Action build)
    {
        Console.SetError(TextWriter.Null);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Host.AddScene("Test", build);
        Host.Load("Test");
    }
}
