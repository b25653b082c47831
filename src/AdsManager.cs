using System;
using UnityEngine;
using GoogleMobileAds.Api;
using GooglePlayGames;

/// <summary>
/// Ads and Play Games: the banner, the interstitial after a round, the rewarded video and what it
/// gives (free coins, the temporary ship or a revive), sign-in, achievements and the leaderboard.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager s_instance;

    public BannerView bannerView;

    public RewardBasedVideoAd rewardBasedVideo;

    private InterstitialAd interstitial;

    // Placeholder ad unit ids.
    private string bannerId = "BANNER_AD_UNIT_ID";
    private string interstitialId = "INTERSTITIAL_AD_UNIT_ID";
    private string rewardedId = "REWARDED_AD_UNIT_ID";

    void Awake()
    {
        s_instance = this;
    }

    void Start()
    {
        PlayGamesPlatform.Activate();

        // The banner is made once and shown by RequestBanner, unless ads were bought off.
        if (PlayerPrefs.GetInt("Ads", 0) == 0)
        {
            bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedId);

        RequestInterstitial();
    }

    /// <summary>
    /// The video ad outlives a scene load, so a manager that goes takes its handlers with it.
    /// </summary>
    void OnDisable()
    {
        if (rewardBasedVideo != null)
        {
            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        }
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void RequestBanner()
    {
        if (PlayerPrefs.GetInt("Ads", 0) == 0)
        {
            bannerView.Show();
        }
    }

    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        RequestInterstitial();
    }

    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (GameManager.FreeCoins)
        {
            PlayerPrefs.SetInt("CoinValue", PlayerPrefs.GetInt("CoinValue") + 250);
            GameManager.FreeCoins = false;
        }
        else if (ShipController.rewardChance)
        {
            ShipController.rewardChance = false;
            GameManager.instance.OnShipRewardVideoComplete();
        }
        else
        {
            // The revive: time runs again as on resuming, and the ship is briefly invincible.
            GameManager.instance.ResumeGame();
            ShipController.instance.InvinceTime();
        }
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedId);
    }

    public void Login()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                GameManager.instance.signinGO.SetActive(false);
                GameManager.instance.signOutGO.SetActive(true);
            }
        });
    }

    bool SignedIn()
    {
        return ((PlayGamesPlatform)Social.Active).IsAuthenticated();
    }

    public void UnlockAchivement(string id)
    {
        if (SignedIn())
        {
            Social.ReportProgress(id, 100.0, (bool success) => { });
        }
    }

    public void ReportScore(int score)
    {
        if (SignedIn())
        {
            Social.ReportScore(score, GPGSIds.leaderboard_letter_hunter, (bool success) => { });
        }
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }
}
