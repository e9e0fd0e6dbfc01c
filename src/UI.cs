using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches between the in-game panel and the game-over panel. The score, best and kill texts are
/// written by SIREN_gameManager_V1 and KartController.
/// </summary>
public class UI : MonoBehaviour
{
    public GameObject inGame;
    public GameObject gameOver;

    public Text gameOverScore;
    public Text gameOverBestScore;
    public Text inGameBestScore;

    public void GameOver()
    {
        inGame.SetActive(false);
        gameOver.SetActive(true);
    }

    /// <summary>
    /// Called once a rewarded video has been watched: back to the in-game panel, and the kart goes on.
    /// </summary>
    public void Revive()
    {
        gameOver.SetActive(false);
        inGame.SetActive(true);
        FindObjectOfType<C1P10_playerControls>().Revive();
    }
}
