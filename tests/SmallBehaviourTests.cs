/*
 * Checks small components one at a time, each in a scene built through Scenes.Load, by running the
 * host just before and just after the moment the component should act. Timed removal is checked at
 * 0.45 s and then 0.55 s around a 0.5 s setting, and physics at 0.95 s and 1.45 s around one
 * second.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallBehaviourTests
{
    [Fact]
    public void LoadingBackgroundShowsItsImageAndGoesAfterWaitTime()
    {
        GameObject background = null;
        Scenes.Load(() =>
        {
            background = new GameObject("Loading", typeof(Image));
            background.GetComponent<Image>().enabled = false;
            background.AddComponent<LoadingBackground>().waitTime = 0.5f;
        });
        // The image is switched on as the scene loads, although it was built disabled.
        Assert.True(background.GetComponent<Image>().enabled);
        Host.Run(0.45f);
        Assert.True(background);
        Host.Run(0.1f);
        Assert.False(background);
    }

    [Fact]
    public void DestroyByTimeFreesAnObstacleSlotWhenThePlayerPassesAndGoesLater()
    {
        Generator generator = null;
        GameObject player = null, plus = null;
        Scenes.Load(() =>
        {
            generator = new GameObject("Generator").AddComponent<Generator>();
            // The generator is disabled so it spawns nothing; only its obstacle counter is used.
            generator.enabled = false;
            generator._sceneMaxObstacles = 3f;
            plus = new GameObject("Plus", typeof(Collider), typeof(DestroyByTime)) { transform = { position = new Vector3(0f, 0f, 5f) } };
            plus.GetComponent<Collider>().isTrigger = true;
            plus.GetComponent<DestroyByTime>().timeToDestroy = 0.5f;
            player = new GameObject("Player Sphere", typeof(Collider)) { tag = "MainPlayer" };
        });
        player.transform.position = new Vector3(0f, 0f, 5f);
        Host.Step();
        // The player touching the trigger lowers the obstacle limit from 3 to 2.
        Assert.Equal(2f, generator._sceneMaxObstacles);
        Host.Run(0.45f);
        Assert.True(plus);
        Host.Run(0.1f);
        Assert.False(plus);
    }

    [Fact]
    public void DestroyFunctionRemovesItsObjectAtTheEndOfTheFrame()
    {
        DestroyFunction target = null;
        Scenes.Load(() => target = new GameObject("Target").AddComponent<DestroyFunction>());
        target._Destroy();
        // The object survives the call itself and is gone only after the next step.
        Assert.True(target);
        Host.Step();
        Assert.False(target);
    }

    [Fact]
    public void ChangePhysicsLetsTheBodyFallAfterASecond()
    {
        Rigidbody body = null;
        Scenes.Load(() =>
        {
            body = new GameObject("Crate", typeof(Rigidbody), typeof(ChangePhysics)).GetComponent<Rigidbody>();
            body.isKinematic = true;
        });
        Host.Run(0.95f);
        Assert.True(body.isKinematic);
        // Kinematic for the first second, the body stays at height 0.
        Assert.Equal(0f, body.transform.position.y);
        Host.Run(0.5f);
        Assert.False(body.isKinematic);
        // Once released it falls under gravity below -0.5 within half a second.
        Assert.True(body.transform.position.y < -0.5f);
    }

    [Fact]
    public void TestLogsItsNameOnStart()
    {
        // Renaming the object sets what Test will print.
        Scenes.Load(() => new GameObject("Probe").AddComponent<Test>().name = "probe says hello");
        StringWriter log = new StringWriter();
        // Scenes.Load silenced the error stream, so it is redirected here before the step that
        // runs Start.
        System.Console.SetError(log);
        Host.Step();
        Assert.Equal("probe says hello", log.ToString().Trim());
    }
}
