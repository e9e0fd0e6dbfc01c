/*
 * Moves a kart icon along a UI progress bar: while the followed spline target is moving, its x
 * position is lerped from fromTo.from to fromTo.to by the share of the track covered since the
 * player's start. The label shows the saved "CL" value plus one, and the icon snaps back to the
 * start when that value rises.
 */
using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.UI;

public class UIPath : MonoBehaviour
{
    [SerializeField] public SplineComputer computer; // The spline to follow
    [SerializeField] public SplineFollower target; // The spline target to follow
    [SerializeField] public GameObject kartImage;
    [SerializeField] public FromTo fromTo;

    public Generator generator;

    public Text levelText;
    int level;

    public double startPercent;

    C1P10_playerControls playerControls;

    void Start()
    {
        level = PlayerPrefs.GetInt("CL") + 1;
        levelText.text = "Level " + level;
        playerControls = FindObjectOfType<C1P10_playerControls>();
    }

    void Update()
    {
        if (target != null && kartImage != null && generator != null && target.followSpeed > 0)
        {
            float map = computer.CalculateLength(0, 1, 1);
                      
            // Distance covered since the start, divided by the span from the start to the track
            // end minus generator.lastDistance; e.g. length 100, start 0.1, lastDistance 10 and
            // percent 0.5 give 40/80 = 0.5.
            float val = (float)(target.result.percent - playerControls.startPercent) * map / (map - generator.lastDistance - (float)(playerControls.startPercent * map));

            kartImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.Lerp(
                    fromTo.from,
                    fromTo.to,
                    Mathf.Clamp01(val)
                ), kartImage.GetComponent<RectTransform>().anchoredPosition.y);
        }
    }

    void FixedUpdate()
    {
        // Runs only when the saved level has risen past the one shown.
        if(level < PlayerPrefs.GetInt("CL") + 1)
        {
            level = PlayerPrefs.GetInt("CL") + 1;
            levelText.text = "Level " + level;

            kartImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(fromTo.from,kartImage.GetComponent<RectTransform>().anchoredPosition.y);
        }
    }
}
