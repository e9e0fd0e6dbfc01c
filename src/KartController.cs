/*
 * Handles a kart's collisions during a run: obstacle deaths, competitor kills and score, timed
 * speed boosts, level completion and ramp tilt. Finishing a level reports analytics progression,
 * advances the saved "CL" level and stops the player's spline follower. A coroutine then waits for
 * the follower to stop, has RoadGenerator build the next road and gives control back. FixedUpdate
 * runs the frame Animator only while the follower is stopped, and LateUpdate pins the kart's local
 * height and depth.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GameAnalyticsSDK;
public class KartController : MonoBehaviour
{
    public C1P10_playerControls playerControls;
    public ParticleSystem kartImpact;
    public float speedReduceRate;
    public GameObject levelPassed;
    public Text levelPassedText;
    public GameObject inGame;
    public Animator frameAnimator;
    bool animateFrame;
    public GameObject rewardText;
    public GameObject plusText;
    /// <summary>
    /// When false, Obstacle triggers are ignored and the kart cannot die.
    /// </summary>
    public bool obstacle;
    public Text killText;
    public Text gameOverKillText;
    public Camera mainCamera;
    SIREN_gameManager_V1 gameManager;
    public AnimationCurve animationCurve;
    public Vector3 upOffsetPos;
    Vector3 startPos;
    public Vector3 upOffsetRot;
    public float time;

    bool check = true;
    /// <summary>
    /// Mirrors frameAnimator.enabled so the Animator is only toggled when its state must change.
    /// </summary>
    bool animatorEnabled = true;
    /// <summary>
    /// Counts ToOrigin calls; the parity of this count picks that coroutine's starting angle.
    /// </summary>
    int toOriginCalls = 1;
    bool rotate = true;
    void Start()
    {
        startPos = transform.localPosition;
        gameManager = GameObject.FindObjectOfType<SIREN_gameManager_V1>();
    }
    bool _levelPassed;
    int killedKarts = 0;
    int competitor = 0;
    bool IsLevelPassed = false;
    void FixedUpdate()
    {
        if (_levelPassed)
        {
        }


        // StartCoroutine runs Check up to its first yield at once, so check is already false when
        // this returns and the animator is re-examined about every 0.3 s, not every physics step.
        if (check)
        {
            if (playerControls.splineFollower.followSpeed == 0)
            {
                if (!animatorEnabled)
                {
                    animatorEnabled = true;
                    frameAnimator.enabled = true;
                }
            }
            else
            {
                if (animatorEnabled)
                {
                    animatorEnabled = false;
                    frameAnimator.enabled = false;
                }
            }
            StartCoroutine(Check(0.3f));
        }
    }

    IEnumerator Check(float _time)
    {
        check = false;
        yield return new WaitForSeconds(_time);
        check = true;

    }

    void OnTriggerEnter(Collider collider)
    {
        // Each branch tests one tag, so a collider enters at most one of them. A fatal hit stops
        // the follower and reports Fail for level CL+1 with the current score.
        if (collider.gameObject.tag == "Obstacle" && obstacle)
        {
            playerControls.splineFollower.followSpeed = 0f;
            playerControls.playing = false;
            playerControls.Death(collider.gameObject);

            collider.gameObject.GetComponent<ObstacleController>()._Destroy();
            GameManager.Instance.NewProgression(GAProgressionStatus.Fail, (PlayerPrefs.GetInt("CL") + 1).ToString(), gameManager.score);

        }
        if (collider.gameObject.tag == "Competitor")
        {
            killedKarts++;
            killText.text = "Kill: " + killedKarts;
            gameOverKillText.text = "Kill: " + killedKarts;
            GameObject plus = Instantiate(plusText, GameObject.Find("UI").transform);

            Vector3 screenPoint = mainCamera.WorldToScreenPoint(collider.transform.position);

            plus.SetActive(true);

            // The popup's anchored position takes the screen point's pixel x and y; its depth is
            // dropped.
            plus.GetComponent<RectTransform>().anchoredPosition = new Vector2(screenPoint.x, screenPoint.y);

            plus.GetComponent<DestroyByTime>()._Destroy();


            // Pushes the competitor using this kart's lateral position and current speed, then
            // awards 100 points.
            collider.gameObject.GetComponent<CompetitorCollision>().Move(transform.localPosition.x, playerControls.splineFollower.followSpeed);

            GameObject.FindObjectOfType<SIREN_gameManager_V1>().AddToScore(100);
            competitor++;
        }
        if (collider.gameObject.tag == "AddToSpeed")
        {
            // The boost is undone by its negation later: speed 5 with toOriginTime 2 gives
            // SetMoreSpeed(5) now and SetMoreSpeed(-5) two seconds on.
            playerControls.SetMoreSpeed(collider.gameObject.GetComponent<AddToSpeed>().speed);
            StartCoroutine(AddToSpeed(collider.gameObject.GetComponent<AddToSpeed>().toOriginTime, -1f * collider.gameObject.GetComponent<AddToSpeed>().speed));
        }
        // IsLevelPassed blocks repeat Final hits until CheckIsLevelPassed clears it 5 s later.
        // Complete is reported before LevelPassed bumps CL, so CL 2 reports level 3.
        if (collider.gameObject.tag == "Final" && !IsLevelPassed)
        {
            IsLevelPassed = true;
            GameManager.Instance.NewProgression(GAProgressionStatus.Complete, (PlayerPrefs.GetInt("CL") + 1).ToString(), gameManager.score);
            LevelPassed();
            StartCoroutine(CheckIsLevelPassed());
        }

        if (collider.gameObject.tag == "Upward")
        {
        }
    }

    IEnumerator CheckIsLevelPassed()
    {
        yield return new WaitForSeconds(5f);
        IsLevelPassed = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Upward")
        {
            // Snaps the pitch to -22 degrees on contact; OnCollisionExit eases it back.
            transform.localEulerAngles = new Vector3(-22f, 0f, 0f);
            rotate = false;
        }

    }
    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "Upward")
        {

            StartCoroutine(ToOrigin(1f));
        }
    }

    IEnumerator ToOrigin(float _time)
    {
        float t = 0f;
        
        // Calls alternate: odd-numbered calls start from the current tilt, even-numbered calls
        // from -22. localEulerAngles.x reads back in the range 0..360, so 338 is read as -22.
        float x = -22f;
        if (toOriginCalls % 2 > 0)
        {
            x = transform.localEulerAngles.x;
            if (x > 180f)
            {
                x -= 360f;
            }
        }

        toOriginCalls++;
        Debug.Log(transform.localEulerAngles.x);

        while (t < _time)
        {
            // Eases the pitch linearly to zero over _time seconds, one step per frame: from -22
            // with _time 1, at t 0.5 the pitch is -11.
            transform.localEulerAngles = new Vector3(Lerp(x, 0f, Mathf.Clamp01(t / _time)), 0f, 0f);
            t += Time.deltaTime;
            yield return null;
        }

    }
    float Lerp(float value1, float value2, float percent)
    {
        // Unclamped linear interpolation; callers clamp percent.
        return (value2 * percent) + (value1 * (1.0f - percent));
    }
    /// <summary>
    /// Points in front of the camera plane come back unchanged. Others lose 1.01 times their offset
    /// along the camera's forward axis: camera at the origin facing +z, point (1,0,-2) becomes
    /// (1,0,0.02).
    /// </summary>
    Vector3 calculateWorldPosition(Vector3 position, Camera camera)
    {
        Vector3 cameraPlaneNormal = camera.transform.forward;
        Vector3 phi = position - camera.transform.position;

        float dotCameraToPoint = Vector3.Dot(cameraPlaneNormal, phi.normalized);

        if (dotCameraToPoint <= 0)
        {
            float dotCameraNormalToPhi = Vector3.Dot(cameraPlaneNormal, phi);
            Vector3 phiProjOnCameraPlaneNormal = cameraPlaneNormal * dotCameraNormalToPhi * 1.01f;

            position = camera.transform.position + (phi - phiProjOnCameraPlaneNormal);
        }
        return position;
    }
    void LateUpdate()
    {
        // Runs after the frame's movement: local y is kept at 0.5 or more and local z forced to 0.
        transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Clamp(transform.localPosition.y, 0.5f, Mathf.Infinity), 0f);
    }
    void Update()
    {
    }

    IEnumerator AddToSpeed(float _time, float speed)
    {
        yield return new WaitForSeconds(_time);
        playerControls.SetMoreSpeed(speed);
    }

    void LevelPassed()
    {
        _levelPassed = true;
        // Switching the text off around the text and 'Out' changes makes its Animator start over;
        // InverseAnimator sets 'Out' a second later.
        levelPassedText.gameObject.SetActive(false);
        levelPassedText.text = "Level " + (PlayerPrefs.GetInt("CL") + 1) + " Passed";
        levelPassedText.GetComponent<Animator>().SetBool("Out", false);
        levelPassedText.gameObject.SetActive(true);
        StartCoroutine(InverseAnimator());
        // CL is bumped after the text is built, so with CL 2 the text reads Level 3 and the
        // following Start progression is for level 4.
        PlayerPrefs.SetInt("CL", PlayerPrefs.GetInt("CL") + 1);
        playerControls.playing = false;
        playerControls.touch = false;
        playerControls.splineFollower.followSpeed = 0f;
        // Follower speed is already 0 here, so _LevelPassed goes straight to its 0.1 s wait.
        StartCoroutine(_LevelPassed());
        playerControls.SetMaxSpeed();
        GameObject.FindObjectOfType<EnviromenetController>().UpdateEnviroment();
        GameManager.Instance.NewProgression(GAProgressionStatus.Start, (PlayerPrefs.GetInt("CL") + 1).ToString(), 0);

    }
    IEnumerator InverseAnimator(float _time = 1f)
    {
        yield return new WaitForSeconds(_time);
        levelPassedText.GetComponent<Animator>().SetBool("Out", true);
    }
    IEnumerator _LevelPassed()
    {
        while (playerControls.splineFollower.followSpeed > 0)
        {
            yield return 0;
        }
        yield return new WaitForSeconds(0.1f);
        GameObject.FindObjectOfType<RoadGenerator>().GenerateNewLevelRoad();

        playerControls.playing = true;
        playerControls.touch = true;
        yield return new WaitForSeconds(2f);
        _levelPassed = false;
    }
}
