/*
 * Shows AdMob banner, interstitial and rewarded-video ads, and suppresses the banner and
 * interstitials for players who own the remove-ads purchase. Start only initializes the SDK;
 * initializeAds must run before any ad is built, and after that Update flushes queued analytics
 * events, retries pending rewarded-video loads and keeps an interstitial loading every frame. SDK
 * callbacks only set flags or queue events, which Update handles on a later frame. A granted
 * reward is passed to the game through a flag on the current match, which setRewardedVideoasViewed
 * clears. The banner size is picked from screen size and DPI and rebuilt when that choice changes.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectAdsManager : MonoBehaviour
{
	private const string ADMOB_IOS_APP_ID = "YOUR_ADMOB_IOS_APP_ID";

    private const string ADMOB_ANDROID_APP_ID = "YOUR_ADMOB_ANDROID_APP_ID";

	private gameManagerScript objectGame;

	private bool lastAdsRemovedCached;

	private bool hasReadAdsRemovedFromDatabaseAtLeastOnce;

	private float lastRefreshBannerTime;

	private float lastShownInterstitialTime;

	private bool isAdsInitialized;

	/// <summary>
	/// Size class of the current banner; updateBannerSizeIfNeeded compares against it to decide on
	/// a rebuild.
	/// </summary>
	private AdSize loadedBannerSize;

	private BannerView bannerView;

	private InterstitialAd interstitial;

	private InterstitialAd lastShownInterstitial;

	private bool hasFailedToLoadInterstitial;

	/// <summary>
	/// Remembered so a banner rebuilt after a size change returns to the same shown or hidden
	/// state.
	/// </summary>
	private bool bannerVisibility;

	private RewardBasedVideoAd rewardBasedVideo;

	private string rewardedUnitId;

	private bool hasFailedToLoadVideo;

	private bool rewardBasedEventHandlersSet;

	private bool pendingLoadNewRewardedVideo;

	/// <summary>
	/// Starts at -15 so the first load at Time.time 0 passes the 10 s throttle, since -15 + 10 = -5
	/// &lt;= 0.
	/// </summary>
	private float lastTriedStartLoadVideoTime = -15f;

	private float lastBannerHeightInPixels;

	/// <summary>
	/// Banner height as a fraction of screen height: 100 px on a 1920 px screen gives about 0.052.
	/// </summary>
	private float lastBannerHeightInFactor;

	/// <summary>
	/// Analytics events queued by SDK callbacks and by public methods, sent and cleared by
	/// sendEventsIfNeeded.
	/// </summary>
	private readonly List<ObjectAnalyticsEventType> eventList = new List<ObjectAnalyticsEventType>();

	/// <summary>
	/// Starts far in the past so the first interstitial check passes at once.
	/// </summary>
	private float lastCheckedRequestInterstitial = -99f;

	private void Start()
	{
		// The static instance is assigned in gameManagerScript.Awake.
		objectGame = gameManagerScript.objectGame;
		try
		{
			MobileAds.Initialize(ADMOB_ANDROID_APP_ID);
		}
		catch (Exception e)
		{
            Debug.Log("ERROR_ADMOB_INITIALIZE_MOBILEADS: " + e);
		}
	}

	private void Update()
	{
		// Nothing runs per frame until initializeAds has been called.
		if (isAdsInitialized)
		{
			sendEventsIfNeeded();
			loadRewardedVideoIfNeeded();
			RequestInterstitialIfNeeded();
		}
	}

	private void RequestRewardBasedVideo()
	{
		rewardedUnitId = ObjectConfigKeys.ADMOB_ANDROID_REWARDED_VIDEO;
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		// RewardBasedVideoAd.Instance is a shared singleton, so handlers are attached once;
		// attaching again would fire each callback twice.
		if (!rewardBasedEventHandlersSet)
		{
			rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
			rewardBasedEventHandlersSet = true;
		}
		startLoadingRewardedVideo();
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		// A reward earned with no current match is not recorded anywhere.
		if (objectGame.currentMatch != null)
		{
			objectGame.currentMatch.isPendingGiveRewardFromVideo = true;
		}
	}

	private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		hasFailedToLoadVideo = true;
	}

	private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		// The reload is deferred to Update through the flag rather than started inside the
		// callback.
		pendingLoadNewRewardedVideo = true;
	}

	private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		hasFailedToLoadInterstitial = true;
	}

	private void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		eventList.Add(ObjectAnalyticsEventType.REWARDED_VIDEO_STARTED);
	}

	private void loadRewardedVideoIfNeeded()
	{
		// The flag stays set while the throttle skips the load, so the load starts once it allows.
		if (pendingLoadNewRewardedVideo)
		{
			pendingLoadNewRewardedVideo = !startLoadingRewardedVideo();
		}
	}

	private bool startLoadingRewardedVideo()
	{
		// At most one load start per 10 s of scaled game time. A try at 20 s blocks further starts
		// until 30 s. Returns whether a load started.
		if (lastTriedStartLoadVideoTime + 10f <= Time.time)
		{
			lastTriedStartLoadVideoTime = Time.time;
			// Cleared before each attempt so only a failure of this load can trigger a retry.
			hasFailedToLoadVideo = false;
			AdRequest request = new AdRequest.Builder().Build();
			rewardBasedVideo.LoadAd(request, rewardedUnitId);
			return true;
		}
		return false;
	}

	public void showRewardedVideoNow()
	{
		if (isRewardedAdLoaded())
		{
			rewardBasedVideo.Show();
		}
	}

	public bool isRewardedAdLoaded()
	{
		// Returns false before RequestRewardBasedVideo has run; when the last load failed, it also
		// starts a new load, subject to the 10 s throttle.
		if (rewardBasedVideo == null)
		{
			return false;
		}
        if (rewardBasedVideo.IsLoaded())
        {
            return true;
        }
		if (hasFailedToLoadVideo)
        {
			startLoadingRewardedVideo();
        }
		return false;
	}

	private void RequestBanner(AdSize bannerSizeParam)
	{
        string bannerId = ObjectConfigKeys.ADMOB_ANDROID_BANNER_320x50;
		// Only Leaderboard uses the 728x90 unit; every other size uses the 320x50 unit.
		if (bannerSizeParam == AdSize.Leaderboard)
        {
            bannerId = ObjectConfigKeys.ADMOB_ANDROID_BANNER_728x90;
        }
		loadedBannerSize = bannerSizeParam;
		bannerView = new BannerView(bannerId, bannerSizeParam, AdPosition.Bottom);
		AdRequest request;
		if (Debug.isDebugBuild)
		{
			request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3")
				.Build();
		}
		else
		{
			request = new AdRequest.Builder().Build();
		}
		bannerView.LoadAd(request);
        // Read straight after LoadAd and cached for GetBannerHeightPercent.
        lastBannerHeightInPixels = bannerView.GetHeightInPixels();
        lastBannerHeightInFactor = lastBannerHeightInPixels / (1f * Screen.height);
	}

	private void RequestInterstitialIfNeeded()
	{
		// Checked every 7.5 s of unscaled time. A new interstitial is built only after the
		// previous one was shown and cleared, or failed to load and was destroyed.
		if (lastCheckedRequestInterstitial + 7.5f <= Time.realtimeSinceStartup)
		{
			lastCheckedRequestInterstitial = Time.realtimeSinceStartup;
			// A failed ad is destroyed so a new one is created within the same check.
			if (hasFailedToLoadInterstitial)
			{
				hasFailedToLoadInterstitial = false;
				interstitial.Destroy();
				interstitial = null;
			}
			if (interstitial == null)
			{
				// The last shown interstitial has closed by now, since the game stays paused while
				// it is on screen.
				if (lastShownInterstitial != null)
				{
					lastShownInterstitial.Destroy();
					lastShownInterstitial = null;
				}
			    string adId = ObjectConfigKeys.ADMOB_ANDROID_INTERSTITIAL_KEY;
				interstitial = new InterstitialAd(adId);
				interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
				AdRequest request;
				if (Debug.isDebugBuild)
				{
					request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3")
						.Build();
				}
				else
				{
					request = new AdRequest.Builder().Build();
				}
				interstitial.LoadAd(request);
			}
		}
	}

	public bool isAdsRemoved()
	{
		if (objectGame == null)
		{
			return false;
		}
		// The debug switch forces ads to show even for owners of the remove-ads purchase.
		if (ObjectConfigDebug.is_FORCE_SHOW_ADS())
		{
			return false;
		}
		return objectGame.OwnIapItem(ObjectIapUnlockableFeatureType.REMOVE_ADS);
	}

	public void initializeAds()
	{
		if (!isAdsInitialized)
		{
			isAdsInitialized = true;
			// Owners of the remove-ads purchase still get rewarded videos but no banner.
			if (isAdsRemoved())
			{
				initializeRewardedVideos();
			}
			else
			{
				initializeBanners();
				initializeRewardedVideos();
				// The banner is created hidden; showBanner makes it visible.
				hideBanner();
			}
		}
	}

	private void initializeRewardedVideos()
	{
		RequestRewardBasedVideo();
	}

	private void initializeBanners()
	{
		// The banner may use at most 12% of the screen height.
		int bannerAreaHeight = (int)(Screen.height * 0.12f);
		int width = Screen.width;
		AdSize bannerSizeParam = AdSize.Banner;
		float currentDevicePPI = Screen.dpi;
		// Leaderboard needs 728x90 dp, scaled by dpi/160. At 320 dpi the factor is 2, so it needs
		// width >= 1456 px and an area >= 180 px; a 1600 px high screen gives 192.
		if (width >= 728f * (currentDevicePPI / 160f) && bannerAreaHeight >= 90f * (currentDevicePPI / 160f))
		{
			bannerSizeParam = AdSize.Leaderboard;
		}
		RequestBanner(bannerSizeParam);
	}

	public void hideBanner()
	{
		if (bannerView != null && isAdsInitialized)
		{
			bannerView.Hide();
			bannerVisibility = false;
		}
	}

	public void showBanner()
	{
		if (!isAdsRemoved())
		{
			// initializeAds does nothing if ads were already initialized.
			if (bannerView == null || !isAdsInitialized)
			{
				initializeAds();
			}
			// Ads initialized while removed have no banner yet.
			if (bannerView == null)
			{
				initializeBanners();
			}
			bannerView.Show();
			bannerVisibility = true;
		}
	}

	public float GetBannerHeightPercent()
	{
		if (isAdsRemoved())
		{
			return 0f;
		}
		if (bannerView == null || !isAdsInitialized)
		{
			return 0f;
		}
		return lastBannerHeightInFactor;
	}

	public void onIapPurchaseChanged()
	{
		// Records the press time for the game whether or not the purchase removed ads.
		objectGame.lastPressedRemoveAdsTime = Time.time;
		if (isAdsRemoved())
		{
			hideBanner();
		}
	}

	public void showInterstitialIfApplicable()
	{
		if (!isAdsRemoved() && interstitial != null && interstitial.IsLoaded())
		{
			// Before the player has finished the required number of matches, the gap is 1.4 times
			// longer: 60 s becomes 84 s.
			float timeBetweenInterstitials = ObjectConfigDebug.getTimeBetweenInterstitialsSec();
			int numberOfMatchesFinished = objectGame.prefsManager.getNumberOfMatchesFinished();
			if (numberOfMatchesFinished < ObjectConfigConstants.RATING_NUMBER_OF_MATCHES_NEEDED)
			{
				timeBetweenInterstitials *= 1.4f;
			}
			// Uses scaled game time, like the throttle for rewarded videos.
			if (lastShownInterstitialTime + timeBetweenInterstitials <= Time.time)
			{
				lastShownInterstitialTime = Time.time;
				interstitial.Show();
				// Clearing the reference lets RequestInterstitialIfNeeded load a fresh ad; the shown
				// one is kept until then to be destroyed.
				lastShownInterstitial = interstitial;
				interstitial = null;
				eventList.Add(ObjectAnalyticsEventType.SHOW_INTERSTITIAL);
			}
		}
	}

	public void updateBannerSizeIfNeeded()
	{
		if (!isAdsRemoved() && isAdsInitialized)
		{
			int bannerAreaHeight = (int)(Screen.height * 0.12f);
			int width = Screen.width;
			AdSize adSize = AdSize.Banner;
			float currentDevicePPI = Screen.dpi;
			if (width >= 728f * (currentDevicePPI / 160f) && bannerAreaHeight >= 90f * (currentDevicePPI / 160f))
			{
				adSize = AdSize.Leaderboard;
			}
			// Rebuilds only when the size class changes, not on every resolution change.
			if (adSize != loadedBannerSize)
			{
				bannerView.Destroy();
				RequestBanner(adSize);
				if (!bannerVisibility)
				{
					hideBanner();
				}
				else
				{
					showBanner();
				}
			}
		}
	}

	public void SetToReadRemoveAds()
	{
		hasReadAdsRemovedFromDatabaseAtLeastOnce = false;
	}

	public void setRewardedVideoasViewed()
	{
		// Requires a current match; it clears the flag set by HandleRewardBasedVideoRewarded.
		objectGame.currentMatch.isPendingGiveRewardFromVideo = false;
		// Restarting the interstitial timer here keeps an interstitial from following a rewarded
		// video right away.
		lastShownInterstitialTime = Time.time;
		eventList.Add(ObjectAnalyticsEventType.REWARDED_VIDEO_FINISHED_REWARD);
	}

	private void sendEventsIfNeeded()
	{
		if (eventList.Count <= 0)
		{
			return;
		}
		// Events are sent in the order they were queued; the list is cleared only after all are
		// sent.
		foreach (ObjectAnalyticsEventType analyticEvent in eventList)
		{
			objectGame.SendEvent(analyticEvent);
		}
		eventList.Clear();
	}

	public void RefreshBanner()
	{
		// Picks the banner size again from the current screen and always ends with the banner
		// shown, even if it was hidden before.
		if (!isAdsRemoved() && bannerView != null && isAdsInitialized)
		{
			hideBanner();
			bannerView.Destroy();
			initializeBanners();
			showBanner();
		}
	}
}
