/*
 * Copies the inspector's disabled flag into static state on Awake, then in Start initializes the
 * ad SDK with the Google or Amazon credentials chosen by FigSync's billing service and caches an
 * interstitial.
 */
using UnityEngine;

public class ChartBoostHandler : MonoBehaviour {

	public bool disabled;
	/// <summary>
	/// Static so the static cache and show methods can check the flag; Awake sets it before any
	/// Start runs.
	/// </summary>
	private static bool isDisabled;

	public string appIdIOS;
	public string appSignatureIOS;

	public string appIdAndroid;
	public string appSignatureAndroid;

	public string appIdAmazon;
	public string appSignatureAmazon;

	// Use this for initialization
	void Awake () {
		isDisabled = disabled;
		if (isDisabled)
		{
			Debug.Log("CHARTBOOSTHANDLER IS DISABLED!!!");
		}
	}

	void Start () {
		if (!isDisabled) 
		{
			Debug.Log("ChartBoost: Init!");
			// Other billing services skip init, but CacheInterstitial still runs.
			if(FigSync.instance.billingService == FigBillingService.Google)
			{
				Debug.Log("ChartBoost: Android!");
				ChartBoostAndroid.init(appIdAndroid, appSignatureAndroid);
				ChartBoostAndroid.onStart();
			}
			else if(FigSync.instance.billingService == FigBillingService.Amazon)
			{
				Debug.Log("ChartBoost: Amazon!");
				ChartBoostAndroid.init(appIdAmazon, appSignatureAmazon);
				ChartBoostAndroid.onStart();
			}
			CacheInterstitial();
		}
	}


	
	public static void CacheInterstitial () {
		if (!isDisabled) {
			Debug.Log("ChartBoost: Cache Ad!");
			ChartBoostAndroid.cacheInterstitial(null);
		}
	}

	public static void ShowInterstitial () {
		if (!isDisabled) {
			Debug.Log("ChartBoost: Show Ad!");
			ChartBoostAndroid.showInterstitial(null);
		}
	}

}
