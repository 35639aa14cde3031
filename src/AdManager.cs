using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads for GameManager: an interstitial on win and lose, and a rewarded video that revives
/// the player.
/// </summary>
public class AdManager : MonoBehaviour
{
    public string gameId = "YOUR_GAME_ID";
    public string interstitialPlacement = "video";
    public string rewardedPlacement = "rewardedVideo";

    void Start()
    {
        Advertisement.Initialize(gameId);
    }

    public void ShowIntersitial()
    {
        if (Advertisement.IsReady(interstitialPlacement))
        {
            Advertisement.Show(interstitialPlacement);
        }
    }

    /// <summary>
    /// Shows the rewarded video, or says that it is still loading.
    /// </summary>
    public void LoadRewardBasedAd()
    {
        if (!Advertisement.IsReady(rewardedPlacement))
        {
            GameManager.instance.adLoadingTxt.text = "Video is loading...";
            return;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleRewardResult;
        Advertisement.Show(rewardedPlacement, options);
    }

    /// <summary>
    /// Only a finished video heals the player; the panel stays open otherwise.
    /// </summary>
    void HandleRewardResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            GameManager.instance.HealPlayer();
            GameManager.instance.rewardVideoPanel.SetActive(false);
            Time.timeScale = 1;
        }
    }
}
