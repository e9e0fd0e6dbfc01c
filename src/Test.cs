using UnityEngine;

public class Test : MonoBehaviour
{

    /// <summary>
    /// Logged once when Start runs.
    /// </summary>
    public string name;
    // Use this for initialization
    void Start()
    {
        Debug.Log(name);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
