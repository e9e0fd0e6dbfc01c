using UnityEngine;

public class DestroyByTime : MonoBehaviour
{

    /// <summary>
    /// Delay in seconds passed to Destroy; zero removes the object at the end of the current frame.
    /// </summary>
    public float timeToDestroy;

    void Start()
    {
        
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "MainPlayer")
        {
            /* Decrease number of maximum possible objects on the scene */
            FindObjectOfType<Generator>().DecreaseSceneMaxObstacles();

            // The obstacle lingers for timeToDestroy seconds after the player touches it.
            Destroy(this.gameObject, timeToDestroy);
        }
    }

    /// <summary>
    /// Schedules the same delayed removal without lowering the generator's obstacle limit.
    /// </summary>
    public void _Destroy()
    {
        Destroy(this.gameObject, timeToDestroy);
    }
}
