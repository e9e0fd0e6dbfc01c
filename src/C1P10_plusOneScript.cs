/*
 * Shows a floating score label that rises from startPos to endPos while colorScale counts from 1
 * to 0, then credits the game manager with the pending amount. AddScore stores the amount and
 * calls PlusOneEffect, which resets the position and fade. While no effect is running and the
 * target follower's followSpeed is positive, Update restarts the effect with an amount of 1, so
 * score keeps building while the kart moves.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class C1P10_plusOneScript : MonoBehaviour {

    public RectTransform _transform;
    public Text scoreText;
    Vector3 startPos = new Vector3(-16f, 0f, 0f);
    Vector3 endPos = new Vector3(-16f, 300f, 0f);
    private bool playEffect;
    private float colorScale = 1f;
    
    public int currentScoreToAdd = 1;
    private SIREN_gameManager_V1 gameManager;
    private C1P10_playerControls playerScript;
    public Dreamteck.Splines.SplineFollower target;

    void Start()
    {
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<SIREN_gameManager_V1>();
        playerScript = GameObject.Find("Player Kart").GetComponent<C1P10_playerControls>();
    }

    public void AddScore(int scoreToAdd = 1) {
        currentScoreToAdd = scoreToAdd;
        PlusOneEffect();
    }

    public void PlusOneEffect() {
        // An amount of 1 shows only a blank space, and larger amounts show as "+N", e.g. "+3".
        if (currentScoreToAdd > 1){
            scoreText.text = "+" + currentScoreToAdd;
        }
        else{
            scoreText.text = " ";
        }
        _transform.localPosition = startPos;
        colorScale = 1f;
        playEffect = true;
    }

    void Update() {
        if (playEffect) {
            _transform.localPosition = Vector3.MoveTowards(_transform.localPosition, endPos, 1024f*Time.deltaTime);
            // The 300-unit rise at 1024 per second takes about 0.29 s, while the fade at 2 per
            // second takes 0.5 s, so colorScale decides when the effect ends.
            colorScale = Mathf.MoveTowards(colorScale, 0f, 2f * Time.deltaTime);
            if (colorScale == 0f){
                // Exact comparisons hold because MoveTowards lands exactly on its target.
                if (_transform.localPosition.y == endPos.y) {
                    playEffect = false;
                    scoreText.text = string.Empty;
                    gameManager.AddToScore(currentScoreToAdd);
                    // Resetting to 1 makes the next default restart add a single point.
                    currentScoreToAdd = 1;
                }
            }
            
        }
        else if (target.followSpeed > 0f)
        {
            AddScore();
        }
    }

}
