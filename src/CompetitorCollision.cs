/*
 * Slides the competitor sideways and turns it when Move is called, and reports to the parent
 * CompetitorController. Move picks the target side and yaw from x, then the coroutine sets the
 * parent SplineFollower speed, sets the controller's move flag to false, blends local X and
 * rotation over 0.18 seconds and finally calls Death(false). Touching a trigger tagged Final calls
 * Death(true) instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CompetitorCollision : MonoBehaviour
{
    public float speedPerCollision;
    /// <summary>
    /// Size of the sideways swing: targets are local X -10 or +10.
    /// </summary>
    private float posX = 10.00f;

    private void Start()
	{
    }

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Final")
		{
            transform.parent.GetComponent<CompetitorController>().Death(true);
		}
	}

	public void Move(float x, float speed)
    {
        float targetX = 0.00f;
        Vector3 rot = Vector3.zero;
        // If x is right of the current local X, head to -10 and yaw -110; otherwise, including x
        // equal, head to +10 and yaw -70.
        if (x > transform.localPosition.x)
		{
            targetX = posX * -1.00f;
            rot = new Vector3(0.0f, -110.00f, 0.0f);
        }
        else
		{
            targetX = posX;
            rot = new Vector3(0.0f, -70.00f, 0.0f);
        }

        StartCoroutine(_Move(0.18f, transform.localPosition.x, targetX, speed, transform.localEulerAngles, rot));
    }

    private IEnumerator _Move(float _time, float x1, float x2, float speed, Vector3 _rot1, Vector3 _rot2)
	{
        transform.parent.GetComponent<CompetitorController>().move = false;
        transform.parent.GetComponent<Dreamteck.Splines.SplineFollower>().followSpeed = speed;
        float t = 0.00f;
        while(t <= _time)
		{
            // Position is written before t advances, so the first frame keeps the start values.
            transform.localPosition = new Vector3(Mathf.Lerp(x1, x2, Mathf.Clamp01(t / _time)), transform.localPosition.y, transform.localPosition.z);
            transform.localEulerAngles = Vector3.Lerp(_rot1, _rot2, Mathf.Clamp01(t / _time));
            t += Time.deltaTime;
            yield return null;
		}

        // Reached once the slide ends.
        transform.parent.GetComponent<CompetitorController>().Death(false);
	}
}
