// Stand-in for the Heyzap ads SDK: no ad service is reached. A fetch makes an ad available and
// tells the listener "available"; a show prints what it showed and tells "show" (for a rewarded
// video then "incentivized_result_complete") and "hide"; a show with nothing fetched tells "failed".
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds {
	public const int FLAG_NO_OPTIONS = 0;

	public static void start(string publisherId, int flags){
		Debug.Log("Heyzap started");
	}
}

// One kind of ad: what has been fetched, and who listens.
internal class HZAdSlot {
	private string kind;
	private HashSet<string> fetched = new HashSet<string>();
	public Action<string, string> listener;

	public HZAdSlot(string kind){ this.kind = kind; }

	private void Tell(string state, string tag){
		if(listener != null)
			listener(state, tag);
	}

	public void Fetch(string tag){
		fetched.Add(tag);
		Tell("available", tag);
	}

	public bool IsAvailable(string tag){ return fetched.Contains(tag); }

	public void Show(string tag, bool isIncentivized){
		if(!fetched.Remove(tag)){
			Tell("failed", tag);
			return;
		}
		Debug.Log("Heyzap showed " + kind + " ad (" + tag + ")");
		Tell("show", tag);
		if(isIncentivized)
			Tell("incentivized_result_complete", tag);
		Tell("hide", tag);
	}
}

public static class HZInterstitialAd {
	public delegate void AdDisplayListener(string adState, string adTag);
	private static HZAdSlot slot = new HZAdSlot("interstitial");

	public static void setDisplayListener(AdDisplayListener listener){ slot.listener = (state, tag) => listener(state, tag); }
	public static void fetch(string tag){ slot.Fetch(tag); }
	public static bool isAvailable(string tag){ return slot.IsAvailable(tag); }
	public static void show(string tag){ slot.Show(tag, false); }
}

public static class HZIncentivizedAd {
	public delegate void AdDisplayListener(string adState, string adTag);
	private static HZAdSlot slot = new HZAdSlot("rewarded video");

	public static void setDisplayListener(AdDisplayListener listener){ slot.listener = (state, tag) => listener(state, tag); }
	public static void fetch(string tag){ slot.Fetch(tag); }
	public static bool isAvailable(string tag){ return slot.IsAvailable(tag); }
	public static void show(string tag){ slot.Show(tag, true); }
}
