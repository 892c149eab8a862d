/*
 * On the first frame only, initializes AdMob, requests an interstitial and places a bottom banner
 * sized by screen height.
 */
using UnityEngine;

public class adBanner : MonoBehaviour {
	private bool initedAds;
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(!initedAds)
		{
			initedAds = true;
			AdMobAndroid.init("ADMOB_PUBLISHER_ID");
			AdMobAndroid.requestInterstital("ADMOB_PUBLISHER_ID");
			// A standard banner below 640 pixels, a full banner below 1024 pixels, and a
			// leaderboard otherwise.
			if(Screen.height<640){
				AdMobAndroid.createBanner(AdMobAndroidAd.BANNER, AdMobAdPlacement.BOTTOM_CENTER);
			}
			else if(Screen.height<1024) {
				AdMobAndroid.createBanner(AdMobAndroidAd.FULL_BANNER, AdMobAdPlacement.BOTTOM_CENTER);
			}
			else {
				AdMobAndroid.createBanner(AdMobAndroidAd.LEADERBOARD, AdMobAdPlacement.BOTTOM_CENTER);
			}
		}
	}
}
