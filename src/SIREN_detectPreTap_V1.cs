/*
 * Handles the tap that starts, resumes or restarts a run. A revive resumes the spline followers
 * and the generator directly; otherwise the first tap enables the followers and hides the tutorial
 * objects, and each accepted tap goes to the game manager. Taps count only while bufferTime is
 * set, which BufferTime sets after 0.125 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SIREN_detectPreTap_V1 : MonoBehaviour
{
    #region Variables

    public Transform _tapToContinue;
    public Text tapToRestartText;
    private SIREN_gameManager_V1 gameManager;
    bool bufferTime = false;
    public Dreamteck.Splines.SplineFollower[] splineFollower;
    public C1P10_generatorScript generatorScript;
    public GameObject tapToPlay;
    public GameObject slidingFingerTut;
    public GameObject raceStart;

    float pingPongScale, colorScale;
    #endregion

    /// <summary>
    /// True until the first accepted tap; after that, each re-enable shows the tap-to-continue
    /// prompt.
    /// </summary>
    private bool firstEnable = true;
    public bool startTap = true;
    #region Monobehaviours

    // Use this for initialization
    void Start()
    {
        // Expects an object tagged "Game Manager" carrying SIREN_gameManager_V1 when Start runs.
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<SIREN_gameManager_V1>();
        BaseGameManager<AdsManager>.GetInstance();
    }

    void OnEnable()
    {
        if (!firstEnable)
        {
            _tapToContinue.gameObject.SetActive(true);
        }

        bufferTime = false;
        StartCoroutine(BufferTime());
        bufferTime = true;

    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0) && bufferTime)
        {
        }
    }

    #endregion
    public void TapToPlayOrContinue()
    {
        var controls = GameObject.Find("Player Kart").GetComponent<C1P10_playerControls>();
        // A revive skips the buffer check and never reaches the game manager.
        if (controls.IsRevive())
        {
            activateSplineFollower();
            generatorScript.enabled = true;
            controls.ContinuePlaying();
            tapToPlay.SetActive(false);
            return;
        }
        if (bufferTime)
        {
            // Only the first tap enables the followers, clears startTap and hides the tap-to-play
            // and finger tutorial objects; the game manager then decides between starting and
            // reloading.
            if (firstEnable)
            {
                activateSplineFollower();
                startTap = false;
                tapToPlay.SetActive(false);
                slidingFingerTut.SetActive(false);
                firstEnable = false;
            }
            gameManager.TapToPlayOrRestart();
        }

    }
    /// <summary>
    /// Sets every follower to the flag and passes the same flag to the player's pause display; the
    /// kart is looked up by name on each call.
    /// </summary>
    public void activateSplineFollower(bool _enabled = true)
    {
        for (int i = 0; i < splineFollower.Length; i++)
        {
            splineFollower[i].enabled = _enabled;
        }
        var controls = GameObject.Find("Player Kart").GetComponent<C1P10_playerControls>();
        controls.DispalyPause(_enabled);
    }
    public void SetSplineFollowerSpedd(float _speed)
    {
        for (int i = 0; i < splineFollower.Length; i++)
        {
            splineFollower[i].followSpeed = _speed;
        }
    }
    IEnumerator BufferTime()
    {
        yield return new WaitForSeconds(0.125f);
        bufferTime = true;
    }
}
