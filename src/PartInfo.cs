using UnityEngine;

/// <summary>
/// Data-only component; its Start and Update do nothing.
/// </summary>
public class PartInfo : MonoBehaviour
{

    public Vector3 offset;
    public int type;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
