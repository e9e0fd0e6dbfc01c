/*
 * Builds the race scene out of plain GameObjects when the host loads it under Name, and keeps
 * static references to the objects the driver reads. Build creates the road, the kart with its
 * camera and effects, and the UI tree with its panels and labels. It then adds the game's scripts
 * and fills their fields with those objects and with prefabs made by the helpers below it. Each
 * prefab helper builds a template and hands it to Host.Prefab; Add, Label and Sphere cut down the
 * repeated creation, parenting and collider setup.
 */
using System;
using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race scene, built from the game's classes with the names, tags and fields that its scripts
/// look up, as Unity would load it. Each load sets the references below to the new scene's objects.
/// </summary>
public static class RaceScene
{
    public const string Name = "Race";

    /// <summary>
    /// Set by Build on every load; after a reload they point at the new scene's objects, never the
    /// old ones.
    /// </summary>
    public static SplineComputer Road;
    public static SplineFollower Follower;
    public static C1P10_playerControls Controls;
    public static KartController Kart;
    public static Generator Generator;
    /// <summary>The manager that survives scene loads; a reloaded scene's copy is destroyed.</summary>
    public static GameManager Manager => GameManager.Instance;
    public static SIREN_gameManager_V1 Score;
    public static SIREN_detectPreTap_V1 PreTap;
    public static UI Ui;
    public static GameObject TapToPlay;
    public static TextMesh StartText;
    public static Text LevelText;

    /// <summary>
    /// The host runs Build each time a scene with this name is loaded, including reloads.
    /// </summary>
    public static void Register() => Host.AddScene(Name, Build);

    /// <summary>How far along the road an object on the spline stands.</summary>
    public static float At(SplineUser user) => (float)user.result.percent * Road.CalculateLength();

    /// <summary>
    /// Objects are created before the scripts that point at them, and each script's fields are
    /// filled right after AddComponent, in the same call.
    /// </summary>
    public static void Build()
    {
        // Registered under the name "AdsManager", so a lookup by that name gets a prefab copy
        // rather than a scene object.
        Host.AddResource("AdsManager", Host.Prefab(new GameObject("AdsManager", typeof(AdsManager))));

        GameObject road = new GameObject("Road", typeof(SplineComputer), typeof(SplineMesh));
        Road = road.GetComponent<SplineComputer>();
        // The road starts with one point at the origin. With a single point Measure makes two
        // samples at the same spot, so the length is 0, Travel returns 0 and every percent
        // evaluates to the origin until more points are set.
        Road.SetPoints(new[] { new SplinePoint(Vector3.zero) });

        GameObject kart = new GameObject("Player Kart", typeof(SplineFollower));
        Follower = kart.GetComponent<SplineFollower>();
        Follower.computer = Road;
        // The kart stands still while the follower is disabled; Status then shows speed 0.
        Follower.enabled = false;
        GameObject sphere = Add("Player Sphere", kart.transform, typeof(TrailRenderer));
        // The tag lets scripts find the player sphere by tag instead of holding a reference.
        sphere.tag = "MainPlayer";
        sphere.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        // A solid, non-trigger collider of radius 0.5 for the player.
        Sphere(sphere, 0.5f, false);
        GameObject visual = Add("Kart Visual", sphere.transform, typeof(Animator));
        // The camera is a child of the kart, so it follows it at a fixed offset above and behind.
        GameObject camera = Add("Main Camera", kart.transform, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0f, 4f, -8f);
        GameObject impact = Add("Impact Effect", kart.transform, typeof(ParticleSystem));
        // The impact effect stays hidden until something turns it on.
        impact.SetActive(false);

        GameObject generator = new GameObject("Generator");
        GameObject preTap = new GameObject("detectPreTap");
        // The GameManager component created here is the one the Manager property reaches through
        // GameManager.Instance.
        GameObject manager = new GameObject("GameManager", typeof(GameManager), typeof(FacebookSdk));
        GameObject score = new GameObject("Game Manager");
        // Tagged so that the score script's object can be found by tag.
        score.tag = "Game Manager";

        GameObject ui = new GameObject("UI", typeof(RectTransform));
        Ui = ui.AddComponent<UI>();
        GameObject loading = Add("Loading Background", ui.transform, typeof(Image));
        loading.AddComponent<LoadingBackground>().waitTime = 0.5f;
        TapToPlay = Label("Tap To Play", ui.transform, "Tap to play").gameObject;
        TapToPlay.AddComponent<C1P10_flashingTapToPlayEffect>().thisText = TapToPlay.GetComponent<Text>();
        GameObject finger = Add("Sliding Finger", ui.transform, typeof(RectTransform));
        finger.AddComponent<C1P10_slidingFingerScript>()._finger = (RectTransform)finger.transform;
        GameObject tapToContinue = Label("Tap To Continue", ui.transform, "Tap to continue").gameObject;
        // Hidden until a paused or crashed race asks to continue.
        tapToContinue.SetActive(false);

        GameObject inGame = Add("In Game", ui.transform);
        // The in-game panel starts hidden, so the first Status shows the tap to play panel.
        inGame.SetActive(false);
        Text scoreText = Label("Score", inGame.transform, "0");
        Text bestText = Label("Best", inGame.transform, "0");
        Text killText = Label("Kill", inGame.transform, "Kill: 0");
        Text levelPassed = Label("Level Passed", inGame.transform, "");
        levelPassed.gameObject.AddComponent<Animator>();
        // Hidden at start; the driver reports the level message the moment this object becomes
        // active.
        levelPassed.gameObject.SetActive(false);
        GameObject pause = Add("Pause", inGame.transform);
        GameObject play = Add("Play", inGame.transform);
        play.SetActive(false);
        GameObject progress = Add("Progress", inGame.transform);
        GameObject kartIcon = Add("Kart Icon", progress.transform, typeof(RectTransform));
        LevelText = Label("Level", progress.transform, "");
        GameObject plusOne = Label("Plus One", inGame.transform, "").gameObject;
        plusOne.tag = "Plus One Effect";

        GameObject gameOver = Add("Game Over", ui.transform);
        // The game-over panel is also hidden; UI.GameOver and UI.Revive swap it with the in-game
        // panel.
        gameOver.SetActive(false);
        Ui.inGame = inGame;
        Ui.gameOver = gameOver;
        Ui.gameOverScore = Label("Score", gameOver.transform, "0");
        Ui.gameOverBestScore = Label("Best", gameOver.transform, "Best: 0");
        Ui.inGameBestScore = bestText;
        Text gameOverKill = Label("Kill", gameOver.transform, "Kill: 0");
        Add("Revive", gameOver.transform);
        Add("Restart", gameOver.transform);

        // The road generator sits on the road object and works from the Generator object and the
        // kart's follower set below.
        RoadGenerator roadGenerator = road.AddComponent<RoadGenerator>();
        roadGenerator.pointsRef = new FromToInt { from = 35, to = 70 };
        roadGenerator.levelRef = 10;
        roadGenerator.amplitudeXmin = 2f;
        roadGenerator.amplitudeXmax = 6f;
        roadGenerator.amplitudeZmin = 15f;
        roadGenerator.amplitudeZmax = 25f;
        roadGenerator.amplitudeYmin = 4f;
        roadGenerator.amplitudeYmax = -4f;
        roadGenerator.startCount = 5;
        roadGenerator.minUp = 3;
        roadGenerator.maxUp = 6;
        roadGenerator.minClipDistance = -20f;
        roadGenerator.maxClipDistance = 150f;
        roadGenerator.generator = generator;
        roadGenerator.target = Follower;
        roadGenerator.newRoadStaticPoints = 3;
        roadGenerator.meshUpdateRate = 0.5f;

        Controls = kart.AddComponent<C1P10_playerControls>();
        Controls.speedRef = new FromTo { from = 40f, to = 70f };
        Controls.levelRef = 10;
        Controls.splineFollower = Follower;
        Controls._transform = sphere.transform;
        Controls._camera = camera.transform;
        Controls.startDistance = 20f;
        // The tap detector is created here and stored in Controls; PreTap is read back from
        // Controls later, so both names refer to one component.
        Controls.tapDetectorScript = preTap.AddComponent<SIREN_detectPreTap_V1>();
        Controls.ImpactEffect = impact;
        Controls.goVisual = visual;
        Controls.trail = sphere.GetComponent<TrailRenderer>();
        Controls.kartFrameAnimator = visual.GetComponent<Animator>();
        // Both animator fields get the same Animator on the kart visual.
        Controls.marioKartAnimator = visual.GetComponent<Animator>();
        Controls.goPause = pause;
        Controls.goPlay = play;
        Controls.fpsText = Label("FPS", inGame.transform, "");
        Controls.speedText = Label("Speed", inGame.transform, "");

        // Built without a parent and hidden, then turned into the prefab the kart spawns; it is
        // never shown in place.
        GameObject plusText = Label("Plus Text", null, "+100").gameObject;
        plusText.AddComponent<DestroyByTime>().timeToDestroy = 1f;
        plusText.SetActive(false);
        Kart = sphere.AddComponent<KartController>();
        Kart.playerControls = Controls;
        Kart.kartImpact = impact.GetComponent<ParticleSystem>();
        Kart.levelPassed = levelPassed.gameObject;
        Kart.levelPassedText = levelPassed;
        Kart.inGame = inGame;
        Kart.frameAnimator = visual.GetComponent<Animator>();
        Kart.rewardText = Add("Reward", inGame.transform);
        Kart.plusText = Host.Prefab(plusText);
        Kart.obstacle = true;
        Kart.killText = killText;
        Kart.gameOverKillText = gameOverKill;
        Kart.mainCamera = camera.GetComponent<Camera>();

        Generator = generator.AddComponent<Generator>();
        Generator.computer = Road;
        Generator.target = Follower;
        // The same levelRef is given to the road generator, the controls and the obstacle
        // generator.
        Generator.nextObstacleDistanceRef = new FromTo { from = 50f, to = 46f };
        Generator.levelRef = 10;
        Generator.startSpawnDistance = 50f;
        Generator.sceneMaxObstacles = 60f;
        // Four wall prefabs: a gap on the left, in the middle, on the right, and on both sides at
        // once, which leaves only the middle block.
        Generator.obstacles = new[] { Wall(-1f), Wall(0f), Wall(1f), Wall(-1f, 1f) };
        Generator.obstacle_randomly = true;
        Generator.clipColor = new FromTo { from = 0.1f, to = 0.9f };
        Generator.sceneMaxCompetitors = 2;
        // A single rival prefab, with at most two rivals in the scene at once.
        Generator.competitors = new[] { Rival() };
        Generator.final = Finish();
        Generator.lastDistance = 30f;
        Generator.awesome = Awesome();
        Generator.awesomeDistance = -10f;

        GameObject pads = new GameObject("Pads");
        SpawnObjects spawner = pads.AddComponent<SpawnObjects>();
        spawner.splineComputer = Road;
        // Two groups, speed pads and ramps, each holding one prefab.
        spawner.objects = new[] { new ObjectsArray { objects = new[] { SpeedPad() } }, new ObjectsArray { objects = new[] { Ramp() } } };
        spawner.startDistance = 80f;
        spawner.distance = 45f;
        spawner.randomDistanceOffset = 10f;

        manager.GetComponent<GameManager>().maxLevel = 100;
        Score = score.AddComponent<SIREN_gameManager_V1>();
        Score.scoreText = scoreText;

        // PreTap gets the remaining fields that the detector needs: the follower to start, the tap
        // prompts, the tutorial finger and the race start object.
        PreTap = Controls.tapDetectorScript;
        PreTap.splineFollower = new[] { Follower };
        PreTap.tapToPlay = TapToPlay;
        PreTap.slidingFingerTut = finger;
        PreTap._tapToContinue = tapToContinue.transform;
        PreTap.raceStart = Add("Race Start", ui.transform);

        UIPath path = progress.AddComponent<UIPath>();
        path.computer = Road;
        path.target = Follower;
        path.kartImage = kartIcon;
        path.fromTo = new FromTo { from = -200f, to = 200f };
        path.generator = Generator;
        path.levelText = LevelText;

        C1P10_plusOneScript plus = plusOne.AddComponent<C1P10_plusOneScript>();
        plus._transform = (RectTransform)plusOne.transform;
        plus.scoreText = plusOne.GetComponent<Text>();
        plus.target = Follower;

        GameObject startText = new GameObject("Start Text", typeof(TextMesh), typeof(StartTextController));
        StartText = startText.GetComponent<TextMesh>();
        EnviromenetController environment = new GameObject("Environment").AddComponent<EnviromenetController>();
        // Skyboxes and fog colours are index-aligned: Day with light blue, Sunset with orange,
        // Night with dark blue.
        environment.skyboxs = new[] { new Material { name = "Day" }, new Material { name = "Sunset" }, new Material { name = "Night" } };
        environment.fogColors = new[] { new Color(0.7f, 0.85f, 1f), new Color(1f, 0.6f, 0.4f), new Color(0.1f, 0.1f, 0.3f) };
        GameObject gate = new GameObject("Start Gate");
        // The start gate stands 30 units ahead of the origin on z, with a trigger of radius 5.
        gate.transform.position = new Vector3(0f, 0.5f, 30f);
        gate.AddComponent<StartScreenController>().inGame = inGame;
        Sphere(gate, 5f, true);
    }

    /// <summary>A wall across the road, with blocks on every lane but the gap lanes.</summary>
    static GameObject Wall(params float[] gap)
    {
        GameObject wall = new GameObject("Wall", typeof(SplinePositioner));
        wall.AddComponent<ObstacleDoor>().door = gap;
        // Lanes -1, 0 and 1 are three units apart, so blocks sit at x -3, 0 and 3; Wall(0) leaves
        // blocks at -3 and 3.
        for (int lane = -1; lane <= 1; lane++)
        {
            // The lane is cast to float so that it can match the gap values; a gap value that is
            // not a whole lane number matches no lane and removes no block.
            if (Array.IndexOf(gap, (float)lane) >= 0) continue;
            GameObject block = Add("Block", wall.transform, typeof(ObstacleController));
            block.tag = "Obstacle";
            // Blocks sit half a unit up, level with the player sphere.
            block.transform.localPosition = new Vector3(lane * 3f, 0.5f, 0f);
            Sphere(block, 1.4f, true);
        }
        // The wall is returned as a prefab, so the generator clones it; the object built here is
        // not placed in the race itself.
        return Host.Prefab(wall);
    }

    static GameObject Rival()
    {
        GameObject rival = new GameObject("Rival", typeof(SplineFollower));
        // A rival body carries the Competitor tag and a trigger collider of radius 1.
        rival.AddComponent<CompetitorController>().speed = 8f;
        GameObject body = Add("Rival Kart", rival.transform, typeof(CompetitorCollision));
        body.tag = "Competitor";
        body.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        Sphere(body, 1f, true);
        return Host.Prefab(rival);
    }

    static GameObject Finish()
    {
        GameObject finish = new GameObject("Finish", typeof(SplinePositioner), typeof(FinalController));
        // The Final tag marks the finish for scripts that look it up by tag.
        finish.tag = "Final";
        Sphere(finish, 5f, true);
        Add("Finish Text", finish.transform, typeof(TextMesh), typeof(FinalLevelText));
        return Host.Prefab(finish);
    }

    static GameObject Awesome()
    {
        GameObject awesome = new GameObject("Awesome", typeof(SplinePositioner), typeof(AwesomeController));
        Sphere(awesome, 5f, true);
        Add("Sparks Left", awesome.transform, typeof(ParticleSystem));
        Add("Sparks Right", awesome.transform, typeof(ParticleSystem));
        return Host.Prefab(awesome);
    }

    static GameObject SpeedPad()
    {
        GameObject pad = new GameObject("Speed Pad", typeof(SplinePositioner));
        GameObject boost = Add("Boost", pad.transform);
        boost.tag = "AddToSpeed";
        AddToSpeed addToSpeed = boost.AddComponent<AddToSpeed>();
        addToSpeed.speed = 15f;
        addToSpeed.toOriginTime = 2f;
        addToSpeed.positionX = new FromTo { from = -3f, to = 3f };
        Sphere(boost, 1.2f, true);
        return Host.Prefab(pad);
    }

    static GameObject Ramp()
    {
        GameObject ramp = new GameObject("Ramp", typeof(SplinePositioner));
        GameObject slope = Add("Slope", ramp.transform);
        slope.tag = "Upward";
        // The slope collider is not a trigger, unlike the pad, wall and finish colliders.
        Sphere(slope, 4f, false);
        return Host.Prefab(ramp);
    }

    static GameObject Add(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // A null parent leaves the object at the scene root; with false as the second argument the
        // local position and scale are kept as they were, not adjusted to hold the world position.
        if (parent) go.transform.SetParent(parent, false);
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        // Every label gets a RectTransform, so it can sit under the UI object.
        Text label = Add(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static void Sphere(GameObject go, float radius, bool trigger)
    {
        // Gives any object a collider of the given radius; trigger marks pass-through zones, and
        // false marks a solid one.
        Collider collider = go.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
    }
}
