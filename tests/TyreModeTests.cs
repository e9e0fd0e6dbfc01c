/*
 * Builds the race scene with a tyre generator added to its Generator object, with three spawn
 * points along z, a tyre prefab and a rival kart prefab, and day, sunset and night sets of
 * objects, skyboxes and fog colours. Load builds this scene with the follower and generator
 * disabled, then each test either enables the generator or spawns prefabs directly in front of the
 * kart. The tests cover waves that leave one lane free, rivals and tyres hitting the kart, a kart
 * that moves to the free lane, the ambience cycle and stage speeds.
 */
using System.Linq;
using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The three-lane tyre mode of an earlier version: its generator on the "Generator" object of the
/// race scene, whose kart, sphere, plus-one effect and game manager its tyres look up by name.
/// </summary>
public class TyreModeTests
{
    /// <summary>
    /// Set by Load's build callback and read by every test, so Load must run first.
    /// </summary>
    static C1P10_generatorScript generator;

    static void Load()
    {
        Scenes.Load(() =>
        {
            RaceScene.Build();
            RaceScene.Ui.inGame.SetActive(true);
            GameObject go = RaceScene.Generator.gameObject;
            SplineFollower follower = go.AddComponent<SplineFollower>();
            follower.computer = RaceScene.Road;
            // The follower and generator stay off until a test turns them on.
            follower.enabled = false;
            generator = go.AddComponent<C1P10_generatorScript>();
            generator.enabled = false;
            // Three spawn points at z 40, 60 and 80, 0.5 above the road.
            generator._transform = new[] { 40f, 60f, 80f }.Select(z => new GameObject("Spawn Point") { transform = { position = new Vector3(0f, 0.5f, z) } }.transform).ToArray();
            generator.colorBallPrefab = new[] { Ball("Pneu", false), Ball("Kart", true) };
            generator.tapDetectorScript = RaceScene.PreTap;
            generator.dayGameObjects = new[] { new GameObject("Sun") };
            generator.sunSetGameObjects = new[] { new GameObject("Sunset Sky") };
            generator.nightGameObjects = new[] { new GameObject("Moon") };
            generator.skyBoxMaterials = new[] { new Material { name = "Day" }, new Material { name = "Sunset" }, new Material { name = "Night" } };
            generator.fogColor = new[] { Color.white, Color.black, Color.black };
        });
        // startTap is cleared before the first step.
        RaceScene.PreTap.startTap = false;
        Host.Step();
    }

    /// <summary>
    /// Builds an Obstacle-tagged prefab with a particle system and a hit script pointing at its own
    /// transform; only the rival kart gets a spline follower.
    /// </summary>
    static GameObject Ball(string name, bool competitor)
    {
        GameObject ball = new GameObject(name, typeof(Obstacle), typeof(ParticleSystem));
        ball.tag = "Obstacle";
        if (competitor) ball.AddComponent<SplineFollower>();
        C1P10_ballHitScript hit = ball.AddComponent<C1P10_ballHitScript>();
        hit.isCompetitor = competitor;
        hit.obstacleTransform = ball.transform;
        hit.parSys = ball.GetComponent<ParticleSystem>();
        return Host.Prefab(ball);
    }

    /// <summary>
    /// Places a prefab straight ahead of the player's kart along world z, at the given distance.
    /// </summary>
    static C1P10_ballHitScript Spawn(int prefab, float ahead)
    {
        Vector3 at = RaceScene.Kart.transform.position + Vector3.forward * ahead;
        return Object.Instantiate(generator.colorBallPrefab[prefab], at, Quaternion.identity).GetComponent<C1P10_ballHitScript>();
    }

    [Fact]
    public void WavesOfTyresLeaveALaneFreeARivalComesEverySeventhAndTheAmbienceCycles()
    {
        Load();
        generator.enabled = true;
        Host.Run(2.1f);
        C1P10_ballHitScript[] tyres = GameObject.FindGameObjectsWithTag("Obstacle")
            .Where(g => g.name.StartsWith("Pneu")).Select(g => g.GetComponent<C1P10_ballHitScript>()).ToArray();
        Assert.NotEmpty(tyres);
        Assert.All(tyres, t =>
        {
            Assert.Equal(1, t.GetComponent<Obstacle>().spawningSequance);
            // A lane number is round(x / 3) + 1, so x -3, 0 and 3 are lanes 0, 1 and 2; no tyre
            // stands in its wave's free lane.
            Assert.NotEqual(t.GetFreeRoad(), (int)System.Math.Round(t.transform.position.x / 3f) + 1);
        });
        // No rival kart is present after 2.1 s, but one is after 14.1 s.
        Assert.Null(GameObject.Find("Kart 1"));
        Host.Run(12f);
        Assert.Same(RaceScene.Road, GameObject.Find("Kart 1").GetComponent<SplineFollower>().computer);
        string[] ambience = Enumerable.Range(0, 4).Select(_ =>
        {
            generator.UpdateGameAmbiance();
            // GameObject.Find returns only active objects and a null concatenates as nothing, so
            // each entry names the one active set.
            return RenderSettings.skybox.name + " " + RenderSettings.fog + " " + GameObject.Find("Sun") + GameObject.Find("Sunset Sky") + GameObject.Find("Moon");
        }).ToArray();
        // Each call moves the ambience one step, with fog off at sunset, and the fourth call
        // returns to day.
        Assert.Equal(new[] { "Day True Sun", "Sunset False Sunset Sky", "Night True Moon", "Day True Sun" }, ambience);
    }

    [Fact]
    public void ATyreInReachEndsTheRunAndARivalInReachScores()
    {
        Load();
        C1P10_ballHitScript rival = Spawn(1, 1f);
        Host.Step();
        // A rival within one unit scores at once: its particles play and +100 shows.
        Assert.True(rival.parSys.isPlaying);
        Assert.Equal("+100", GameObject.FindWithTag("Plus One Effect").GetComponent<Text>().text);
        Host.Run(0.35f);
        Assert.False(rival);
        C1P10_ballHitScript trigger = Spawn(0, 8f);
        trigger.isStartTrigger = true;
        Host.Step();
        // A start trigger in reach moves the generator to stage 1.
        Assert.Equal(1, generator.getCurrentStage());
        C1P10_ballHitScript far = Spawn(0, 5f);
        far.Go();
        Host.Run(2.1f);
        Assert.False(far);
        // A tyre 5 units ahead is removed within 2.1 s without ending the run.
        Assert.True(RaceScene.Controls.alive);
        C1P10_ballHitScript near = Spawn(0, 1f);
        near.Go();
        Host.Step();
        Assert.False(near);
        // A tyre 1 unit ahead ends the run on the same step.
        Assert.False(RaceScene.Controls.alive);
        Assert.True(RaceScene.Ui.gameOver.activeSelf);
    }

    [Fact]
    public void TheLaneKeepingKartMovesToTheFreeLaneOfTheTyreAhead()
    {
        Load();
        GameObject kart = new GameObject("AI Kart") { transform = { position = new Vector3(50f, 0.5f, 0f) } };
        GameObject body = new GameObject("AI Body");
        body.transform.SetParent(kart.transform, false);
        KartBehavior behavior = kart.AddComponent<KartBehavior>();
        behavior._transform = body.transform;
        C1P10_ballHitScript tyre = Object.Instantiate(generator.colorBallPrefab[0], new Vector3(50f, 0.5f, 8f), Quaternion.identity).GetComponent<C1P10_ballHitScript>();
        // Free lane 2 maps to sideways x (2 - 1) * 3 = 3.
        tyre.SetFreeRoad(2);
        Host.Run(0.5f);
        Assert.Same(tyre.gameObject, behavior.closestObstacle);
        // The kart's body, not its root, moves to that lane.
        Assert.Equal(3f, body.transform.localPosition.x, 2);
    }

    [Fact]
    public void EachStageRaisesTheFollowersSpeed()
    {
        Load();
        float[] speeds = Enumerable.Range(0, 5).Select(_ =>
        {
            generator.UpdateStage();
            return RaceScene.Follower.followSpeed;
        }).ToArray();
        // The first two stages run at 55, then 65 and 75, and a fifth stage stays at 75.
        Assert.Equal(new[] { 55f, 55f, 65f, 75f, 75f }, speeds);
    }
}
