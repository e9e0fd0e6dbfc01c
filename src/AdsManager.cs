/*
 * Exposes the banner, interstitial and rewarded-video entry points as a game manager that
 * BaseGameManager's GetInstance loads from a prefab of the same name.
 */
using UnityEngine;
using System;




public class AdsManager : BaseGameManager<AdsManager>
{
    private int nbFail;
    private bool isVideoReady = false;
    /// <summary>
    /// A separate static field from the instance that GetInstance caches in the base class.
    /// </summary>
    public static AdsManager instance;

    public AdsManager()
    {
    }

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    public void RequestBanner()
    {
   
    }

    public void DestroyBanner()
    {
    }

    public void RequestInterstitial()
    {
    }

    public void ShowInterstitial()
    {
    }

    public void DestroyInterstitial()
    {
    }


    public void RequestRewardBasedVideo()
    {
    }

    public bool IsVideoReady()
    {
        return false;
    }

    public void ShowVideo()
    {
    }
    /// <summary>
    /// Overload whose callback receives a bool result.
    /// </summary>
    public void ShowVideo(Action<bool> callback)
    {
    }

    public void Death()
    {
    }

}
