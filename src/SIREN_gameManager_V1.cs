/*
 * Tracks the score and best score, keeps the UI texts current, and reloads the scene on the second
 * tap. At Start the object renames itself gameManagerDDOL; when scene 0 loads again, that renamed
 * instance destroys an object named GameManager and reruns PseudoStart to reset tap state and
 * score. A list of PlayerDescriptor entries can be searched by GameObject instance ID.
 */
using Planes.Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

public class SIREN_gameManager_V1 : MonoBehaviour
{

    /// <summary>
    /// Created in Awake, so RegisterPlayer depends on this object's Awake having run.
    /// </summary>
    public List<PlayerDescriptor> Players { get; private set; }
    private void Awake()
    {
        Players = new List<PlayerDescriptor>();
    }



    #region Variables

    public int score;
    public Text scoreText;
    Text highScoreText = null;
    private GameObject preTapObject;
    public bool startTap = true;
    private bool firstTap = true;

    #endregion

    #region Monobehaviours

    void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so a disabled manager receives no scene-load
        // callbacks.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        // Only the instance renamed in Start reacts, and only for build index 0.
        if (scene.buildIndex == 0 && this.name == "gameManagerDDOL")
        {
            Destroy(GameObject.Find("GameManager"));
            PseudoStart();
        }
    }

    void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private PlayerDescriptor RegisterPlayer(GameObject player, bool isBot)
    {
        PlayerDescriptor playerDescriptor;
        if (isBot)
        {
            playerDescriptor = PlayerDescriptor.GetForBot(player);
        }
        else
        {
            playerDescriptor = PlayerDescriptor.GetForPlayer(player);
        }

        Players.Add(playerDescriptor);

        return playerDescriptor;
    }

    /// <summary>
    /// Linear search by instance ID; an unknown ID logs an error and returns null, so callers must
    /// handle null.
    /// </summary>
    private PlayerDescriptor GetPlayerWithID(int id)
    {
        for (int i = 0, c = Players.Count; i < c; i++)
        {
            if (Players[i].gameObject.GetInstanceID() == id) return Players[i];
        }

        Debug.LogError("Unable to find a player with Id " + id + " !");

        return null;
    }

    // Use this for initialization
    void Start()
    {        
        // PlayerPrefs.GetInt returns 0 when HighScore has never been saved.
        FindObjectOfType<UI>().gameOverBestScore.text = "Best: " + PlayerPrefs.GetInt("HighScore").ToString();
        FindObjectOfType<UI>().inGameBestScore.text = PlayerPrefs.GetInt("HighScore").ToString();
        this.name = "gameManagerDDOL";
        PseudoStart();
    }

    private void PseudoStart()
    {
        startTap = true;
        // Shows the old score; AddToScore below overwrites it.
        scoreText.text = string.Empty + score;
        firstTap = true;
        preTapObject = GameObject.Find("detectPreTap");

        // Starting at -1 and adding 1 sets the score to 0 through AddToScore, so every score text
        // refreshes in one place.
        score = -1;
        AddToScore();
    }

    #endregion

    #region Public callables

    public void TapToPlayOrRestart()
    {
        //if within the Menu scene we just once start the game control
        if (firstTap)
        {
            // The first call only clears firstTap; each later call reloads the active scene by
            // name.
            firstTap = false;
        }

        //if within the Play scene then we restart
        else
        {
            SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
        // startTap is cleared on both branches.
        startTap = false;
    }

    public void AddToScore(int scoreToAdd = 1)
    {
        score+= scoreToAdd;
        FindObjectOfType<UI>().gameOverScore.text = score.ToString();
        scoreText.text = string.Empty + score;
        // A new best is saved as soon as the score passes it, and the best-score texts below read
        // it back.
        if (score > PlayerPrefs.GetInt("HighScore"))
        {
            PlayerPrefs.SetInt("HighScore", score);
        }
        FindObjectOfType<UI>().gameOverBestScore.text = "Best: " + PlayerPrefs.GetInt("HighScore").ToString();
        FindObjectOfType<UI>().inGameBestScore.text = PlayerPrefs.GetInt("HighScore").ToString();
    }
    public void ActivateTapGameObject(bool _active = true, bool isReviveSuccessful = false)
    {
        // Toggles the detectPreTap object found by name in PseudoStart.
        preTapObject.SetActive(_active);
    }

    #endregion

    void InitCallback()
    {
    }

    /// <summary>
    /// Sets timeScale to 0 while hidden and back to 1 when shown, replacing any other timeScale
    /// value.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        } 
    }
}
