/*
 * Each left mouse click starts a three-second coroutine that moves the object in world space from
 * pos1 to pos2, eased by positionCurve.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CompetitorAnimation : MonoBehaviour
{
    public AnimationCurve positionCurve;
    public AnimationCurve rotationCurve;

    public Vector3 pos1;
    public Vector3 pos2;
    public Vector3 rot1;
    public Vector3 rot2;

    public bool localPosition;
    public bool localRotation;

	private void Start()
	{
		// With localPosition set, pos1 becomes the world position at start, so the move begins
		// where the object stands.
		if (localPosition)
		{
            pos1 = transform.position;

        }
		if (localRotation)
		{
            rot1 = transform.eulerAngles;
        }
	}
	private void Update()
    {
		if (Input.GetMouseButtonDown(0))
		{
            // A click during a move starts another coroutine, and both write the position each
            // frame.
            StartCoroutine(Move(3.00f, pos1, pos2));
		}
    }

    private IEnumerator Move(float _time, Vector3 _pos1, Vector3 _pos2)
	{
        float t = 0.00f;

        while(t <= _time)
		{
            t += Time.deltaTime;

            // The ratio is clamped, so if the last frame pushes t past _time the curve is read at
            // 1; with _time 3 and t 1.5 it is read at 0.5.
            transform.position = Vector3.Lerp(_pos1, _pos2, positionCurve.Evaluate(Mathf.Clamp01(t / _time)));
            yield return null;
		}
	}
}
