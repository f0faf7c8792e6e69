/*
 * Holds store, analytics and ad-unit identifiers as static readonly strings, kept apart per
 * platform for other code to read.
 */
using UnityEngine;

public class ObjectConfigKeys {

	public static readonly string ITUNES_APP_ID = "YOUR_ITUNES_APP_ID";

	/// <summary>
	/// This field has no initializer, so it keeps its type's default value.
	/// </summary>
	public static readonly AppStoreType  CURRENT_ANDROID_STORE;

	public static readonly string ROTTZCONFIG_ANDROID_KEY = "YOUR_ROTTZCONFIG_ANDROID_KEY";

	public static readonly string FLURRY_ANDROID_KEY = "YOUR_FLURRY_ANDROID_KEY";
	public static readonly string FLURRY_IOS_KEY = "YOUR_FLURRY_IOS_KEY";

	/// <summary>
	/// Android keeps two banner ids, one for 320x50 and one for 728x90, while iOS has a single
	/// banner id.
	/// </summary>
	public static readonly string ADMOB_ANDROID_BANNER_320x50 = "YOUR_ADMOB_ANDROID_BANNER_320x50_ID";
	public static readonly string ADMOB_ANDROID_BANNER_728x90 = "YOUR_ADMOB_ANDROID_BANNER_728x90_ID";

	public static readonly string ADMOB_ANDROID_INTERSTITIAL_KEY = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
	public static readonly string ADMOB_ANDROID_REWARDED_VIDEO = "YOUR_ADMOB_ANDROID_REWARDED_VIDEO_ID";
	
	public static readonly string ADMOB_IOS_BANNER_KEY = "YOUR_ADMOB_IOS_BANNER_ID";
	public static readonly string ADMOB_IOS_INTERSTITIAL_KEY = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";
	public static readonly string ADMOB_IOS_REWARDED_VIDEO = "YOUR_ADMOB_IOS_REWARDED_VIDEO_ID";
	
	public static readonly string AMAZON_ADS_ANDROID_KEY = "YOUR_AMAZON_ADS_ANDROID_KEY";

	public static readonly string GOOGLE_ANALYTICS_ANDROID_KEY = "YOUR_GOOGLE_ANALYTICS_ANDROID_ID";
	public static readonly string GOOGLE_ANALYTICS_IOS_KEY = "YOUR_GOOGLE_ANALYTICS_IOS_ID";
	
}
