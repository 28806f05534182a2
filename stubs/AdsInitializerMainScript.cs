// Stand-in for the ad networks (AdMob, Unity Ads, Chartboost), which aren't rebuilt here: each
// call prints which network's ad would show.
using UnityEngine;

public class AdsInitializerMainScript : MonoBehaviour {

	public static void showAdmobInter(){
		print("Ad: AdMob interstitial");
	}

	public static void showUnityAds(){
		print("Ad: Unity Ads video");
	}

	public static void showChartBoostInterstitial(){
		print("Ad: Chartboost interstitial");
	}
}
