/*
 * When a collider tagged MainPlayer enters this trigger, it waits one second and then activates
 * inGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartScreenController : MonoBehaviour
{

    public GameObject inGame;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "MainPlayer")
        {
            // Each matching entry starts its own coroutine, so repeated entries only activate
            // inGame again.
            StartCoroutine(ShowScoreText());
        }
    }

    IEnumerator ShowScoreText()
    {
        yield return new WaitForSeconds(1);
        inGame.SetActive(true);
    }
}
