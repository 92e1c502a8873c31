/*
 * Shows a rewarded video through Unity Ads and pays out only when playback finishes; ShowAd stores
 * the reward callback in a static field that the shared ShowOptions result handler reads later.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public delegate void GiveReward();

public class AdSystem : MonoBehaviour {
    private static ShowOptions unityAdsOption = new ShowOptions();
    private static GiveReward RewardCallBack;

    public static void Init(){
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);
        unityAdsOption.resultCallback = OnAdsShowResultCallBack;
    }

    public static void ShowAd(GiveReward RewardCallBack_)
    {
        // The callback is stored before the ready checks, so a later Unity Ads result always fires
        // the most recently passed callback.
        RewardCallBack = RewardCallBack_;
        if (Advertisement.isInitialized)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show(null, unityAdsOption);
            }
            else
            {
                // When Unity Ads has nothing ready, the AdMob manager receives the callback
                // directly.
                GoogleAdmobManager.instance.ShowVideoAd(RewardCallBack_);
            }
        }
        else
        {
            Init();
            GlobalMessageSystem.instance.ShowMessage("Please turn on internet\nand retry after few second");
        }
    }

    private static void OnAdsShowResultCallBack(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            RewardCallBack();
            PlayerData.Quest_VideoShowCount += 1;
        }
        else
        {
            GlobalMessageSystem.instance.ShowMessage(GlobalMessageType.AdNotFinished);
        }
    }

}
