using UnityEngine;

public class ObstacleController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Removes the whole obstacle object. Unity destroys it at the end of the current frame.
    /// </summary>
    public void _Destroy()
    {
        Destroy(gameObject);
    }
}
