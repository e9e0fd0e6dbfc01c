/*
 * Plays the race scene through simulated taps and finger presses, as a player would, and checks
 * what the scene shows and saves. Each test starts with Race.Start, usually lets the countdown
 * pass with Race.Drive, then steers with Race.SteerTo or Race.Press and advances time with
 * Host.Run or Race.RunUntil. Results are read from the kart's follower distance, the road, the UI
 * panels and texts, PlayerPrefs, and the analytics and ad logs. Drive(walls: false) lets the kart
 * pass through walls, which lets tests reach rivals, pads, ramps and the finish without crashing.
 */
using System.Linq;
using Dreamteck.Splines;
using Facebook.Unity;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>The race, played in play/'s race scene as a player would.</summary>
public class RaceTests
{
    [Fact]
    public void TapStartsTheCountdownAndTheKartDrivesAtTheLevelSpeed()
    {
        Race.Start();
        Host.Run(1f);
        // The tap comes after a second of idling, and the countdown begins on release.
        Race.Tap();
        Assert.Equal("3", RaceScene.StartText.text);
        Assert.False(RaceScene.TapToPlay.activeSelf);
        Host.Run(2f);
        Assert.Equal("1", RaceScene.StartText.text);
        // Two seconds into the countdown the kart has already covered 20 units.
        Assert.Equal(20f, Race.Distance, 1);
        Host.Run(1.1f);
        Assert.Equal("Go!", RaceScene.StartText.text);
        float start = Race.Distance;
        Host.Run(1f);
        Assert.Equal(40f, RaceScene.Follower.followSpeed);
        // At level 0 the kart runs at 40 units a second, so one second adds 40 units.
        Assert.Equal(start + 40f, Race.Distance, 0);
    }

    [Fact]
    public void DraggingSteersTheKartWithinTheRoad()
    {
        Race.Start();
        Race.Drive(walls: false);
        // Two presses at the screen centre set the finger's starting point without moving the
        // kart.
        Race.Press(540f);
        Race.Press(540f);
        // Steering follows the finger's movement at 72 pixels a unit: 756 - 540 = 216 pixels gives
        // x = 3.
        Race.Press(756f);
        Assert.Equal(3f, Race.X, 2);
        Race.Press(1080f);
        // A further 324 pixels would reach 7.5, but the kart stops at the road edge, 3.9.
        Assert.Equal(3.9f, Race.X, 2);
        Race.Press(540f);
        // Moving back 540 pixels subtracts 7.5 from 3.9, giving -3.6, so the step is relative to
        // the clamped position.
        Assert.Equal(-3.6f, Race.X, 2);
    }

    [Fact]
    public void TheRoadStartsStraightGrowsWithTheLevelAndItsMeshFollowsTheKart()
    {
        Race.Start(level: 10);
        Assert.Equal(5 + 69, RaceScene.Road.pointCount);
        Race.Start();
        // Level 0 gives 34 points after the straight start, against 69 at level 10.
        Assert.Equal(5 + 34, RaceScene.Road.pointCount);
        Assert.Equal(Enumerable.Range(0, 5).Select(i => new Vector3(0f, 0f, 15f * i)), RaceScene.Road.GetPoints().Take(5).Select(p => p.position));
        Race.Drive();
        Host.Run(1f);
        SplineMesh mesh = RaceScene.Road.GetComponent<SplineMesh>();
        // The road mesh is drawn only from 20 to 45 units behind the kart to 125 to 150 units
        // ahead of it.
        Assert.InRange(mesh.clipFrom * Race.Length, Race.Distance - 45f, Race.Distance - 20f);
        Assert.InRange(mesh.clipTo * Race.Length, Race.Distance + 125f, Race.Distance + 150f);
    }

    [Fact]
    public void WallsStandAtTheLevelGapOffTheMarkedStretchesAndBeforeTheFinish()
    {
        Race.Start();
        Host.Run(0.2f);
        float[] at = Race.Walls().Select(w => RaceScene.At(w.GetComponent<SplinePositioner>())).ToArray();
        // At level 0 the first wall stands 70 units in, which is 20 plus the gap of 50.
        Assert.Equal(20f + 50f, at[0], 2);
        float[] gaps = at.Zip(at.Skip(1), (a, b) => b - a).ToArray();
        Assert.All(gaps, gap => Assert.True(gap > 49.9f && (gap - 50f + 0.1f) % 10f < 0.2f, "gap " + gap));
        // At least one spacing is longer than 50, so some slots are skipped.
        Assert.Contains(gaps, gap => gap > 50.1f);
        // No wall stands on a stretch with the fall colour.
        Assert.All(at, d => Assert.False(Marked(d), "wall in a marked stretch at " + d));
        // 80 is 30 plus the gap of 50, matching the end margin checked by level in RaceRuleTests.
        Assert.True(at.Last() < Race.Length - 80f);
    }

    /// <summary>
    /// Turns a distance into a road percent with Travel from 0, samples the road colour there, and
    /// treats green 0 with red strictly between 0.1 and 0.9 as the marked fall colour.
    /// </summary>
    static bool Marked(float distance)
    {
        Color color = RaceScene.Road.Evaluate(RaceScene.Road.Travel(0.0, distance)).color;
        return color.g == 0f && color.r > 0.1f && color.r < 0.9f;
    }

    [Fact]
    public void RivalsStartAheadSteerToTheNearestGapAndGoOnceBehind()
    {
        Race.Start();
        Race.Drive(walls: false);
        Assert.True(Race.RunUntil(() => Race.Rivals().Length > 0, 2f));
        CompetitorController rival = Race.Rivals()[0];
        SplineFollower follower = rival.GetComponent<SplineFollower>();
        // A rival is placed more than 60 units ahead of the player's kart.
        Assert.True(RaceScene.At(follower) > Race.Distance + 60f);
        // Waits until the rival's body stands at 3 times its door, with a wall holding that door
        // less than 45 units ahead, so a door maps to sideways x by a factor of 3.
        Assert.True(Race.RunUntil(() => rival.player != null && rival.currentDoor != 0f && rival.player.transform.localPosition.x == 3f * rival.currentDoor && Race.Walls().Any(w =>
            w.door.Contains(rival.currentDoor) && RaceScene.At(w.GetComponent<SplinePositioner>()) - RaceScene.At(follower) is > 0f and < 45f), 5f));
        // A longer detection range makes the rival choose among more walls.
        rival.detectDistance = 100f;
        SplinePositioner aimed = rival.nearestObstacle;
        int picks = 0;
        // The step runs after each check, so 60 checks cover one second.
        for (int i = 0; i < 60; i++, Host.Step())
            if (rival.nearestObstacle != aimed)
            {
                picks++;
                aimed = rival.nearestObstacle;
            }
        // The target changes at least once but not on every step.
        Assert.InRange(picks, 1, 10);
        // Putting the player 10 units past the rival removes the rival within 0.1 s.
        RaceScene.Follower.SetPercent(RaceScene.Road.Travel(follower.result.percent, 10f));
        Host.Run(0.1f);
        Assert.False(rival);
    }

    [Fact]
    public void CrashingIntoAWallEndsTheRunOnTheGameOverScreen()
    {
        Race.Start();
        Race.Drive();
        // The kart is held at the sideways position of the first wall's first door, and the run
        // still ends on a wall within 20 s.
        Race.SteerTo(3f * Race.Walls()[0].door[0]);
        Assert.True(Race.RunUntil(() => !RaceScene.Controls.alive, 20f));
        // The game-over panel is switched on one step after the kart stops being alive.
        Host.Step();
        Assert.True(RaceScene.Ui.gameOver.activeSelf);
        Assert.False(RaceScene.Ui.inGame.activeSelf);
        Assert.Equal(0f, RaceScene.Follower.followSpeed);
        int score = RaceScene.Score.score;
        Assert.True(score > 0);
        Assert.Equal(score.ToString(), RaceScene.Ui.gameOverScore.text);
        Assert.Equal("Best: " + score, RaceScene.Ui.gameOverBestScore.text);
        Assert.Equal("Kill: 0", RaceScene.Kart.gameOverKillText.text);
        Assert.Equal("Fail Level1 score " + score, GameAnalytics.Events.Last());
        // The first crash shows no interstitial; the second one does (see the restart test).
        Assert.DoesNotContain("interstitial", AdLog.Shown);
    }

    [Fact]
    public void KnockingARivalScoresAHundredAndSendsItAside()
    {
        Race.Start();
        Race.Drive(walls: false);
        CompetitorController rival = null;
        int frame = 0, score = 0;
        Assert.True(Race.RunUntil(() =>
        {
            if (RaceScene.Kart.killText.text == "Kill: 1") return true;
            score = RaceScene.Score.score;
            rival = Race.Rivals().FirstOrDefault();
            // Re-aims at the nearest rival's body only every sixth step; the score is read on each
            // step before the kill.
            if (rival != null && rival.player != null && frame++ % 6 == 0) Race.SteerTo(rival.player.transform.localPosition.x);
            return false;
        }, 40f));
        // The kill adds at least 100 to the score of the previous step.
        Assert.True(RaceScene.Score.score >= score + 100);
        Assert.Equal("Kill: 1", RaceScene.Kart.gameOverKillText.text);
        Assert.NotNull(RaceScene.Ui.transform.Cast<Transform>().FirstOrDefault(t => t.name == "Plus Text(Clone)" && t.gameObject.activeSelf));
        Host.Run(0.3f);
        // A knocked rival is destroyed within 0.3 s after being pushed out to 9 to 10 units
        // sideways.
        Assert.False(rival);
        Assert.InRange(Mathf.Abs(rival.player.transform.localPosition.x), 9f, 10f);
        Host.Run(1f);
        // The +100 text is removed within another second.
        Assert.DoesNotContain(RaceScene.Ui.transform.Cast<Transform>(), t => t.name == "Plus Text(Clone)");
    }

    [Fact]
    public void ASpeedPadAddsSpeedForAWhile()
    {
        Race.Start();
        Race.Drive(walls: false);
        Race.SteerTo(NextPad().transform.localPosition.x);
        Assert.True(Race.RunUntil(() => RaceScene.Follower.followSpeed > 40f, 10f));
        // A pad raises the speed from 40 to 55.
        Assert.Equal(55f, RaceScene.Follower.followSpeed);
        // Steering to the opposite edge from the next pad avoids a second pad, so the boost is
        // measured on its own.
        Race.SteerTo(NextPad().transform.localPosition.x > 0f ? -3.9f : 3.9f);
        Host.Run(1.9f);
        Assert.Equal(55f, RaceScene.Follower.followSpeed);
        Host.Run(0.2f);
        // The boost lasts between 1.9 and 2.1 s.
        Assert.Equal(40f, RaceScene.Follower.followSpeed);
    }

    /// <summary>
    /// Pads more than 5 units ahead of the kart, nearest first; a pad's distance is read from its
    /// parent's positioner.
    /// </summary>
    static AddToSpeed NextPad() => GameObject.FindGameObjectsWithTag("AddToSpeed").Select(g => g.GetComponent<AddToSpeed>())
        .Where(p => RaceScene.At(p.transform.parent.GetComponent<SplinePositioner>()) > Race.Distance + 5f)
        .OrderBy(p => RaceScene.At(p.transform.parent.GetComponent<SplinePositioner>())).First();

    [Fact]
    public void ARampTiltsTheKartThatThenLevelsOut()
    {
        Race.Start();
        Race.Drive(walls: false);
        Transform kart = RaceScene.Kart.transform;
        Assert.True(Race.RunUntil(() => kart.localEulerAngles.x != 0f, 10f));
        // A ramp pitches the kart to 338 degrees, which is 22 degrees nose-up written in 0..360
        // form.
        Assert.Equal(338f, kart.localEulerAngles.x, 1);
        Assert.True(Race.RunUntil(() =>
        {
            float x = kart.localEulerAngles.x;
            // On the way back to level the angle stays within 337.9..360 or is 0.
            Assert.True(x == 0f || x >= 337.9f, "tilt " + x);
            return x == 0f;
        }, 3f));
    }

    [Fact]
    public void TheFinishPassesTheLevelAndBuildsTheNextLongerRoad()
    {
        Race.Start();
        Race.Drive(walls: false);
        float length = Race.Length;
        int score = 0;
        // The finish reports the score it meets, before that frame's Update may add a point.
        Assert.True(Race.RunUntil(() =>
        {
            if (PlayerPrefs.GetInt("CL") == 1) return true;
            score = RaceScene.Score.score;
            return false;
        }, 25f));
        // One more step lets the level-passed text appear.
        Host.Step();
        Assert.Equal("Level 1 Passed", RaceScene.Kart.levelPassedText.text);
        Assert.True(RaceScene.Kart.levelPassedText.gameObject.activeSelf);
        // The first event, Start Level1, is skipped.
        Assert.Equal(new[] { "Complete Level1 score " + score, "Start Level2" }, GameAnalytics.Events.Skip(1));
        Assert.Equal("Sunset", RenderSettings.skybox.name);
        Assert.Equal(new Color(1f, 0.6f, 0.4f).ToString(), RenderSettings.fogColor.ToString());
        // The progress marker returns to the left end of its -200..200 range.
        Assert.Equal(-200f, Object.FindObjectOfType<UIPath>().kartImage.GetComponent<RectTransform>().anchoredPosition.x);
        Host.Run(0.2f);
        Assert.True(Race.Length > length);
        // 0.2 s after the finish the road is longer and the old walls are gone.
        Assert.Empty(Race.Walls());
        Host.Run(1.2f);
        // After 1.2 s more the kart drives at the level 1 speed, 43, and a new wall stands ahead.
        Assert.Equal(43f, RaceScene.Controls.GetMaxSpeed());
        Assert.True(Race.Walls().First(w => RaceScene.At(w.GetComponent<SplinePositioner>()) > Race.Distance) != null);
    }

    [Fact]
    public void TheScoreRisesWhileDrivingAndTheBestIsKeptForTheNextRun()
    {
        Race.Start();
        Race.Drive(walls: false);
        Host.Run(5f);
        int score = RaceScene.Score.score;
        // Five seconds of driving gives a score of 6 to 9.
        Assert.InRange(score, 6, 9);
        // With no earlier best, the best text follows the current score.
        Assert.Equal(score.ToString(), RaceScene.Ui.inGameBestScore.text);
        Host.Reset();
        RaceScene.Register();
        // The reload keeps PlayerPrefs, so the best survives while the score starts again at 0.
        Host.Load(RaceScene.Name);
        Host.Step();
        Assert.Equal(0, RaceScene.Score.score);
        Assert.Equal(score.ToString(), RaceScene.Ui.inGameBestScore.text);
        Assert.Equal("Best: " + score, RaceScene.Ui.gameOverBestScore.text);
    }

    [Fact]
    public void RestartAfterACrashReloadsTheSceneWithScoreZeroAndTheBestKept()
    {
        Race.Start();
        Race.Drive();
        Assert.True(Race.RunUntil(() => !RaceScene.Controls.alive, 20f));
        int best = PlayerPrefs.GetInt("HighScore");
        SIREN_gameManager_V1 before = RaceScene.Score;
        RaceScene.PreTap.TapToPlayOrContinue();
        // Two steps let the scene reload; the old score manager is then destroyed.
        Host.Run(2f / 60f);
        Assert.False(before);
        Assert.Equal(0, RaceScene.Score.score);
        Assert.Equal(best.ToString(), RaceScene.Ui.inGameBestScore.text);
        Race.Drive();
        Assert.True(Race.RunUntil(() => !RaceScene.Controls.alive, 20f));
        // The second crash in this test shows the interstitial that the first one skipped.
        Assert.Equal(new[] { "banner at Bottom", "interstitial" }, AdLog.Shown);
    }

    [Fact]
    public void ARewardedVideoRevivesTheKart()
    {
        Race.Start();
        Race.Drive();
        Assert.True(Race.RunUntil(() => !RaceScene.Controls.alive, 20f));
        RaceScene.Manager.ShowRewardBasedVideo();
        // The rewarded video is logged, then the kart is revived and the game-over panel hidden.
        Assert.Equal("rewarded video", AdLog.Shown.Last());
        Assert.True(RaceScene.Ui.inGame.activeSelf);
        Assert.False(RaceScene.Ui.gameOver.activeSelf);
        Assert.True(RaceScene.Controls.alive);
        float at = Race.Distance;
        Host.Run(0.5f);
        // After the revive the kart moves at about 40 units a second again: 19 to 20 units in 0.5
        // s.
        Assert.InRange(Race.Distance, at + 19f, at + 20f);
        Assert.True(RaceScene.Manager.IsVideoAvailable());
    }

    [Fact]
    public void PauseStopsTheKartAndResumeMovesItAgain()
    {
        Race.Start();
        Race.Drive(walls: false);
        RaceScene.Controls.Pause();
        Assert.False(RaceScene.Controls.goPause.activeSelf);
        Assert.True(RaceScene.Controls.goPlay.activeSelf);
        float at = Race.Distance;
        Host.Run(1f);
        // While paused the kart stays exactly where it was.
        Assert.Equal(at, Race.Distance);
        RaceScene.Controls.Play();
        Assert.True(RaceScene.Controls.goPause.activeSelf);
        Assert.False(RaceScene.Controls.goPlay.activeSelf);
        Host.Run(1f);
        // After Play it covers 40 units in one second.
        Assert.Equal(at + 40f, Race.Distance, 0);
    }

    [Fact]
    public void KeyDWipesTheProgressAndReloads()
    {
        // Level 3 and a best of 50 are saved so their wiping can be seen.
        Race.Start(level: 3);
        PlayerPrefs.SetInt("HighScore", 50);
        C1P10_playerControls before = RaceScene.Controls;
        Host.Key(KeyCode.D);
        Host.Step();
        // The D key reloads the scene, so the old controls are destroyed after one step.
        Assert.False(before);
        Assert.Equal(0, PlayerPrefs.GetInt("CL"));
        Assert.Equal(0, PlayerPrefs.GetInt("HighScore"));
        // The reloaded road has the level-0 count of 39 points.
        Assert.Equal(5 + 34, RaceScene.Road.pointCount);
    }

    [Fact]
    public void TheProgressBarShowsTheLevelAndTheShareOfTheRoadDriven()
    {
        Race.Start(level: 2);
        Race.Drive(walls: false);
        Host.Run(2f);
        UIPath path = Object.FindObjectOfType<UIPath>();
        // A saved CL of 2 shows as Level 3.
        Assert.Equal("Level 3", path.levelText.text);
        double start = RaceScene.Controls.startPercent;
        float length = Race.Length;
        // The share driven counts from the start percent up to 30 units before the end; for
        // example, halfway along that stretch the share is 0.5 and the marker sits at x 0.
        float share = (float)(RaceScene.Follower.result.percent - start) * length / (length - 30f - (float)(start * length));
        Assert.Equal(Mathf.Lerp(-200f, 200f, share), path.kartImage.GetComponent<RectTransform>().anchoredPosition.x, 2);
    }

    [Fact]
    public void StartUpRecordsTheFirstLaunchRequestsAdsAndInitialisesTheSdks()
    {
        Race.Start();
        Host.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("FT"));
        // The saved id is five lowercase letters or digits.
        Assert.Matches("^[a-z0-9]{5}$", PlayerPrefs.GetString("UID"));
        Assert.Equal(new[] { "Start Level1" }, GameAnalytics.Events);
        Assert.Equal(new[] { "banner at Bottom" }, AdLog.Shown);
        Assert.True(RaceScene.Manager.IsVideoAvailable());
        Assert.True(FB.IsInitialized);
        FB.ReportAppShown(false);
        // Hiding the app through the Facebook SDK stops time, and showing it restores the time
        // scale to 1.
        Assert.Equal(0f, Time.timeScale);
        FB.ReportAppShown(true);
        Assert.Equal(1f, Time.timeScale);
        Host.Step();
        AdsManager ads = BaseGameManager<AdsManager>.GetInstance();
        // The ads manager is a single instance kept under a GameManagers parent and returned again
        // on the next call.
        Assert.Equal("GameManagers", ads.transform.parent.name);
        Assert.Same(ads, BaseGameManager<AdsManager>.GetInstance());
    }

    [Fact]
    public void TheStartGateShowsTheInGamePanelAndTheAwesomeGateSparkles()
    {
        Race.Start();
        Race.Drive(walls: false);
        // Holding the right edge (3.9) before the gate.
        Race.SteerTo(3.9f);
        Assert.False(RaceScene.Ui.inGame.activeSelf);
        // The in-game panel appears only once the kart passes the start gate, within 1.5 s.
        Assert.True(Race.RunUntil(() => RaceScene.Ui.inGame.activeSelf, 1.5f));
        // Placing the kart 70 units before the end brings it to the gate with the sparkle effect.
        RaceScene.Follower.SetPercent(RaceScene.Road.Travel(0.0, Race.Length - 70f));
        AwesomeController awesome = null;
        Assert.True(Race.RunUntil(() => (awesome = Object.FindObjectOfType<AwesomeController>()) != null, 1f));
        Assert.True(Race.RunUntil(() => awesome.transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying, 1f));
        Assert.True(awesome.transform.GetChild(1).GetComponent<ParticleSystem>().isPlaying);
        Host.Run(3.1f);
        // The sparkle gate removes itself within 3.1 s.
        Assert.False(awesome);
    }
}
