using System;
using System.IO;
using System.Linq;
using Dreamteck.Splines;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on an empty engine with no saved progress and a fixed seed.</summary>
static class Scenes
{
    public static void Load(Action build, int level = 0)
    {
        Console.SetError(TextWriter.Null);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        if (level != 0) PlayerPrefs.SetInt("CL", level);
        GameAnalytics.Events.Clear();
        AdLog.Shown.Clear();
        UnityEngine.Random.InitState(4);
        Host.AddScene("Test", build);
        Host.Load("Test");
    }

    public static GameObject Prefab(string name, params Type[] components) => Host.Prefab(new GameObject(name, components));

    /// <summary>A private serialized field, set as the editor would.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
}

/// <summary>The race scene of play/, and the player's touches.</summary>
static class Race
{
    public static void Start(int level = 0) => Scenes.Load(RaceScene.Build, level);

    public static void Tap()
    {
        Host.Mouse(true, 540f, 960f);
        Host.Step();
        Host.Mouse(false, 540f, 960f);
        Host.Step();
    }

    /// <summary>Taps to play and lets the countdown pass: the kart is moving.</summary>
    public static void Drive(bool walls = true)
    {
        RaceScene.Kart.obstacle = walls;
        Tap();
        Host.Run(3.1f);
    }

    public static void Press(float x)
    {
        Host.Mouse(true, x, 960f);
        Host.Step();
    }

    /// <summary>Holds the finger so that the kart stands at sideways x (72 pixels a unit from the centre).</summary>
    public static void SteerTo(float x)
    {
        if (!Input.GetMouseButton(0))
        {
            Press(540f);
            Press(540f);
        }
        Press(540f + 72f * x);
    }

    public static float X => RaceScene.Kart.transform.localPosition.x;
    public static float Length => RaceScene.Road.CalculateLength();
    public static float Distance => RaceScene.At(RaceScene.Follower);

    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60f && !condition(); i++) Host.Step();
        return condition();
    }

    public static CompetitorController[] Rivals() => RaceScene.Generator.transform.Cast<Transform>()
        .Select(t => t.GetComponent<CompetitorController>()).Where(c => c != null).OrderBy(c => RaceScene.At(c.GetComponent<SplineFollower>())).ToArray();

    /// <summary>The walls placed on the road, nearest first.</summary>
    public static ObstacleDoor[] Walls() => RaceScene.Generator.transform.Cast<Transform>()
        .Select(t => t.GetComponent<ObstacleDoor>()).Where(d => d != null)
        .OrderBy(d => RaceScene.At(d.GetComponent<SplinePositioner>())).ToArray();
}
