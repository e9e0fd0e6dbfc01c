/*
 * Keeps one persistent manager for the whole run. Start reads the saved level CL, initializes
 * GameAnalytics and logs a level start, creating a stored user id on first launch, then loads
 * banner, interstitial and rewarded video ads. ShowInterstitial shows an ad on every second call
 * that finds one loaded. IsVideoAvailable answers true on alternate loaded checks, starting with
 * true. A rewarded video is reloaded after it fails or closes, and a reward revives the player
 * through UI.Revive.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using GameAnalyticsSDK;
public class GameManager : MonoBehaviour
{
    public int maxLevel;

    /// <summary>
    /// A cached copy of CL, read in Start and written back by LevelIncrement.
    /// </summary>
    private int level;

    public static GameManager Instance;
    private string userId = string.Empty;
    private string sessionId = string.Empty;

    BannerView bannerView;
    InterstitialAd interstitial;
    /// <summary>
    /// Counts loaded calls skipped since the last interstitial was shown.
    /// </summary>
    private int interstitialCounter = 0;

    private RewardBasedVideoAd rewardBasedVideo;
    const string glyphs = "abcdefghijklmnopqrstuvwxyz0123456789";

    /// <summary>
    /// Starts at 1 so that the first loaded check returns true.
    /// </summary>
    private int rewardVideoCounter = 1;
    void Awake()
    {
        // Only the first instance registers and survives scene loads. Later copies, such as the one
        // in a reloaded scene, are destroyed.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        level = PlayerPrefs.GetInt("CL");
        GameAnalytics.Initialize();
        // GetInt returns 0 for a missing key, so FT is 0 only on first launch.
        if (PlayerPrefs.GetInt("FT") == 0)
        {
            PlayerPrefs.SetInt("FT", 1);
            // Equal bounds give a fixed length of 5 characters.
            PlayerPrefs.SetString("UID", RandomString(5, 5));
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level1");
        }
        else
        {
            // CL counts from zero, so CL 2 logs "Level3".
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level" + (PlayerPrefs.GetInt("CL") + 1).ToString());
        }

        // These fields are filled once per run, because the single instance persists across
        // scenes.
        if (Instance.userId == string.Empty && Instance.sessionId == string.Empty)
        {
            Instance.userId = PlayerPrefs.GetString("UID");
            Instance.sessionId = RandomString(7, 7);
        }

        RequestBanner();
        RequestInterstitial();

        // Get the Rewarded Video object instance.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        RequestRewardBasedVideo();
    }
    void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

        // Create a smart banner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);


    }
    void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }

    public void ShowInterstitial()
    {
        // With the counter at 0, the first call only increments it. The next call shows the ad,
        // resets the counter and requests a fresh ad for later.
        if (this.interstitial.IsLoaded())
        {
            if (interstitialCounter >= 1)
            {
                interstitialCounter = 0;
                this.interstitial.Show();
                RequestInterstitial();
            }
            else
            {
                interstitialCounter++;
            }
        }
    }

    private void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";

        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    public bool IsVideoAvailable()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            // Each call changes the counter, so every query uses up its answer; callers should ask
            // once for each offer.
            if (rewardVideoCounter >= 1)
            {
                rewardVideoCounter = 0;
                return true;
            }
            else
            {
                rewardVideoCounter++;
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Requests again so that a video is ready for the next offer.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // A granted reward revives the player through the scene's UI object.
        FindObjectOfType<UI>().Revive();
    }


    public void NewProgression(GAProgressionStatus status, string level, int score = 0)
    {
        if (status == GAProgressionStatus.Complete || status == GAProgressionStatus.Fail)
        {
            // Only Complete and Fail events carry the score.
            GameAnalytics.NewProgressionEvent(status, "Level" + level, score);
        }
        else
        {
            GameAnalytics.NewProgressionEvent(status, "Level" + level);
        }
        Debug.Log("NewProgression");
    }

    // Update is called once per frame
    void Update()
    {
    }

    public int CurrentLevel()
    {
        return level;
    }

    public void LevelIncrement()
    {
        // Advances the level and stores it in CL, the key other scripts read for the current level.
        PlayerPrefs.SetInt("CL", ++level);
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the length is from to to-1, or
    /// exactly from when both are equal; each character is chosen from the 36 glyphs.
    /// </summary>
    public string RandomString(int from, int to)
    {
        string _return = string.Empty;
        int ammount = Random.Range(from, to);

        for(int i = 0; i < ammount; i++)
        {
            _return += glyphs[Random.Range(0, glyphs.Length)];
        }

        return _return;
    }
}
