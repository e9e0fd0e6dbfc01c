/*
 * Slides a finger graphic sideways at 256 units per second toward a random x between -528 and 528.
 * A coroutine picks a new target every 1 to 2.5 seconds, and arriving early picks one at once.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(RectTransform))]
public class C1P10_slidingFingerScript : MonoBehaviour {

    public RectTransform _finger;
    float nextPos = 528f;

    void Start() {
        StartCoroutine(RandomNextPos());
    }

    void Update() {
        _finger.localPosition = Vector3.MoveTowards(_finger.localPosition, new Vector3(nextPos, _finger.localPosition.y, 0f), 256f * Time.deltaTime);
        if (_finger.localPosition.x == nextPos) {
            // Stopping first keeps more than one picking chain from running.
            StopAllCoroutines();
            StartCoroutine(RandomNextPos());
        }
    }

    IEnumerator RandomNextPos() {
        // The integer Range excludes 529, so the largest target is 528.
        nextPos = Random.Range(-528, 529);
        yield return new WaitForSeconds(Random.Range(1f, 2.5f));
        StartCoroutine(RandomNextPos());
    }

}
