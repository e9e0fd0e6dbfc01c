/*
 * Sets the skybox and fog color from the saved level CL, wrapping each array: level 5 with 3
 * skyboxes uses skybox 2.
 */
using UnityEngine;

public class EnviromenetController : MonoBehaviour
{
    public Material[] skyboxs;
    public Color[] fogColors;
    void Start()
    {
        UpdateEnviroment();
    }

    public void UpdateEnviroment()
    {
        int _currentLevel = PlayerPrefs.GetInt("CL");
        RenderSettings.skybox = skyboxs[_currentLevel % skyboxs.Length];
        RenderSettings.fogColor = fogColors[_currentLevel % fogColors.Length];
    }
}
