// Stand-in for the ads service, which cannot be had here. Ads are enabled, both videos are always
// available and watched to the end, and an interstitial closes at once; each says so on the
// console.
using UnityEngine;

public class AdsControllerNew {
	public static AdsControllerNew instance;

	// The coins one coins video gives.
	public const int coinsVideoReward = 50;

	public bool bannerShown;

	public AdsControllerNew() {
		instance = this;
	}

	public bool AdsEnabled() {
		return true;
	}

	public void ShowBanner() {
		bannerShown = true;
		Debug.Log("Ads: banner shown");
	}

	public void HideBanner() {
		bannerShown = false;
		Debug.Log("Ads: banner hidden");
	}

	public void ShowInterstitial(Actions.VoidBool callback) {
		Debug.Log("Ads: interstitial shown");
		callback(true);
	}

	public bool CanShowCoinsVideo() {
		return true;
	}

	public void ShowCoinsVideo(Actions.VoidInt callback) {
		Debug.Log("Ads: coins video shown");
		callback(coinsVideoReward);
	}

	public bool CanShow2ndChanceVideo() {
		return true;
	}

	public void Show2ndChanceVideo(Actions.VoidInt callback) {
		Debug.Log("Ads: second chance video shown");
		callback(1);
	}
}
