/*
 * Builds and extends a Dreamteck spline road procedurally. Awake lays startCount straight points,
 * then GenerateLevel appends a level-scaled number of points: random sideways offsets on
 * alternating sides or, every few points, a centred height step, some marked by color for
 * CheckAllPointsForClip. GenerateNewLevelRoad only sets a flag; LateUpdate then keeps the last
 * newRoadStaticPoints points, regenerates from them, re-projects the target follower and restarts
 * the Generator. LateUpdate also moves the mesh clip window around the main player at most once
 * per meshUpdateRate seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dreamteck.Splines;

public class RoadGenerator : MonoBehaviour
{

    int up;
    public FromToInt pointsRef;
    public int levelRef;
    public float amplitudeXmin;
    public float amplitudeXmax;
    public float amplitudeZmin;
    public float amplitudeZmax;
    public float amplitudeYmin;
    public float amplitudeYmax;
    public float startX;
    public int startCount;
    public int count;
    public int minUp;
    public int maxUp;
    /// <summary>
    /// Next point's z; never reset, so a new level road keeps extending past the kept points.
    /// </summary>
    float z;
    SplineResult[] results;

    public float minClipDistance;
    public float maxClipDistance;


    SplineComputer computer;
    SplinePoint[] points;
    SplineMesh splineMesh;

    float distance;


    float distanceMainPlayer;
    float startLength;

    int level;
    float levelLerp;

    public int[] upPoints;
    public GameObject generator;
    float _distanceMainPlayer;
    float time;
    int _t;
    public SplineFollower target;
    public float[] pointsDistances;
    private void Awake()
    {
        if (GetComponent<SplineComputer>() != null)
        {
            computer = GetComponent<SplineComputer>();
            splineMesh = GetComponent<SplineMesh>();
            points = computer.GetPoints(SplineComputer.Space.World);
            SplinePoint rootPoint = points[0];
            points = new SplinePoint[startCount];
            for (int p = 0; p < startCount; p++)
            {
                points[p] = rootPoint;
                // Start points take the first existing point's settings and advance z by
                // amplitudeZmin: startCount 3 with amplitudeZmin 10 gives z 0, 10, 20 on the first
                // build.
                points[p].position = new Vector3(startX, transform.localPosition.y, z);
                z += amplitudeZmin;
            }
            computer.SetPoints(points, SplineComputer.Space.World);

            GenerateLevel();
            UpdateChannelCount();

            GetComponent<SplineComputer>().precision = 0.97;
        }
        up = maxUp;
    }
    
    // Use this for initialization
    void Start()
    {
    }
    void GenerateLevel()
    {
        // CL is clamped to 0..levelRef and mapped linearly onto pointsRef: from 20, to 60,
        // levelRef 10 and CL 5 give Generate(40), which adds 39 points since recursion stops at 1.
        int _level = Mathf.Min(Mathf.Max(PlayerPrefs.GetInt("CL"), 0), levelRef);
        float _lerp = Mathf.Lerp(pointsRef.from, pointsRef.to, (float)_level / levelRef);

        Generate(Mathf.FloorToInt(_lerp));

        CheckAllPointsForClip();
    }

    void CheckAllPointsForClip()
    {
        SplinePoint[] _points = computer.GetPoints(SplineComputer.Space.World);
        for (int p = 1; p < _points.Length - 1; p++)
        {
            // (0.5, 0, 0) marks a height step from AddPoint; its neighbours turn black before and
            // red after. A marker directly after another is turned red first and so is not
            // processed.
            if (_points[p].color.g == 0f && _points[p].color.r == 0.5f)
            {
                _points[p - 1].color.b = 0f;
                _points[p - 1].color.g = 0f;
                _points[p - 1].color.r = 0f;
                _points[p + 1].color.b = 0f;
                _points[p + 1].color.g = 0f;
                _points[p + 1].color.r = 1f;
            }
        }
        computer.SetPoints(_points, SplineComputer.Space.World);
        computer.Rebuild();
        points = _points;
    }

    void FixedUpdate()
    {
    }


    IEnumerator Inverse()
    {
        updateMesh = false;
        // Throttles LateUpdate's UpdateMesh to once per meshUpdateRate seconds.
        yield return new WaitForSeconds(meshUpdateRate);

        updateMesh = true;
    }
    float side = 1f;
    float NextSide()
    {
        side = side * -1f;

        return side;
    }
    bool _up = true;
    bool clipMesh = true;
    void AddPoint(int remain)
    {

        int heightChange = 0;
        // Counts down points to the next height step, then rerolls from minUp to maxUp - 1.
        up--;

        if (up < 1)
        {
            heightChange = 1;
            up = Random.Range(minUp, maxUp);
        }
        SplinePoint[] _points = new SplinePoint[points.Length + 1];
        points.CopyTo(_points, 0);
        _points[_points.Length - 1] = points[points.Length - 1];

        // Height steps sit at x 0 and rise by amplitudeYmin or amplitudeYmax, alternating through
        // _up; other points keep the base height and swing sideways, the first to negative x.
        int sideways = heightChange == 1 ? 0 : 1;
        _points[_points.Length - 1].position = new Vector3(Mathf.Lerp(amplitudeXmin, amplitudeXmax, Random.Range(0f, 1f)) * NextSide()*sideways,
           transform.localPosition.y + (_up ? amplitudeYmin : amplitudeYmax) * heightChange, z);

        if (heightChange == 1)
        {
            if (_up)
            {
                heightChange = 0;
            }
            else
            {
                // Only amplitudeYmax steps get the marker; amplitudeYmin steps keep the color
                // copied from the previous last point.
                _points[_points.Length - 1].color = new Color(0.5f, 0, 0, 1f);
            }
            _up = !_up;
        }
        else
        {
            _points[_points.Length - 1].color = new Color(1, 1, 1, 1f);
        }
        z += Mathf.Lerp(amplitudeZmin, amplitudeZmax, Random.Range(0f, 1f));

        computer.SetPoints(_points, SplineComputer.Space.World);
        computer.Rebuild();

        points = _points;
        UpdateChannelCount();
    }

    void ClipObstaclesDistance(bool b = false)
    {
    }

    void Generate(int c)
    {
        if (c > 1)
        {
            AddPoint(c);
            Generate(c - 1);
        }
    }

    bool generateNew = false;

    public void GenerateNewLevelRoad()
    {
        generateNew = true;
    }

    public int newRoadStaticPoints;

    Vector3 targetPosition;

    bool fixTargetPercent = false;
    void _GenerateNewLevelRoad()
    {
        generateNew = false;

        splineMesh.autoUpdate = false;

        foreach (Transform child in generator.transform)
        {
            Destroy(child.gameObject);
        }
        generator.SetActive(false);
        targetPosition = target.result.position;

        SplinePoint[] _splinePoints = new SplinePoint[newRoadStaticPoints];

        for (int j = 0; j < newRoadStaticPoints; j++)
        {
            // Keeps the last newRoadStaticPoints points in order: 40 points with 3 kept gives
            // indices 37, 38, 39.
            _splinePoints[j] = computer.GetPoint(computer.pointCount - (newRoadStaticPoints - j), SplineComputer.Space.World);
        }

        computer.SetPoints(_splinePoints, SplineComputer.Space.World);

        points = _splinePoints;
        GenerateLevel();
        // Re-projection waits for the next LateUpdate, where fixTargetPercent is checked before
        // generateNew.
        fixTargetPercent = true;
        autoUpdate = true;
        StartCoroutine(_AutoUpdate());
        generator.SetActive(true);
    }
    bool autoUpdate = false;
    public float meshUpdateRate;
    void LateUpdate()
    {
        if (fixTargetPercent)
        {
            fixTargetPercent = false;
            // Projects the stored world position across the whole new spline; the same percent
            // becomes the player controls' startPercent.
            target.SetPercent(computer.Project(targetPosition, 3, 0.0, 1.0), false);
            GameObject.FindObjectOfType<C1P10_playerControls>().startPercent = computer.Project(targetPosition, 3, 0.0, 1.0);
            generator.GetComponent<Generator>().StartCoroutine(generator.GetComponent<Generator>()._Start(1f));
        }

        if (generateNew)
            _GenerateNewLevelRoad();

        _distanceMainPlayer = distanceMainPlayer;

        if (updateMesh)
        {
            UpdateMesh();
            StartCoroutine(Inverse());
        }
    }


    IEnumerator _AutoUpdate()
    {
        if (autoUpdate)
        {
            yield return new WaitForSeconds(1.5f);
            // Mesh auto-update resumes 1.5 s after the rebuild.
            splineMesh.autoUpdate = true;
            splineMesh.Rebuild(true);
            UpdateMesh();
            autoUpdate = false;
        }
    }
    void UpdateChannelCount()
    {

    }

    public void SetMaxPosition(float _distance, bool isMainPlayer = false)
    {
        // distance only grows, while the main player's distance is overwritten on every report.
        if (_distance > distance)
        {
            distance = _distance;
        }
        if (isMainPlayer)
        {
            distanceMainPlayer = _distance;
        }

        UpdateRoad();
    }

    void UpdateMesh()
    {
        // Clip window runs from distanceMainPlayer + minClipDistance to distanceMainPlayer +
        // maxClipDistance: min -20, max 100 and distance 50 give 30 to 150 units; below 20 units
        // clipFrom stays at the start.
        GetComponent<SplineMesh>().clipFrom = GetComponent<SplineComputer>().Travel(0.0, distanceMainPlayer > Mathf.Abs(minClipDistance) ? distanceMainPlayer + minClipDistance : 0f, Spline.Direction.Forward);
        GetComponent<SplineMesh>().clipTo = GetComponent<SplineComputer>().Travel(0.0, distanceMainPlayer + maxClipDistance, Spline.Direction.Forward);
    }


    bool updateMesh = true;
    void UpdateRoad()
    {

    }
}
