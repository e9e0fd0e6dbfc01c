/*
 * Drives the race scene at chosen levels and checks the numbers behind the race: road points, wall
 * spacing, rival doors, kart top speed, level and ad counters, saved id and analytics, finish
 * rebuild, spawned props and the tap prompt. Each test begins with Race.Start, which resets the
 * engine, wipes PlayerPrefs, clears the ad and analytics logs and seeds the random generator with
 * 4, so exact counts such as 5 + 51 points repeat. The tests then advance time with Host.Step or
 * Host.Run, at 60 steps a second, and read back scene objects through RaceScene and Race.
 */
using System.Linq;
using Dreamteck.Splines;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the race rests on.</summary>
public class RaceRuleTests
{
    [Fact]
    public void TheRoadHasMorePointsByLevelUpToItsCapAndMarksEachFall()
    {
        // Level 30 and level 10 (in RaceTests) both give 69 points after the five straight ones,
        // so the count has stopped growing by level 10.
        Race.Start(level: 30);
        Assert.Equal(5 + 69, RaceScene.Road.pointCount);
        Race.Start(level: 5);
        SplinePoint[] points = RaceScene.Road.GetPoints();
        Assert.Equal(5 + 51, points.Length);
        // Point 5 is the first point after the straight start, whose points run 15 apart up to z
        // 60; it follows at z 75, raised to y 4.
        Assert.Equal(new Vector3(0f, 4f, 75f), points[5].position);
        Assert.Equal(Color.white.ToString(), points[5].color.ToString());
        // A fall is a point coloured red 0.5 with no green; the first and last points are skipped
        // so every fall has a neighbour on both sides.
        int[] falls = Enumerable.Range(1, points.Length - 2).Where(i => points[i].color.r == 0.5f && points[i].color.g == 0f).ToArray();
        Assert.NotEmpty(falls);
        Assert.All(falls, i =>
        {
            Assert.Equal(-4f, points[i].position.y);
            // Colours are compared as formatted strings, so they match at the precision
            // Color.ToString prints rather than as exact floats.
            Assert.Equal(new Color(0f, 0f, 0f, 1f).ToString(), points[i - 1].color.ToString());
            Assert.Equal(new Color(1f, 0f, 0f, 1f).ToString(), points[i + 1].color.ToString());
        });
    }

    [Theory]
    [InlineData(5, 48f)]
    [InlineData(20, 46f)]
    public void WallsAreSpacedByTheLevelGapUpToItsCap(int level, float gap)
    {
        Race.Start(level);
        // Walls are placed only after the scene has run a moment, so 0.2 s passes before they are
        // read.
        Host.Run(0.2f);
        float[] at = Race.Walls().Select(w => RaceScene.At(w.GetComponent<SplinePositioner>())).ToArray();
        // At least one neighbouring pair sits exactly one gap apart (48 at level 5, 46 at level
        // 20).
        Assert.Contains(at.Zip(at.Skip(1), (a, b) => b - a), d => Mathf.Abs(d - gap) < 0.1f);
        // Every spacing is the gap plus a whole multiple of 10; with gap 48, a spacing of 58 gives
        // (58 - 48 + 0.1) % 10 = 0.1, which passes.
        Assert.All(at.Zip(at.Skip(1), (a, b) => b - a), d => Assert.True(d > gap - 0.1f && (d - gap + 0.1f) % 10f < 0.2f, "gap " + d));
        // The last wall stays more than 30 plus one gap before the road's end.
        Assert.True(at.Last() < Race.Length - 30f - gap);
    }

    [Fact]
    public void AtTheLevelCapEachRivalAimsAtTheGapOfTheWallItCrosses()
    {
        Race.Start(level: 10);
        // Driving with the obstacle flag off lets the kart go through walls, so the 15 s loop
        // keeps running while the rivals are watched.
        Race.Drive(walls: false);
        var was = new System.Collections.Generic.Dictionary<CompetitorController, (float at, float door)>();
        int crossings = 0;
        // 900 steps at 60 a second is 15 s of racing.
        for (int i = 0; i < 60 * 15; i++)
        {
            Host.Step();
            foreach (CompetitorController rival in Race.Rivals())
            {
                float at = RaceScene.At(rival.GetComponent<SplineFollower>());
                if (was.TryGetValue(rival, out var before))
                    foreach (ObstacleDoor wall in Race.Walls().Where(w => RaceScene.At(w.GetComponent<SplinePositioner>()) is float x && before.at < x && x <= at))
                    {
                        crossings++;
                        // The door the rival held before the crossing must be one of that wall's
                        // doors.
                        Assert.Contains(before.door, wall.door);
                    }
                // The door is recorded after the check, so the next step compares the wall against
                // the door held before it was reached.
                was[rival] = (at, rival.currentDoor);
            }
        }
        // Requiring more than five crossings keeps the test from passing with no crossing at all.
        Assert.True(crossings > 5, crossings + " crossings");
    }

    [Fact]
    public void TheKartsTopSpeedFollowsTheLevelWithinItsRange()
    {
        Race.Start();
        foreach ((int level, float speed) in new[] { (5, 55f), (30, 70f), (-4, 40f) })
        {
            // SetMaxSpeed reads the level from CL; the values fit 40 plus 3 per level clamped to
            // 40..70: level 5 gives 55, level 30 would give 130 and stops at 70, level -4 would
            // give 28 and is raised to 40.
            PlayerPrefs.SetInt("CL", level);
            RaceScene.Controls.SetMaxSpeed();
            Assert.Equal(speed, RaceScene.Controls.GetMaxSpeed());
        }
    }

    [Fact]
    public void TheGameManagerKeepsTheLevelShowsEverySecondInterstitialAndOffersEverySecondVideo()
    {
        Race.Start(level: 4);
        // One step lets the manager start before it is asked for the level.
        Host.Step();
        GameManager manager = RaceScene.Manager;
        Assert.Equal(4, manager.CurrentLevel());
        manager.LevelIncrement();
        Assert.Equal(5, PlayerPrefs.GetInt("CL"));
        manager.LevelIncrement();
        Assert.Equal(6, PlayerPrefs.GetInt("CL"));
        Assert.Equal(6, manager.CurrentLevel());
        // The log is cleared so the banner requested at start-up is not counted.
        AdLog.Shown.Clear();
        int[] shown = Enumerable.Range(0, 4).Select(_ =>
        {
            manager.ShowInterstitial();
            return AdLog.Shown.Count;
        }).ToArray();
        // Only the second and fourth calls show an interstitial.
        Assert.Equal(new[] { 0, 1, 1, 2 }, shown);
        // Video availability alternates from one call to the next, starting with true.
        Assert.Equal(new[] { true, false, true, false }, Enumerable.Range(0, 4).Select(_ => manager.IsVideoAvailable()));
    }

    [Fact]
    public void ALaterLaunchKeepsTheIdAndReportsTheSavedLevel()
    {
        Race.Start();
        Host.Step();
        string id = PlayerPrefs.GetString("UID");
        PlayerPrefs.SetInt("CL", 2);
        GameAnalytics.Events.Clear();
        // Unlike Scenes.Load, this reload keeps PlayerPrefs, so the saved id and level survive;
        // the reset engine needs the scene registered again.
        Host.Reset();
        RaceScene.Register();
        Host.Load(RaceScene.Name);
        Host.Step();
        Assert.Equal(id, PlayerPrefs.GetString("UID"));
        // A saved CL of 2 is reported as the third level.
        Assert.Equal(new[] { "Start Level3" }, GameAnalytics.Events);
    }

    [Fact]
    public void AfterTheFinishTheKartStandsOnTheRebuiltRoadWhereItStopped()
    {
        Race.Start();
        Race.Drive(walls: false);
        // The kart is placed 50 units before the end so it reaches the finish within 2 s.
        RaceScene.Follower.SetPercent(RaceScene.Road.Travel(0.0, Race.Length - 50f));
        Assert.True(Race.RunUntil(() => PlayerPrefs.GetInt("CL") == 1, 2f));
        Vector3 stood = RaceScene.Follower.result.position;
        float length = Race.Length;
        // The road is rebuilt a short time after the level passes; the wait ends once its length
        // changes.
        Assert.True(Race.RunUntil(() => Race.Length != length, 1f));
        Host.Step();
        Assert.True(Vector3.Distance(stood, RaceScene.Follower.result.position) < 1.5f);
        Assert.Equal(RaceScene.Follower.result.percent, RaceScene.Controls.startPercent, 6);
        // The stopping point maps to less than a fifth of the new road, and the kart restarts from
        // that percent.
        Assert.True(RaceScene.Follower.result.percent < 0.2);
    }

    [Fact]
    public void AnObjectGroupSpawnsEachOfItsPrefabsAlongTheRoad()
    {
        Race.Start();
        SpawnObjects spawner = Object.FindObjectOfType<SpawnObjects>();
        // One group now holds the first prefab of each former group, so both pad and ramp prefabs
        // are spawned from it.
        spawner.objects = new[] { new ObjectsArray { objects = spawner.objects.Select(group => group.objects[0]).ToArray() } };
        Host.Run(1.1f);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("AddToSpeed"));
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Upward"));
    }

    [Fact]
    public void TapToPlayFlashesBlueBetweenHalfAndMostlyOpaque()
    {
        Race.Start();
        Text text = RaceScene.TapToPlay.GetComponent<Text>();
        float low = 1f, high = 0f;
        for (int i = 0; i < 150; i++)
        {
            Host.Step();
            // Only alpha may change; the RGB stays the fixed blue.
            Assert.Equal(new Color(38f / 255f, 117f / 255f, 159f / 255f, text.color.a).ToString(), text.color.ToString());
            low = Mathf.Min(low, text.color.a);
            high = Mathf.Max(high, text.color.a);
        }
        // Over 150 steps (2.5 s) the alpha swings from about 0.5 up to about 0.85.
        Assert.InRange(low, 0.4999f, 0.51f);
        Assert.InRange(high, 0.84f, 0.8501f);
    }
}
