/*
 * Shows the attached Image on Awake, then destroys its whole GameObject waitTime seconds after
 * Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingBackground : MonoBehaviour
{
    public float waitTime;

    // Use this for initialization
    void Awake()
    {
        GetComponent<Image>().enabled = true;
    }
    void Start()
    {
        StartCoroutine(_Destroy());
    }

    IEnumerator _Destroy()
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);
    }
}
