/*
 * Controls a spline follower's speed and keeps a time-based score. Speed ramps up through
 * UpdateSpeed while playing, decays while a collision is flagged and is capped at maxSpeed in
 * LateUpdate. The main camera's field of view widens during large ramps and otherwise drifts back
 * to minCameraFov. Right-click, or a left-click in the top 30% of the screen, reloads scene 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public float speed;
    public float reduceSpeedRate;
    public float minCameraFov;
    public float maxCameraFov;
    public float cameraLerpTime;
    float _cameraLerpTime;
    public float timeToAddScore;
    float _timeToAddScore;
    public Text scoreText;
    public float maxSpeed;
    int score;
    Dreamteck.Splines.SplineFollower splineFollower;
    bool collistionDetected = false;
    public bool mouse;
    public float startDistance = 3f;
    // Use this for initialization

    void Start()
    {
        if (GetComponent<Dreamteck.Splines.SplineFollower>() != null)
        {
            splineFollower = GetComponent<Dreamteck.Splines.SplineFollower>();
            //Set it so that it doesn't move after generation
            splineFollower.followSpeed = 0f;
            // Parks the follower startDistance world units forward from the spline's start.
            splineFollower.SetPercent(splineFollower.computer.Travel(0, startDistance, Dreamteck.Splines.Spline.Direction.Forward), false);
        }
        _cameraLerpTime = cameraLerpTime;
    }
    bool updateSpeed;
    float currSpeed;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(1))
        {
            Application.LoadLevel(0);
        }
        if (collistionDetected)
        {
            splineFollower.followSpeed -= reduceSpeedRate * Time.deltaTime;
        }
        else
        {
            if (mouse && !collistionDetected && splineFollower.followSpeed < speed)
            {
                if (!updateSpeed)
                {
                    currSpeed = splineFollower.followSpeed;
                    // Ramp time scales with the missing fraction of speed: speed 20 at follow
                    // speed 10 gives (10/20)*6 = 3 s.
                    StartCoroutine(UpdateSpeed(((speed - splineFollower.followSpeed) / speed) * 6f, speed));
                }
            }
        }

        if (mouse && !updateSpeed)
        {
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, minCameraFov, cameraLerpTime * Time.deltaTime);
        }

        // Adds one point each time the accumulator reaches timeToAddScore, then restarts it from
        // zero.
        if (_timeToAddScore < timeToAddScore)
        {
            _timeToAddScore += Time.deltaTime;
        }
        else
        {
            score++;
            if (scoreText != null)
            {
                scoreText.text = score.ToString();
            }
            _timeToAddScore = 0f;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // mousePosition.y grows upward from the screen bottom, so this tests the top 30%.
            if (Input.mousePosition.y > Screen.height * 0.7f)
            {
                Application.LoadLevel(0);
            }
        }

    }

    void FixedUpdate()
    {

    }
    void LateUpdate()
    {
        if (splineFollower.followSpeed > maxSpeed)
        {
            splineFollower.followSpeed = maxSpeed;
        }
    }
    public void Play()
    {
        mouse = true;
        splineFollower.followSpeed = speed;
    }
    public void CollistionDetected(bool b)
    {
        collistionDetected = b;
    }

    public IEnumerator UpdateSpeed(float time, float _speed, bool withCamera = true, float ratio = 0.5f, bool cameraRelatedToSpeed = true)
    {
        // The updateSpeed flag lets only one ramp run at a time; calls made during a ramp do
        // nothing.
        if (!updateSpeed)
        {
            updateSpeed = true;
            currSpeed = splineFollower.followSpeed;
            if (_speed > currSpeed)
            {
                float t = 0;
                while (t < time)
                {
                    t += Time.deltaTime;
                    splineFollower.followSpeed = Mathf.Lerp(currSpeed, _speed, Mathf.Clamp01(t / time));
                    // FOV follows only ramps that gain more than 4. With min 60, max 80, speed 20
                    // and a 0-to-20 ramp the target is 80; ratio 0.5 reaches it halfway, giving 70
                    // a quarter of the way in.
                    if (withCamera && _speed - currSpeed > 4f)
                    {
                        Camera.main.fieldOfView = Mathf.Lerp(minCameraFov, minCameraFov + ((maxCameraFov - minCameraFov) * Mathf.Clamp01(cameraRelatedToSpeed ? (_speed - currSpeed) / speed : 1f)),
                        Mathf.Clamp01(t / time / ratio));
                    }
                    yield return 0;
                }
            }
            else
            {
                // A target at or below the current speed is applied at once.
                splineFollower.followSpeed = _speed;
            }
            updateSpeed = false;
        }
    }

}
