using UnityEngine;

/// <summary>
/// Only holds per-obstacle values set in the Inspector. Its methods do nothing.
/// </summary>
public class ObstacleNew : MonoBehaviour
{
    public OstaclesType type;
    public float addToSpeed;
    public float upwardAngle;
    public float upwardAngleToOriginTime;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
