/*
 * Routes ad requests across AdMob, Chartboost, Unity Ads and Vungle and grants in-game rewards for
 * watching or clicking. ShowFullAds and ShowRewardAds shuffle an array of network codes and pass
 * its first entry to ShowAdsByCode. Each network's failure callback reports its code to
 * FailToShowAds, which tries the next code in the same shuffled array, then falls through to the
 * reward list or to Vungle (code 6). The isReward flag, set per request, decides whether click
 * bonuses are paid and whether a failed interstitial chain moves on to reward ads. Start must run
 * before any show call, since it initializes every SDK and subscribes all callbacks.
 */
using System;
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdUtil : MonoBehaviour
{	
	/// <summary>
	/// True while a reward request is pending; it gates DoAdRewardClick and the extra Unity cash,
	/// and stops the interstitial chain from moving on to reward ads.
	/// </summary>
	private bool isReward;
	public static int cnt;
	private string REWARD_ID = "YOUR_ADMOB_REWARDED_UNIT_ID";
	/// <summary>
	/// Interstitial codes for ShowAdsByCode (1 AdMob, 3 Chartboost), shuffled in place so the
	/// fallback order varies per request.
	/// </summary>
	private int[] FullAdsOrder = new int[]{1,3};
	/// <summary>
	/// Reward codes (2 AdMob, 4 Chartboost, 5 Unity Ads); once the last of them fails, the chain
	/// ends with Vungle, code 6.
	/// </summary>
	private int[] RewardsOrder = new int[]{2,4,5};
	private string gameId = "YOUR_UNITY_ADS_GAME_ID";
	/// <summary>
	/// Assigned in Awake, so if several instances exist the last one to wake is used.
	/// </summary>
	public static AdUtil Instance = null;
	
	private void Awake()
	{
		Instance = this;
	}
	
    private void Start()
    {
    	Advertisement.Initialize(gameId);
    	admob.Admob admobInstance = admob.Admob.Instance();
    	admobInstance.initAdmob("YOUR_ADMOB_AD_UNIT_ID", "YOUR_ADMOB_AD_UNIT_ID");
		// An AdMob loaded event shows the ad at once, so the load calls in ShowAdsByCode are what
		// display AdMob ads.
		admob.Admob.Instance().bannerEventHandler += onBannerEvent;
		admob.Admob.Instance().interstitialEventHandler += onInterstitialEvent;
		admob.Admob.Instance().rewardedVideoEventHandler += onRewardedVideoEvent;
		Chartboost.setAutoCacheAds(true);
		Chartboost.setMediation(CBMediation.AdMob, "1.0");
		Chartboost.Create();
		Chartboost.CreateWithAppId("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
		// Chartboost clicks pay the click bonus, and load failures feed codes 3 and 4 into
		// FailToShowAds.
		Chartboost.didClickInterstitial += didClickCB;
		Chartboost.didClickRewardedVideo += didClickRewardCB;
        Chartboost.didCompleteRewardedVideo += didWathchReWardCB;
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardCB;
        Chartboost.didFailToLoadInterstitial += didFailToLoadCB;

        Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID",
            "YOUR_VUNGLE_IOS_APP_ID",
            "YOUR_VUNGLE_WINDOWS_APP_ID");
        // A click-through pays the click bonus, which only happens while isReward is set; a
        // completed view without a click pays the watch reward.
        Vungle.onAdFinishedEvent += (AdFinishedEventArgs data) => {
			if (data.WasCallToActionClicked)
            {
				DoAdRewardClick();
				isReward = false;
			}
            else if (data.IsCompletedView)
            {
				DoWatchAd();
			}
		};
		
		Vungle.adPlayableEvent += (bool isAdAvailable) => {
			if (isAdAvailable)
            {
				Debug.Log("vungle An ad is ready to show!");
			}
            else
            {
				Debug.Log("Vungle No ad is available at this moment.");
			    // Range with int arguments excludes the upper bound, so this is a 50% chance of
			    // showing the first interstitial code when Vungle reports no ad.
			    if(UnityEngine.Random.Range(0,2) == 1)
				{
				    ShowAdsByCode(FullAdsOrder[0]);
				}
			}
		};
    }
    
    //*******AdMob**************
	private void onBannerEvent(string eventName, string msg)
	{
		Debug.Log("handler onAdmobBannerEvent---" + eventName + "   " + msg);
		if (eventName == admob.AdmobEvent.onAdLoaded)
		{
		}
	}
	
    private void onInterstitialEvent(string eventName, string msg)
    {
    	
        Debug.Log("handler onAdmobEvent---" + eventName + "   " + msg);
        // A loaded interstitial is shown immediately, leaving the app counts as a click, and a
        // load failure passes code 1 to the fallback chain.
        if (eventName == admob.AdmobEvent.onAdLoaded)
        {
            admob.Admob.Instance().showInterstitial();
        }
        else if(eventName == admob.AdmobEvent.onAdLeftApplication)
        {
        	Debug.Log("onInterstitialEvent onAdLeftApplication");
        	DoAdRewardClick();
        }
        else if (eventName == admob.AdmobEvent.onAdClosed)
        {
        	Debug.Log("onInterstitialEvent onAdClosed");
        }
        else if (eventName == admob.AdmobEvent.onAdFailedToLoad)
        {
            FailToShowAds(1);
        }
    }
    
     private void onRewardedVideoEvent(string eventName, string msg)
     {
        Debug.Log("handler onRewardedVideoEvent---" + eventName + "   " + msg);
        // As with interstitials, but onRewarded pays the watch reward and a load failure reports
        // code 2.
        if (eventName == admob.AdmobEvent.onAdLoaded)
        {
            admob.Admob.Instance().showRewardedVideo();
        }
        else if(eventName == admob.AdmobEvent.onAdLeftApplication)
        {
        	Debug.Log("onRewardedVideoEvent onAdLeftApplication");
        	DoAdRewardClick();
        }
        else if (eventName == admob.AdmobEvent.onAdClosed)
        {
        	Debug.Log("onRewardedVideoEvent close");
        }
        else if (eventName == admob.AdmobEvent.onAdFailedToLoad)
        {
			FailToShowAds(2);
        }
        else if (eventName == admob.AdmobEvent.onRewarded)
        {
        	Debug.Log("onRewardedVideoEvent onRewarded");
			DoWatchAd();
        }
     }
    
    /// <summary>
    /// Pays at most once per reward request: the flag is cleared before paying, so later click
    /// events from any network pay nothing. Cash or diamonds are picked 50/50.
    /// </summary>
    public void DoAdRewardClick()
    {
    	Debug.Log("DoAdRewardClick "+isReward);
		if(isReward)
		{
    		isReward = false;
			if(UnityEngine.Random.Range(0,2) == 1)
			{
				GameManager.Instance.AddCash(Config.RewardCash,true);
			}
			else
			{
				GameManager.Instance.AddDiamond(Config.RewardDiamond);
			}
			TinyFrameWork.UIMessageToast.ShowToast(TableManager.GetString("adreward"));
		}
	}
	
    /// <summary>
    /// Pays without checking isReward: either Config.RewardCash as cash or 2 diamonds, chosen
    /// 50/50.
    /// </summary>
    public void DoWatchAd()
    {
    	Debug.Log("DoWatchAd ");
    	if(UnityEngine.Random.Range(0,2) == 1)
		{	
			GameManager.Instance.AddCash(Config.RewardCash,true);
		}
		else
    	{
			GameManager.Instance.AddDiamond(2);
		}
		TinyFrameWork.UIMessageToast.ShowToast(TableManager.GetString("adreward"));
	}
    
    /// <summary>
    /// Tries the "rewardedVideo" placement, then "video"; if neither is ready it reports code 5 so
    /// the fallback chain continues.
    /// </summary>
    public void ShowUnityRewardedVideo()
    {
		Debug.Log("try show Unityads");
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowUnityResult;
        if (Advertisement.IsReady("rewardedVideo"))
        {
        	Debug.Log("show UNityads rewardedVideo");
            Advertisement.Show("rewardedVideo", options);
        }
        else if(Advertisement.IsReady("video"))
        {
			Debug.Log("show UNityads video");
        	Advertisement.Show("video", options);
        }
        else
        {
        	Debug.Log("fail to show UNityads");
        	FailToShowAds(5);
        }
    }
    
    void HandleShowUnityResult (ShowResult result)
    {
        // A finished video pays the watch reward, and for a reward request also a quarter of
        // Config.RewardCash (100 gives 25); a skip only clears the flag.
        if (result == ShowResult.Finished) {
            Debug.Log("Video completed - Offer a reward to the player");
 			DoWatchAd();
 			if(isReward)
			{
    			isReward = false;
				GameManager.Instance.AddCash(Config.RewardCash / 4,true);
				TinyFrameWork.UIMessageToast.ShowToast(TableManager.GetString("adreward"));
			}
        } else if (result == ShowResult.Skipped) {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
			isReward = false;
        } else if (result == ShowResult.Failed) {
            Debug.LogError("Video failed to show");
            FailToShowAds(5);
        }
    }
    
    //*********Chartboost*************
    
    private void didClickCB(CBLocation location)
    {
        Debug.Log("click cb");
 		DoAdRewardClick();
    }
    
    private void didClickRewardCB(CBLocation location)
    {
        Debug.Log("click cb reward");
 		DoAdRewardClick();
    }
    
    /// <summary>
    /// Code 3 is the Chartboost interstitial, code 4 the Chartboost rewarded video.
    /// </summary>
    private void didFailToLoadCB(CBLocation location, CBImpressionError error)
    {
        Debug.Log(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
		FailToShowAds(3);
    }
    
    private void didFailToLoadRewardCB(CBLocation location, CBImpressionError error)
    {
        Debug.Log(string.Format("didFailToLoadRewadCB: {0} at location {1}", error, location));
		FailToShowAds(4);
    }
    
    /// <summary>
    /// A completed Chartboost rewarded video pays the watch reward.
    /// </summary>
    private void didWathchReWardCB(CBLocation location,int code)
    {
        Debug.Log("click cb reward");
 		DoWatchAd();
    }
    
    //*********Vungle******************
    public void ShowVungle()
    {
    	Debug.Log("show vungle");
		// The "incentivized" option requests a rewarded Vungle ad; its result arrives in the
		// onAdFinishedEvent handler set in Start.
		Vungle.playAdWithOptions(new Dictionary<string, object>{{"incentivized", true}});
	}
    
    //*********UTIL********************
    
    public void ShowAdsByCode(int code)
    {
    	// Codes 1 and 2 only start a load; the ad appears when AdMob's loaded event fires. Codes
    	// outside 1 to 6 do nothing.
    	Debug.Log("ShowAdsByCode "+code);
    	if(code == 1)
    	{
    		//插屏版权页
    		Debug.Log("try show admob loadInterstitial");
    		admob.Admob.Instance().loadInterstitial();
    	}
    	else if(code == 2)
    	{
    		//激励广告
    		Debug.Log("try show admob loadRewardedVideo");
    		admob.Admob.Instance().loadRewardedVideo(REWARD_ID);
    	}
    	else if(code ==3)
    	{
    		Debug.Log("try show cb showInterstitial");
    		Chartboost.showInterstitial(CBLocation.Default);
    	}
    	else if(code == 4)
    	{
    		Debug.Log("try show cb showRewardedVideo");
    		Chartboost.showRewardedVideo(CBLocation.Default);
    	}
    	else if(code == 5)
    	{
    		ShowUnityRewardedVideo();
    	}
    	else if(code == 6)
    	{
    		ShowVungle();
    	}
    }
    
    /// <summary>
    /// In-place Fisher-Yates shuffle: j is drawn from 0..i inclusive. For length 3, i=2 swaps with
    /// any of 0..2, then i=1 with 0 or 1.
    /// </summary>
    public static void Shuffle(int[] s){
        for (int i = s.Length-1; i > 0; i--){
            int j = UnityEngine.Random.Range(0, i+1);
            int tmp = s[i];
            s[i] = s[j];
            s[j] = tmp;
        }
    }
    
    
    public void ShowFullAds()
    {
    	// Clearing the flag and shuffling both arrays means a fallthrough into reward ads also
    	// starts from a random network.
    	isReward = false;
    	Shuffle(FullAdsOrder);
    	Shuffle(RewardsOrder);
    	ShowAdsByCode(FullAdsOrder[0]);
	}
	
	public void ShowRewardAds()
	{
		// Only RewardsOrder is shuffled here; FullAdsOrder keeps its last order.
		isReward = true;
		Shuffle(RewardsOrder);
		ShowAdsByCode(RewardsOrder[0]);
	}
	
	private void FailToShowAds(int code)
	{
		// Finds the failed code's position and shows the next one. With FullAdsOrder {3,1}: 3
		// fails, show 1; 1 fails, it is last, so show RewardsOrder[0] unless isReward. With
		// RewardsOrder {5,2,4}: 4 fails, show Vungle.
		Debug.Log("FailtoShowAds "+code);
		if(HasValue(FullAdsOrder,code))
		{	int pos = GetPosFormList(FullAdsOrder,code);
			if(pos == FullAdsOrder.Length - 1)
			{
				if(!isReward)
				{
					ShowAdsByCode(RewardsOrder[0]);
				}
			}
			else
			{
				ShowAdsByCode(FullAdsOrder[pos+1]);
			}
		}
		else
		{
			// A code missing from both arrays gets position 0 here and so moves on to
			// RewardsOrder[1].
			int pos = GetPosFormList(RewardsOrder,code);
			if(pos == RewardsOrder.Length - 1)
			{
				ShowAdsByCode(6);
			}
			else
			{
				ShowAdsByCode(RewardsOrder[pos+1]);
			}
		}
	}
	
	/// <summary>
	/// Linear search for the first index of x; returns 0 when x is absent, the same result as a
	/// match at the first position.
	/// </summary>
	private int GetPosFormList(int[] s,int x)
	{
		for(int i=0;i<s.Length;i++)
		{
			if(s[i] == x)
			{
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Linear membership test used to tell an interstitial code from a reward code.
	/// </summary>
	private bool HasValue(int[] s,int x)
	{
		for(int i=0;i<s.Length;i++)
		{
			if(s[i] == x)
			{
				return true;
			}
		}
		return false;
	}
}
