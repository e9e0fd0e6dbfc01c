using UnityEngine;

public class ObstacleDoor : MonoBehaviour
{
    public float[] door;
    public int randomNumber;
    public bool debug;
    // Use this for initialization
    void Start()
    {
        // Int Random.Range excludes its maximum, so this value lies in 0..999998.
        randomNumber = Random.Range(0, 999999);

    }

    // Update is called once per frame
    void Update()
    {
        if (debug)
        {
            Debug.Log(GetComponent<Dreamteck.Splines.SplinePositioner>().result.position);
        }

    }

}
