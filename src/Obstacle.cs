using UnityEngine;

/// <summary>
/// Holds two values only; Start and Update do nothing.
/// </summary>
public class Obstacle : MonoBehaviour
{
    public int spawningSequance = 0;
    public int mySpawner = 99;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
