/*
 * Unity Ads fallback behind the AdMob wrapper. The static showVideo and showFSA try AdMob first
 * and only ask the Unity placements when AdMob has nothing ready. A rewarded placement grants the
 * reward through AdFinished, which dispatches the same gevent_adreward event that AdMob uses.
 */
using UnityEngine;
using UnityEngine.Monetization;

public class Ads : MonoBehaviour {
	const string fsaid = "video";
	const string vidid = "rewardedVideo";
	public static Ads sinstance;
	bool hasreward,dispatch;
	public static bool showVideo(){
		// The || short-circuits, so Unity is tried only when AdMob returns false; both static
		// instances must already be set.
		return Admob.sinstance.showRewardVideo () || sinstance.showRewardVideo();
	}
	public static bool showFSA(){
		return Admob.sinstance.showFSA () || sinstance.showFSA2();
	}
	public void initads(){
		sinstance = this;
		Monetization.Initialize("YOUR_UNITY_GAME_ID", false);
		load ();
	}

	public void load () {
	}
	void RequestInterstitial()
	{
	}

	public bool showFSA2(){
		if (Monetization.IsReady (fsaid))
		{
			// The as-cast yields null when the placement holds other content, in which case
			// nothing is shown.
			ShowAdPlacementContent ad = Monetization.GetPlacementContent (fsaid) as ShowAdPlacementContent;
			if (ad != null)
			{
				ad.Show ();
				return true;
			}
		}
		return false;
	}

	void loadVideo () {
		RequestRewardBasedVideo ();
	}
	private void RequestRewardBasedVideo()
	{
		Debug.Log ("handle start req vid");
	}
	public bool showRewardVideo(){
		if (Monetization.IsReady (vidid))
		{
			ShowAdPlacementContent ad = Monetization.GetPlacementContent (vidid) as ShowAdPlacementContent;
			if (ad != null )
			{
				ad.Show (AdFinished);
				return true;
			}
		}
		return false;
		}
	private void HandleShowAdFinishCallback(ShowResult finishState)
	{
}

	void AdFinished(ShowResult result) {
		// Only a finished view grants the reward; skipped or failed results do not.
		if(result == ShowResult.Finished) {
			utEvent.dispatchEvent (macros.gevent_adreward);
		}
	}
}
