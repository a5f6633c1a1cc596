using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the interstitial and the rewarded video through the ad service; kept with the
/// SettingManager object across scenes.
/// </summary>
public class AdsController : MonoBehaviour
{
    public static AdsController This { get; private set; }

    private void Awake()
    {
        This = this;
    }

    public void MY_ShowInterstitial()
    {
        Advertisement.Show("video", null);
    }

    /// <summary>
    /// The callback runs when the show ends, whatever its result, since the caller goes on only
    /// through it.
    /// </summary>
    public void MY_ShowRewardedVideo(System.Action _onEnd)
    {
        Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = _result => _onEnd() });
    }
}
