/*
 * Wraps the Heyzap interstitial and rewarded-video ads and the Chartboost more-apps page, and acts
 * only on Android or iOS. Init starts the SDK, attaches both display listeners and prefetches each
 * ad kind, and each successful show fetches the next ad at once. The interstitial listener can
 * show an ad as soon as one is fetched, gated by Controller.canPlayStartingAd. The rewarded
 * listener turns a completed view into the RewardedVideoSeenComplete event. Interstitials are
 * neither fetched nor shown while Controller.isProVersion is set.
 */
using UnityEngine;
using System;
using ChartboostSDK;

public static class AdManager{

	public delegate void AdManagerDelegate();
	/// <summary>
	/// Raised by the rewarded listener only for the "incentivized_result_complete" state;
	/// RegisterRewardVideoCompletion keeps at most one handler on it.
	/// </summary>
	public static event AdManagerDelegate RewardedVideoSeenComplete;
	private static HZInterstitialAd.AdDisplayListener legacyInterstitialListener;
	private static HZIncentivizedAd.AdDisplayListener legacyIncentivizedListener;
	
	// Your Heyzap publisher ID
	private static string heyzapPublisherId = "YOUR_HEYZAP_PUBLISHER_ID";
	
	private static HZInterstitialAd.AdDisplayListener interstialListener = new HZInterstitialAd.AdDisplayListener(delegate(string adState, string adTag) {
		if (adState.Equals("show")) {
		}
		if (adState.Equals("hide")) {
		}
		if (adState.Equals("click")) {
		}
		if (adState.Equals("failed")) {
			Debug.Log("ad failed state= "+adState);
		}
		if (adState.Equals("available")) {
			Debug.Log("ad fetched= "+adState);
			// A fetched interstitial is shown here only while this flag is true, and clearing it
			// right after limits this path to one ad. ShowInterstial fetches again, so the next
			// "available" state shows nothing.
			if(Controller.canPlayStartingAd){
				ShowInterstial();
				Controller.canPlayStartingAd = false;
			}
		}
		if (adState.Equals("fetched_failed")) {
			Debug.Log("ad fetch failed state= "+adState);
		}
		if (adState.Equals("audio_starting")) {
		}
		if (adState.Equals("audio_finished")) {
		}
	});
	private static HZIncentivizedAd.AdDisplayListener incentivizedListener = new HZIncentivizedAd.AdDisplayListener(delegate(string adState, string adTag) {
		if (adState.Equals("show")) {
			
		}
		
		if (adState.Equals("hide")) {
			
		}
		
		if (adState.Equals("click")) {
			
		}
		if (adState.Equals("failed")) {
			Debug.Log("heyzap failed to load");
		}
		
		if (adState.Equals("available")) {
		}
		
		if (adState.Equals("fetched_failed")) {
			Debug.Log("heyzap fetching failed");
		}
		
		// The null check skips raising the event when nothing is subscribed, which would otherwise
		// throw.
		if (adState.Equals("incentivized_result_complete")) {
			if(RewardedVideoSeenComplete != null)
				RewardedVideoSeenComplete();
		}
		
		if (adState.Equals("incentivized_result_incomplete")) {
			
		}
	});

	public static void Init(){
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			HeyzapAds.start(heyzapPublisherId, HeyzapAds.FLAG_NO_OPTIONS);
			HZIncentivizedAd.setDisplayListener(incentivizedListener);
			HZInterstitialAd.setDisplayListener(interstialListener);
			CacheInterstial();
			CacheRewardedVideo();
			Chartboost.cacheMoreApps(CBLocation.Default);
		}
	}

	/// <summary>
	/// Clears every existing subscriber before adding del, so a later registration replaces the
	/// earlier one instead of stacking handlers.
	/// </summary>
	public static void RegisterRewardVideoCompletion(AdManagerDelegate del){
		UnRegisterRewardVideoCompletion();
		RewardedVideoSeenComplete += del;
	}
	
	public static void UnRegisterRewardVideoCompletion(){
		if(RewardedVideoSeenComplete != null)
			RewardedVideoSeenComplete = null;
	}

	/// <summary>
	/// Off Android and iOS this reports true, so those builds act as if a video were ready. On a
	/// device, a miss starts a fetch for the next check.
	/// </summary>
	public static bool IsRewardedVideoAvailable(){
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			bool isAvailable = HZIncentivizedAd.isAvailable("default");
			if(!isAvailable){
				CacheRewardedVideo();
			}
			return isAvailable;
		}
		return true;
	}

	/// <summary>
	/// Returns false only on a device with no video cached. It returns true both after a show and
	/// on any other platform, where nothing is shown.
	/// </summary>
	public static bool ShowRewardedVideo(){
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			if(IsRewardedVideoAvailable()){
				
				HZIncentivizedAd.show("default");
				
				// Get the next ad ready
				CacheRewardedVideo();
				return true;
			}

			return false;
		}
		return true;
	}

	public static void ShowMoreApps(){
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			Chartboost.showMoreApps(CBLocation.Default);
			Debug.Log("show more apps");
		}
	}

	public static void CacheRewardedVideo(){
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){

			if(!HZIncentivizedAd.isAvailable("default"))
				HZIncentivizedAd.fetch("default");
		}
	}
	
	static void CacheInterstial(){
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){

			if(!Controller.isProVersion){
				HZInterstitialAd.fetch("default");
			}
			
		}
	}
	
	public static void ShowInterstial(){
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			
			if(!Controller.isProVersion){
				Debug.Log("Ad Show Interstial");
				HZInterstitialAd.show("default");
				CacheInterstial();
				
			}
			
		}
	}
}
