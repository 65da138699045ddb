using UnityEngine;

/// <summary>
/// Rewarded videos for the continue panels. Its rewarded video stands in for the ad network, which
/// cannot be had here: the video opens and completes at once, then the level continues.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static bool rewardedOpened;
    public static bool rewardedCompleted;

    public void ShowRewardedVideo()
    {
        rewardedOpened = true;
        rewardedCompleted = true;
        GameManager.instance.uiManager.closeContinuePanel(true);
    }
}
