/*
 * A persistent singleton that creates and holds the game's manager objects, stores the owned
 * in-app purchases, and routes scene changes, analytics and device rotation. Awake keeps the first
 * instance across scene loads and destroys later copies, then builds the plain-object managers and
 * passes itself to each. Every frame it compares the screen size with the last value it saw; on a
 * change it asks adsManager to resize the banner and sets pendingRefreshBanner. OwnIapItem checks
 * the owned list that SetOwnedIapItens installs, and the ads manager uses it for remove-ads.
 * Events go to both Firebase Analytics and Unity Analytics.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds no data; the constructor ignores its type argument.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}

public class gameManagerScript : MonoBehaviour
{
	public ObjectElementManager elementManager;

	public ObjectDatabaseManager databaseManager;

	public ObjectInterMatchManager interMatchManager;

	public ObjectIntraMatchManager intraMatchManager;

	public ObjectSoundManager soundManager;

	public ObjectPrefsManager prefsManager;

	public ObjectAdsManager adsManager;

	public ObjectMessageManager messageManager;

	public ObjectTranslationManager translationManager;

	public ObjectTextureManager textureManager;

	public ObjectStarManager starManager;

	public ObjectPurchaseManager purchaseManager;

	public ObjectCurrentMatch currentMatch;

	public ObjectLanguageType selectedLangType;

	private List<ObjectIapPurchasableItemType> purchasedItems;

	public static gameManagerScript objectGame;

	public ObjectDifficultyType selectedDiffType = ObjectDifficultyType.VERYEASY;

	private Vector2 screenResolution;

	public float lastPressedRemoveAdsTime;

	public int matchEndedAnimationPendingBoardSeqNum;

	public int selectedBoardPageNumber;

	public int selectedModeCountOfBoards;

	public int selectedModeMaxPageNumber;

	public bool pendingRefreshBanner;

	private void Awake()
	{
		if (objectGame == null)
		{
			// Other scripts reach the game through this static field.
			objectGame = this;
            DontDestroyOnLoad(this);
		}
		else if (this != objectGame)
		{
            Destroy(gameObject);
		}
		elementManager = new ObjectElementManager(this);
		databaseManager = new ObjectDatabaseManager(this);
		intraMatchManager = new ObjectIntraMatchManager(this);
		interMatchManager = new ObjectInterMatchManager(this);
		prefsManager = new ObjectPrefsManager(this);
		translationManager = new ObjectTranslationManager(this);
		starManager = new ObjectStarManager(this);
	}

	private void Start()
	{
		// Starting size used by checkIfResolutionChange to detect changes.
		screenResolution = new Vector2(Screen.width, Screen.height);
		SetLimitTo30FPS();
	}

	private void SetLimitTo30FPS()
	{
		// Unity ignores targetFrameRate while vSyncCount is non-zero.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;
	}

	private void Update()
	{
		checkIfResolutionChange();
	}

	private void checkIfResolutionChange()
	{
		// Also fires on rotation, when width and height swap.
		if (Screen.width != screenResolution.x || Screen.height != screenResolution.y)
		{
			screenResolution = new Vector2(Screen.width, Screen.height);
			adsManager.updateBannerSizeIfNeeded();
			// Only sets the flag for a later refresh; it does not refresh the banner itself.
			pendingRefreshBanner = true;
		}
	}

	public void setCurrentScreen(ObjectScreenType newScreenType)
	{
		string sceneName = string.Empty;
		switch (newScreenType)
		{
		case ObjectScreenType.SPLASH:
			sceneName = "screenSplash";
			break;
		case ObjectScreenType.MAIN_MENU:
			sceneName = "screenMenu";
			break;
		case ObjectScreenType.SELECT_BOARD:
			sceneName = "screenSelectBoard";
			break;
		case ObjectScreenType.MATCH:
			sceneName = "screenMatch";
			break;
		case ObjectScreenType.SETTINGS:
			sceneName = "screenSettings";
			break;
		case ObjectScreenType.SHOP:
			sceneName = "screenShop";
			break;
		}
        SceneManager.LoadScene(sceneName);
	}

	internal void openNativeStoreToRate()
	{
		if (ObjectConfigKeys.CURRENT_ANDROID_STORE == AppStoreType.STORE_GOOGLE_PLAY)
		{
			// Opens the store app through its own link scheme; any other store type opens nothing.
			Application.OpenURL("market://details?id=" + Application.identifier);
		}
		else if (ObjectConfigKeys.CURRENT_ANDROID_STORE == AppStoreType.STORE_AMAZON)
		{
			Application.OpenURL("amzn://apps/android?p=" + Application.identifier);
		}
	}

	public bool OwnIapItem(ObjectIapUnlockableFeatureType feature)
	{
		// Before SetOwnedIapItens runs, no feature counts as owned.
		if (purchasedItems == null)
		{
			return false;
		}
		foreach (ObjectIapPurchasableItemType purchasedItem in purchasedItems)
		{
			// One purchasable item may unlock several features, so each owned item is asked for
			// the feature.
			if (purchasedItem.containsFeature(feature))
			{
				return true;
			}
		}
		return false;
	}

	public void SetOwnedIapItens(List<ObjectIapPurchasableItemType> purchasedItems)
	{
		this.purchasedItems = purchasedItems;
		// Clears the ads manager's read flag each time the owned list is replaced.
		adsManager.SetToReadRemoveAds();
	}

	public List<ObjectIapPurchasableItemType> getOwnedIaps()
	{
		return purchasedItems;
	}

	public void SendEvent(ObjectAnalyticsEventType analyticEvent)
	{
		SendEvent(analyticEvent, string.Empty, string.Empty);
	}

	public void SendEvent(ObjectAnalyticsEventType analyticEvent, string paramName, string paramValue)
	{
		if (Debug.isDebugBuild)
		{
            Debug.Log("Send Event: " + analyticEvent.ToString());
		}
		// An empty parameter name sends the event with no parameters; a null name would throw
		// here.
		if (paramName.Length == 0)
		{
            Firebase.Analytics.FirebaseAnalytics.LogEvent(analyticEvent.ToString());
			Analytics.CustomEvent(analyticEvent.ToString());
		}
		else
		{
            Firebase.Analytics.FirebaseAnalytics.LogEvent(analyticEvent.ToString(), paramName, paramValue);
			string eventName = analyticEvent.ToString();
			Dictionary<string, object> eventData = new Dictionary<string, object>
			{
				{
					paramName,
					paramValue
				}
			};
			Analytics.CustomEvent(eventName, eventData);
		}
	}

	public void ReportError(string errorCode, Exception e)
	{
		if (Debug.isDebugBuild)
		{
            Debug.Log("REPORTED_ERROR: " + errorCode + " - " + e);
		}
        // Firebase receives the error code cut to 30 characters and the message cut to 95: a
        // 40-character code keeps its first 30.
        Firebase.Analytics.FirebaseAnalytics.LogEvent(errorCode.Substring(0, Mathf.Min(errorCode.Length, 30)), "MESSAGE", e.Message.Substring(0, Mathf.Min(e.Message.Length, 95)));
	}

	public bool DeviceAutoRotationIsOn()
	{
		try
		{
			// Calls Android through JNI; any exception, including on other platforms, makes the
			// method return false.
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				using AndroidJavaClass systemSettings = new AndroidJavaClass("android.provider.Settings$System");
				using AndroidJavaObject resolver = currentActivity.Call<AndroidJavaObject>("getContentResolver", new object[0]);
				int accelerometerRotation = systemSettings.CallStatic<int>("getInt", new object[2]
				{
					resolver,
					"accelerometer_rotation"
				});
				// The system setting accelerometer_rotation is 1 when auto-rotation is on.
				return accelerometerRotation == 1;
			}
		}
		catch (Exception)
		{
			return false;
		}
	}

	public void ToggleAutoRotation()
	{
		// Auto-rotation needs both the device setting and the in-game setting to be on. Otherwise
		// auto-rotation to all four orientations is turned off.
		bool autorotate = DeviceAutoRotationIsOn() && prefsManager.isSettingOn(ObjectSettingType.SCREEN_AUTOROTATE);
		Screen.autorotateToPortrait = autorotate;
		Screen.autorotateToPortraitUpsideDown = autorotate;
		Screen.autorotateToLandscapeLeft = autorotate;
		Screen.autorotateToLandscapeRight = autorotate;
		// With AutoRotation, the four flags above decide which orientations the screen may turn
		// to.
		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	private void OnApplicationFocus(bool haveFocus)
	{
		if (haveFocus)
		{
			// Read again on regaining focus, because the device setting may have changed while the
			// app was in the background.
			ToggleAutoRotation();
		}
	}
}
