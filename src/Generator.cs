/*
 * Lays out a level on a spline computer around the player's SplineFollower. _Start runs after a
 * short delay and sets the obstacle spacing and competitor spacing from the saved level. Update
 * then places one obstacle per frame at growing distances until sceneMaxObstacles attempts are
 * used. It also starts a competitor at most once a second while the player moves and fewer than
 * sceneMaxCompetitors exist. LateUpdate places the final object and the awesome object once the
 * player nears the end. CompetitorController.Death lowers the competitor count through
 * DecreaseSceneCompetitors, which makes room for another spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dreamteck.Splines;
using UnityEngine.UI;

public class Generator : MonoBehaviour
{
    public SplineComputer computer;
    public SplineFollower target;
    /// <summary>
    /// The spacing between obstacles at level 0 (from) and at levelRef or above (to).
    /// </summary>
    public FromTo nextObstacleDistanceRef;
    /// <summary>
    /// The level at which the spacing and competitor ratio reach their final values.
    /// </summary>
    public int levelRef;
    bool test = true;

    [Header("Obstacles")]
    public float startSpawnDistance;
    /// <summary>
    /// The distance along the spline where the next obstacle goes.
    /// </summary>
    float currDistance;
    float _nextObstacleDistance;
    public float sceneMaxObstacles;
    /// <summary>
    /// Counts GenerateObstacle calls against sceneMaxObstacles.
    /// </summary>
    public float _sceneMaxObstacles;
    public GameObject[] obstacles;
    public bool obstacle_randomly;
    /// <summary>
    /// The open range of red values that marks spline points where obstacles are skipped.
    /// </summary>
    public FromTo clipColor;

    [Header("Competitors")]
    public int sceneMaxCompetitors;
    /// <summary>
    /// Counts competitors spawned but not yet removed by Death.
    /// </summary>
    int _sceneMaxCompetitors;
    float _currDistance;
    public GameObject[] competitors;
    public bool competitor_randomly;
    /// <summary>
    /// The last competitor placed; the next one is spaced from it.
    /// </summary>
    SplineFollower currentCompetitorSplineFollower;

    [Header("Final")]
    public GameObject final;
    public float lastDistance;

    public Text obstaclesText;
    public GameObject awesome;
    public float awesomeDistance;
    float competitorsDistanceRatio;
    bool generateFinal = false;
    bool generateCompetitor = true;
    bool generateObstacle = false;
    int obstacleIndex = 0;
    int competitorIndex = 0;
    void Start()
    {
        StartCoroutine(_Start(0.05f));
    }

    public IEnumerator _Start(float _time = 1)
    {
        yield return new WaitForSeconds(_time);
        generateFinal = false;
        // Obstacles start startSpawnDistance beyond the player's current distance along the
        // spline.
        currDistance = (float)(target.result.percent * computer.CalculateLength(0, 1, 1)) + startSpawnDistance;
        int _level = Mathf.Max(PlayerPrefs.GetInt("CL"), 0);
        int level = Mathf.Min(_level, levelRef);
        // Example: a range of 40 to 20, levelRef 10 and level 5 give a spacing of 30, and a
        // competitor ratio of 1.35 on the next line.
        _nextObstacleDistance = Mathf.Lerp(nextObstacleDistanceRef.from, nextObstacleDistanceRef.to, (float)level / levelRef);
        competitorsDistanceRatio = Mathf.Lerp(1.7f, 1f, Mathf.Clamp01((float)level / levelRef));
        _sceneMaxCompetitors = 0; _sceneMaxObstacles = 0;
        generateCompetitor = true;
        generateObstacle = true;
        // GetObstacleIndex advances before returning, so CL 2 with 4 obstacles spawns obstacle 3
        // first.
        obstacleIndex = obstacles.Length > 0 ? _level % obstacles.Length : 0;
        GenerateObstacles();
    }

    public void DecreaseSceneMaxObstacles()
    {
        _sceneMaxObstacles--;
    }

    void GenerateObstacles()
    {
    }
    void Update()
    {
        // Competitors spawn only while the player is moving.
        if (generateCompetitor && target.followSpeed > 0 && _sceneMaxCompetitors < sceneMaxCompetitors )
        {
            StartCoroutine(_GenerateCompetitor());
        }

        if (generateObstacle && _sceneMaxObstacles < sceneMaxObstacles)
        {
            // GenerateObstacle sets the flag again when it ends, giving one obstacle per frame.
            generateObstacle = false;
            GenerateObstacle();
        }
    }


    IEnumerator Test()
    {
        test = false;
        yield return new WaitForSeconds(3);
        Application.LoadLevel(0);
    }

    IEnumerator _GenerateCompetitor()
    {
        // The flag stays off during the wait, so Update cannot start another spawn until this one
        // finishes.
        generateCompetitor = false;
        yield return new WaitForSeconds(1f);
        GenerateCompetitor();
        generateCompetitor = true;
    }

    void LateUpdate()
    {
        if (!generateFinal && target)
        {
            // This amounts to less than twice lastDistance being left. Example: a length of 1000
            // and a lastDistance of 50 trigger once the player passes 900.
            if (target.result.percent * computer.CalculateLength(0, 1, 1) > computer.CalculateLength(0, 1, 1) - (lastDistance * 2))
            {
                generateFinal = true;
                GenerateFinal();
            }
        }
    }

    void GenerateFinal()
    {
        GameObject finalObject = Instantiate(final, transform);
        finalObject.GetComponent<SplinePositioner>().computer = computer;
        finalObject.GetComponent<SplinePositioner>().mode = SplinePositioner.Mode.Distance;
        // The final object sits lastDistance before the end of the spline.
        finalObject.GetComponent<SplinePositioner>().SetDistance(computer.CalculateLength(0, 1, 1) - lastDistance, false);

        GameObject awesomeObject = Instantiate(awesome);
        awesomeObject.GetComponent<SplinePositioner>().computer = computer;
        awesomeObject.GetComponent<SplinePositioner>().mode = SplinePositioner.Mode.Distance;
        awesomeObject.GetComponent<SplinePositioner>().SetDistance(computer.CalculateLength(0, 1, 1) - lastDistance + awesomeDistance, false);
        // The positioner is removed after placement, so the awesome object stays where it was put.
        Destroy(awesomeObject.GetComponent<SplinePositioner>());
    }

    public void DecreaseSceneCompetitors()
    {
        _sceneMaxCompetitors--;
    }

    public void GenerateObstacle()
    {
        // The counter rises even when no obstacle is placed, so near the end the remaining
        // attempts are used up without spawning.
        _sceneMaxObstacles++;
        CheckDistance();
        // Leaves room for one more spacing plus lastDistance. Example: a length of 1000,
        // lastDistance 50 and spacing 30 need currDistance below 920.
        if (obstacles.Length > 0 && currDistance < computer.CalculateLength(0, 1, 1) - (lastDistance + _nextObstacleDistance))
        {
            GameObject go = Instantiate(obstacles[GetObstacleIndex()], transform);
            go.GetComponent<SplinePositioner>().computer = computer;
            go.GetComponent<SplinePositioner>().mode = SplinePositioner.Mode.Distance;
            go.GetComponent<SplinePositioner>().SetDistance(currDistance, false);
            currDistance += _nextObstacleDistance;
        }

        generateObstacle = true;
    }

    void CheckDistance()
    {
        // Samples the spline color at currDistance. Points with zero green and red inside
        // clipColor push the obstacle 10 units further, and the check repeats until a point
        // passes.
        Color _color = computer.Evaluate(computer.Travel(0, currDistance, Spline.Direction.Forward)).color;
        if(_color.g == 0 && _color.r > clipColor.from && _color.r < clipColor.to)
        {
            currDistance += 10;
            CheckDistance();
        }
    }

    public void GenerateCompetitor()
    {
        _sceneMaxCompetitors++;
        // Example: spacing 30 and ratio 1.35 give a gap between 32.4 and 72 units.
        _currDistance = UnityEngine.Random.Range((_nextObstacleDistance * competitorsDistanceRatio) * 0.8f, (_nextObstacleDistance*2 ) * 1.2f);
        GameObject go = Instantiate(competitors[GetCompetitorIndex()], transform);
        // Kept inactive while its spline and percent are set, then activated at the end.
        go.SetActive(false);
        go.GetComponent<SplineFollower>().computer = computer;

        // The first competitor is spaced from the player and later ones from the previous
        // competitor. Unity's == treats a destroyed competitor as null, so the player becomes the
        // reference again.
        if (currentCompetitorSplineFollower == null)
        {
            double travel = target.result.percent + (_currDistance / computer.CalculateLength(0, 1, 1));
            // The competitor must start before the final zone, lastDistance from the end;
            // otherwise Death removes it and undoes the count added above.
            if (travel < ((computer.CalculateLength(0, 1, 1) - lastDistance) / computer.CalculateLength(0, 1, 1)))
            {
                go.GetComponent<SplineFollower>().SetPercent(travel, false);
            }
            else {
                go.GetComponent<CompetitorController>().Death(true);
                return;
            }
        }
        else
        {
            double travel = currentCompetitorSplineFollower.result.percent + (_currDistance / computer.CalculateLength(0, 1, 1));
            if (travel < ((computer.CalculateLength(0, 1, 1) - lastDistance) / computer.CalculateLength(0, 1, 1)))
            {
                go.GetComponent<SplineFollower>().SetPercent(travel, false);
            }
            else
            {
                go.GetComponent<CompetitorController>().Death(true);
                return;
            }
        }

        currentCompetitorSplineFollower = go.GetComponent<SplineFollower>();
        // 85 to 90 percent of the player's maximum speed.
        go.GetComponent<SplineFollower>().followSpeed = FindObjectOfType<C1P10_playerControls>().GetMaxSpeed() * UnityEngine.Random.Range(0.85f, 0.9f);
        go.SetActive(true);
    }

    int GetObstacleIndex()
    {
        if (obstacle_randomly)
        {
            obstacleIndex = Random.Range(0, obstacles.Length);
        }
        else
        {
            // Cycles in order and wraps: with 3 obstacles the index runs 0, 1, 2, 0.
            if (obstacleIndex >= obstacles.Length - 1)
            {
                obstacleIndex = 0;
            }
            else
            {
                obstacleIndex++;
            }
        }

        return obstacleIndex;
    }

    int GetCompetitorIndex()
    {
        if (competitor_randomly)
        {
            competitorIndex = Random.Range(0, competitors.Length);
        }
        else
        {
            if (competitorIndex >= competitors.Length - 1)
            {
                competitorIndex = 0;
            }
            else
            {
                competitorIndex++;
            }
        }
        return competitorIndex;
    }

    static bool Between(float value, float a, float b)
    {
        // True when value lies strictly between a and b, in either order.
        if ((value > a && value < b) || (value < a && value > b))
            return true;

        return false;
    }
}
