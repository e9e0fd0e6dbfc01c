/*
 * Drives one rival runner on the spline. Every 0.1 s while moving, Check scans the parent's
 * children for the nearest obstacle door ahead within detectDistance and picks one of that door's
 * values. Update slides the child model sideways toward margin times that value, and LateUpdate
 * clamps it to between minus and plus margin. Update also compares this rival's spline percent
 * with the player's, and calls Death once the rival falls more than 5 world units behind. Death
 * lowers the Generator's competitor count before it destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dreamteck.Splines;

public class CompetitorController : MonoBehaviour
{
    /// <summary>
    /// The first child: the model moved sideways while this object follows the spline.
    /// </summary>
    public GameObject player;
    public float margin = 3f;
    public float speed;
    /// <summary>
    /// A lane factor taken from the chosen obstacle's door array; margin times this value gives the
    /// target local x.
    /// </summary>
    public float currentDoor;
    private Transform generator;
    public SplinePositioner nearestObstacle;
    public float detectDistance = 45f;
    private C1P10_playerControls playerControls;
    private SplineFollower splineFollower;
    bool wait;
    public bool move = true;
    /// <summary>
    /// The randomNumber of the last obstacle picked, so that the next scan passes over that
    /// obstacle.
    /// </summary>
    int randomNumber;
    /// <summary>
    /// Stops Death from being called more than once.
    /// </summary>
    bool alive = true;

    // Use this for initialization
    void Start()
    {
        player = transform.GetChild(0).gameObject;
        generator = transform.parent;
        StartCoroutine(Check(0.1f));
        playerControls = FindObjectOfType<C1P10_playerControls>();
        splineFollower = GetComponent<SplineFollower>();
    }

    // Update is called once per frame
    void Update()
    {
        // Check keeps wait set for its _time after each pick, so the rival looks for the nearest
        // wall at most once every 0.1 s while moving.
        if (!wait && move)
            StartCoroutine(Check(0.1f));

        if (move)
        {
            // Example: margin 3 and currentDoor -1 move the model toward x = -3 at speed units per
            // second, keeping y and z.
            player.transform.localPosition = Vector3.MoveTowards(player.transform.localPosition, new Vector3(margin * currentDoor, player.transform.localPosition.y, player.transform.localPosition.z), speed * Time.deltaTime);
        }

        if (alive)
            if ((splineFollower.result.percent + splineFollower.computer.Travel(0, 5f, Dreamteck.Splines.Spline.Direction.Forward)) < playerControls.splineFollower.result.percent)
            {
                alive = false;
                Death();
            }
    }

    private void LateUpdate()
    {
        if (move)
            player.transform.localPosition = new Vector3(Mathf.Clamp(player.transform.localPosition.x, margin * -1, margin * 1), player.transform.localPosition.y, player.transform.localPosition.z);
    }

    IEnumerator Check(float _time)
    {
        wait = true;
        double currentPercent = GetComponent<SplineFollower>().result.percent;
        SplinePositioner chosenObstacle = null;
        for (int i = 0; i < generator.childCount; i++)
        {
            if (generator.GetChild(i).GetComponent<ObstacleDoor>())
            {
                if (generator.GetChild(i).GetComponent<ObstacleDoor>().randomNumber != randomNumber)
                {
                    double obstaclePercent = generator.GetChild(i).GetComponent<SplinePositioner>().result.percent;
                    if (chosenObstacle)
                    {
                        double chosenObstaclePercent = chosenObstacle.result.percent;
                        if (_Check(currentPercent, obstaclePercent, chosenObstaclePercent))
                        {
                            // The percent gap times the spline length gives a world distance. A
                            // gap of 0.02 on a 2000-unit spline is 40, which is inside a
                            // detectDistance of 45.
                            if ((obstaclePercent - currentPercent) * generator.GetChild(i).GetComponent<SplinePositioner>().computer.CalculateLength(0, 1, 1) <= detectDistance)
                            {
                                chosenObstacle = generator.GetChild(i).GetComponent<SplinePositioner>();
                            }
                        }
                    }
                    else
                    {
                        // With no pick yet, the large upper bound lets any obstacle ahead pass the
                        // closeness test.
                        if (_Check(currentPercent, obstaclePercent, 999999))
                        {
                            if ((obstaclePercent - currentPercent) * generator.GetChild(i).GetComponent<SplinePositioner>().computer.CalculateLength(0, 1, 1) <= detectDistance)
                            {
                                chosenObstacle = generator.GetChild(i).GetComponent<SplinePositioner>();
                            }
                        }
                    }
                }
            }
        }

        nearestObstacle = chosenObstacle;
        if (nearestObstacle)
        {
            randomNumber = nearestObstacle.GetComponent<ObstacleDoor>().randomNumber;
            currentDoor = nearestObstacle.GetComponent<ObstacleDoor>().door[Random.RandomRange(0, nearestObstacle.GetComponent<ObstacleDoor>().door.Length)];
        }
        yield return new WaitForSeconds(_time);
        wait = false;
        yield break;
    }

    public void Death(bool final = false)
    {
        FindObjectOfType<Generator>().DecreaseSceneCompetitors();
        Destroy(gameObject);
    }

    bool _Check(double targetPercent, double currentObstaclePercent, double chosenObstaclePercent)
    {
        // True only when the obstacle is strictly ahead of targetPercent and nearer than the
        // current pick.
        if (Max(0, currentObstaclePercent - targetPercent) > 0 && (currentObstaclePercent < chosenObstaclePercent))
            return true;

        return false;
    }

    double Max(double a, double b)
    {
        if (a > b)
            return a;

        return b;
    }

    double Min(double a, double b)
    {
        if (a < b)
            return a;

        return b;
    }
}
