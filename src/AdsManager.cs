/*
 * Shows interstitial ads from Chartboost and AdMob and keeps Chartboost's cache filled. Init
 * creates the single instance. The constructor counts app launches in PlayerPrefs, picks the
 * Chartboost credentials for the billing system, and, under the Admob ads setting, starts
 * Chartboost and caches the three locations. Every show method does nothing once removeAds is 1.
 * showAd alternates between the two networks, showStartAd shows at most once per instance, and
 * showRunAd shows on every third call.
 */
using UnityEngine;

public class AdsManager {

	public static AdsManager instance;

	private int videoCounter = 0;
	private string adMobUnitId;
	private string chartboostId;
	private string chartboostSignature;
	private bool startAd;
	private int runAd;

	private AdsManager ()
	{
		PlayerPrefs.SetInt("startAd", PlayerPrefs.GetInt("startAd", 0) + 1);
		// The launch count is 1 on first launch, so the session-start ad is allowed only from the
		// second launch onward.
		startAd = PlayerPrefs.GetInt("startAd", 0) > 1;

		if (PlatformSettings.billing == PlatformSettings.BillingSystem.PlayPhone) {
			adMobUnitId = "ADMOB_INTERSTITIAL_UNIT_ID";
			chartboostId = "CHARTBOOST_APP_ID_PLAYPHONE";
			chartboostSignature = "CHARTBOOST_APP_SIGNATURE_PLAYPHONE";
		}
		else if (PlatformSettings.billing == PlatformSettings.BillingSystem.Fortumo) {
			adMobUnitId = "ADMOB_INTERSTITIAL_UNIT_ID";
			chartboostId = "CHARTBOOST_APP_ID_FORTUMO";
			chartboostSignature = "CHARTBOOST_APP_SIGNATURE_FORTUMO";
		}
		else {
			adMobUnitId = "ADMOB_INTERSTITIAL_UNIT_ID";
			chartboostId = "CHARTBOOST_APP_ID";
			chartboostSignature = "CHARTBOOST_APP_SIGNATURE";
		}

		// Chartboost is set up only under this setting, and each show method checks the same
		// setting before touching it.
		if (PlatformSettings.ads == PlatformSettings.AdsSystem.Admob) {
			ChartboostAndroidManager.didFinishInterstitialEvent += ChartboostFinish;
			ChartboostAndroid.init(chartboostId, chartboostSignature, true);
			ChartboostAndroid.setImpressionsUseActivities(true);
			ChartboostAndroid.cacheInterstitial("ar_session_start");
			ChartboostAndroid.cacheInterstitial("ar_going_back_to_menu");
			ChartboostAndroid.cacheInterstitial("ar_every_3rd_lap");
		}
	}

	public static void Init()
	{
		instance = new AdsManager();
	}

	/// <summary>
	/// Caches the same location again after an interstitial finishes, so it can be shown the next
	/// time.
	/// </summary>
	private void ChartboostFinish(string location, string reason)
	{
		ChartboostAndroid.cacheInterstitial(location);
	}
	
	public void showAd()
	{
		if (PlayerPrefs.GetInt("removeAds", 0) == 1) { return; }

		// The counter toggles 1, 0, 1, and so on. Odd calls show Chartboost and request an AdMob
		// interstitial, and the next even call displays it if it has loaded.
		videoCounter = (videoCounter + 1) % 2;

		if (PlatformSettings.ads == PlatformSettings.AdsSystem.Admob) {
			// With Google billing every call takes the Chartboost branch, and AdMob is never
			// requested.
			if (videoCounter == 1 || PlatformSettings.billing == PlatformSettings.BillingSystem.Google) {
				if (ChartboostAndroid.hasCachedInterstitial("ar_going_back_to_menu")) {
					ChartboostAndroid.showInterstitial("ar_going_back_to_menu");
				}

				if (PlatformSettings.billing != PlatformSettings.BillingSystem.Google)
					AdMobAndroid.requestInterstital(adMobUnitId);
			}
			else {
				if (AdMobAndroid.isInterstitalReady()) {
					AdMobAndroid.displayInterstital();
				}
			}
		}
	}

	public void showStartAd()
	{
		if (PlayerPrefs.GetInt("removeAds", 0) == 1) { return; }

		if (startAd && PlatformSettings.ads == PlatformSettings.AdsSystem.Admob &&
		    ChartboostAndroid.hasCachedInterstitial("ar_session_start")) {
			ChartboostAndroid.showInterstitial("ar_session_start");
			// The flag stays true if nothing was cached, so a later call can still show the ad.
			startAd = false;
		}
	}

	public void showRunAd()
	{
		if (PlayerPrefs.GetInt("removeAds", 0) == 1) { return; }

		// Counts 1, 2, 0, so the third, sixth and every later third call shows the ad. A turn with
		// nothing cached is skipped, not retried.
		runAd = (runAd + 1) % 3;

		if (runAd == 0 && PlatformSettings.ads == PlatformSettings.AdsSystem.Admob &&
		    ChartboostAndroid.hasCachedInterstitial("ar_every_3rd_lap")) {
			ChartboostAndroid.showInterstitial("ar_every_3rd_lap");
		}
	}
}
