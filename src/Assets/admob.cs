/*
 * Shows AdMob interstitial and rewarded video ads and keeps one of each loading in the background.
 * initad starts the SDK, publishes this component as the static instance and requests both ad
 * kinds; the show methods succeed only after the matching loaded event has set hasfsa or hasvid.
 * Failed loads and closed ads do not request again directly: they set a countdown (fsaQueue or
 * vidQueue) that Update runs down, issuing a new request when it expires. A reward is recorded in
 * the rewarded callback and, once the video closes, dispatched from Update as gevent_adreward.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class Admob : MonoBehaviour {
	const string fsaid = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	const string vidid = "YOUR_REWARDED_AD_UNIT_ID";
	/// <summary>
	/// Set only by initad; Ads.showVideo and Ads.showFSA call through it, so they need initad to
	/// have run first.
	/// </summary>
	public static Admob sinstance;
	InterstitialAd interstitial;
	/// <summary>
	/// True only between the interstitial's loaded event and its next open, close, failure or new
	/// request.
	/// </summary>
	bool hasfsa;
	/// <summary>
	/// Called from Appd.Start; show calls before this find sinstance unset.
	/// </summary>
	public void initad(){
		MobileAds.Initialize("YOUR_ADMOB_APP_ID");
		sinstance = this;
		sinstance.load ();
	}
	void load () {
		RequestInterstitial ();
		loadVideo ();
	}
	void RequestInterstitial()
	{
		string adUnitId = fsaid;

		// Clean up interstitial ad before creating a new one.
		if (this.interstitial != null) {
			this.interstitial.Destroy ();
		}
		// Reset before requesting so showFSA returns false until the new ad reports loaded.
		hasfsa = false;
		Debug.Log ("handle start req fsa");
		// Create an interstitial.
		this.interstitial = new InterstitialAd(adUnitId);

		// Register for ad events.
		this.interstitial.OnAdLoaded += this.HandleOnAdLoaded;
		this.interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
		this.interstitial.OnAdOpening += this.HandleOnAdOpened;
		this.interstitial.OnAdClosed += this.HandleOnAdClosed;
		this.interstitial.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;

		// Create an ad request.
		AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();

		// Load the interstitial with the request.
		this.interstitial.LoadAd(request);
	}
		
	/// <summary>
	/// Returning false lets Ads.showFSA fall back to Unity Ads.
	/// </summary>
	public bool showFSA(){
		if(hasfsa && this.interstitial.IsLoaded()) {
			this.interstitial.Show ();
			return true;
		}
		return false;
	}

	#region FSA callback handlers

	public void HandleOnAdLoaded(object sender, EventArgs args)
	{
		Debug.Log ("HandleAdLoaded event received");
		hasfsa = true;
	}

	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log("HandleFailedToReceiveAd event received with message: "+ args.Message);
		hasfsa = false;
		// Retry after about 21 seconds, counted down in Update.
		fsaQueue = 21;
	}

	public void HandleOnAdOpened(object sender, EventArgs args)
	{
		Debug.Log("HandleAdOpened event received");
		hasfsa = false;
	}

	public void HandleOnAdClosed(object sender, EventArgs args)
	{
		Debug.Log("HandleAdClosed event received");
		hasfsa = false;
		// Load the next interstitial about a second after this one closes.
		fsaQueue = 1;
	}

	public void HandleOnAdLeavingApplication(object sender, EventArgs args)
	{
		Debug.Log("HandleAdLeavingApplication event received");
	}
	#endregion

	bool hasvid;RewardBasedVideoAd rewardBasedVideo;
	bool hasreward,dispatch;
	/// <summary>
	/// A negative value means no request is pending; any value of zero or more is the seconds left
	/// before the next request.
	/// </summary>
	float fsaQueue=-11f,vidQueue = -11f;

	void Update(){
		// Both flags are needed: the reward arrived and the video has since closed, so the event
		// fires once, after the ad is gone.
		if(hasreward && dispatch){
			hasreward = false;
			dispatch = false;
			utEvent.dispatchEvent (macros.gevent_adreward);
		}
		if(fsaQueue >= 0) {
			fsaQueue -= Time.deltaTime;
			// Fires when the countdown drops below 0.1 rather than 0; for example a value of 1
			// triggers the request about 0.9 seconds later, then parks at -11.
			if (fsaQueue < 0.1f) {
				fsaQueue = -11;
				RequestInterstitial ();
			}
		}
		if(vidQueue >= 0) {
			vidQueue -= Time.deltaTime;
			if (vidQueue < 0.1f) {
				vidQueue = -11;
				RequestRewardBasedVideo ();
			}
		}
	}

	void loadVideo () {
		// RewardBasedVideoAd is a shared SDK instance, so handlers are attached once here and
		// later loads reuse them.
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		this.rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		this.rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		this.rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		this.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		this.rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		RequestRewardBasedVideo ();
	}
	private void RequestRewardBasedVideo()
	{
		string adUnitId = vidid;
		hasvid = false;
		Debug.Log ("handle start req vid");
		// Create an ad request.
		AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
		// Load the rewarded video ad with the request.
		this.rewardBasedVideo.LoadAd(request, adUnitId);
	}
	public bool showRewardVideo(){
		if (hasvid && this.rewardBasedVideo.IsLoaded ()) {
			// Clear leftover reward state so only a reward earned during this showing is
			// dispatched.
			hasreward = false;dispatch=false;
			this.rewardBasedVideo.Show ();
			return true;
		}
		return false;
	}
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		Debug.Log("HandleRewardBasedVideoLoaded event received");
		hasvid = true;
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log(
			"HandleRewardBasedVideoFailedToLoad event received with message: "
			+ args.Message);
		hasvid = false;
		vidQueue = 21f;
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		Debug.Log("HandleRewardBasedVideoOpened event received");
		hasvid = false;
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		Debug.Log("HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		Debug.Log("HandleRewardBasedVideoClosed event received");
		hasvid = false;
		// A rewarded close hands the reward to Update and reloads in about a second; an unrewarded
		// close waits about 21 seconds.
		if (hasreward) {
			dispatch = true;
			vidQueue = 1;
		} else {
			vidQueue = 21;
		}
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		Debug.Log("HandleRewardBasedVideoRewarded event received for ");
		// Only sets the flag; the game event waits for the close handler and Update.
		hasreward = true;
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		Debug.Log("HandleRewardBasedVideoLeftApplication event received");
	}
}
