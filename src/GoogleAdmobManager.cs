/*
 * Loads and shows rewarded video ads through the Google Mobile Ads RewardBasedVideoAd singleton,
 * using android_id as the ad unit ID. Start requests the first ad. ShowVideoAd either shows a
 * loaded ad right away or requests one and polls with AdCheck for about three seconds. A granted
 * reward runs the stored callback and counts the view, and closing an ad starts a new load.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class GoogleAdmobManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one used.
    /// </summary>
    public static GoogleAdmobManager instance;

    public string android_id;
    public string ios_id;
    private RewardBasedVideoAd rewardAd;

    private bool isRewardSet;
    private bool isChecking;

    /// <summary>
    /// Static and overwritten by each accepted ShowVideoAd call. The reward handler runs whichever
    /// callback was stored last.
    /// </summary>
    private static GiveReward RewardCallBack;

    private GoogleAdmobManager()
    {
    }

    void Awake()
    {
        instance = this;
    }
    
    // Use this for initialization
    public void Start () {
        RequestAd();
    }

    private void RequestAd()
    {

        string id = string.Empty;

        id = android_id;

        this.rewardAd = RewardBasedVideoAd.Instance;

        AdRequest request = new AdRequest.Builder().Build();
        rewardAd.LoadAd(request, id);

        // RequestAd runs repeatedly on the same shared ad object. Without this flag each reload
        // would add more handlers, and the callback would fire once per subscription.
        if (!isRewardSet)
        {
            this.rewardAd.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            this.rewardAd.OnAdFailedToLoad += this.HandleRewardBaseVideoFailed;
            this.rewardAd.OnAdClosed += this.HandleRewardBaseVideoClosed;

            isRewardSet = true;
        }
        
    }


    public void ShowVideoAd(GiveReward RewardCallBack_)
    {
        // While AdCheck is polling, further calls are ignored, so the callback is not replaced and
        // no second coroutine starts.
        if(!isChecking)
        {
            RewardCallBack = RewardCallBack_;
            if (!this.rewardAd.IsLoaded())
            {
                RequestAd();

                GlobalMessageSystem.instance.ShowMessage("Waiting for ADs...");
                StartCoroutine(AdCheck());
            }
            else
            {
                this.rewardAd.Show();
            }
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        RewardCallBack();
        PlayerData.Quest_VideoShowCount++;
    }
    public void HandleRewardBaseVideoFailed(object sender, AdFailedToLoadEventArgs e)
    {
    }
    public void HandleRewardBaseVideoClosed(object sender, EventArgs e)
    {
        if (!this.rewardAd.IsLoaded())
        {
            RequestAd();
        }
    }

    /// <summary>
    /// Checks every 0.1 seconds. Once the timer passes 3 seconds without a loaded ad, it reports
    /// failure and stops.
    /// </summary>
    System.Collections.IEnumerator AdCheck()
    {
        isChecking = true;

        float timer = 0;
        while(true)
        {
            yield return new WaitForSeconds(0.1f);
            timer += 0.1f;

            if(rewardAd.IsLoaded())
            {
                //succeeded
                break;
            }
            else
            {
                if(timer > 3f)
                {
                    //failed
                    GlobalMessageSystem.instance.ShowMessage(GlobalMessageType.AdFailed);
                    isChecking = false;

                    yield break;
                }
            }
        }

        // The flag is cleared before Show so the next request is accepted.
        isChecking = false;
        rewardAd.Show();
    }
}
