/*
 * Shows a countdown of 3, 2 and 1 on the TextMesh, one second apart, then Go!, and sets playing on
 * the first C1P10_playerControls found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartTextController : MonoBehaviour
{
    private TextMesh textMesh;
    // Use this for initialization
    void Start()
    {

        textMesh = GetComponent<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// textMesh is assigned in Start, so this must not run before that.
    /// </summary>
    public void _Start()
    {
        StartCoroutine(Go());
    }

    IEnumerator Go()
    {
        textMesh.text = "3";
        yield return new WaitForSeconds(1);
        textMesh.text = "2";
        yield return new WaitForSeconds(1);
        textMesh.text = "1";
        yield return new WaitForSeconds(1);
        textMesh.text = "Go!";
        FindObjectOfType<C1P10_playerControls>().playing = true;
    }
}
