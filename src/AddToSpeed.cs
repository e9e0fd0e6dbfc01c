/*
 * On start, places the object at a random local X between positionX.from and positionX.to, keeping
 * Y and Z.
 */
using UnityEngine;

public class AddToSpeed : MonoBehaviour
{
    public float speed;
    public float toOriginTime;

    public FromTo positionX;

    private void Start()
    {
        transform.localPosition = new Vector3(Mathf.Lerp(positionX.from, positionX.to, Random.Range(0.0f, 1.0f)), transform.localPosition.y, transform.localPosition.z);
    }
    void Update()
    {

    }
}
