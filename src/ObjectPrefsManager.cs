/*
 * Stores and reads the game's persistent preferences through objectGame.databaseManager, giving
 * each value a fixed key or a key built from a prefix plus codes or names. Every public method
 * makes one or two typed reads or writes and passes a default that is used when the key was never
 * set. Booleans are kept as ints (nonzero means true), and longs go through the same
 * SetPrefsInt/GetPrefsInt calls. Some setters do more than write: the sound setter resets a flag
 * on the sound manager, and the setting setter also sends an analytics event.
 */
using System; 
using UnityEngine;

public class ObjectPrefsManager
{

	public static readonly string PREFERENCES_NAME = "FindObject";
	public static readonly string OBJECT_SOUNDEFFECTS = "OBJECT_SOUNDEFFECTS";
	public static readonly string OBJECT_NUMBER_OF_EXECUTIONS = "OBJECT_NUMBER_OF_EXECUTIONS";
	public static readonly string OBJECT_NUMBER_OF_MATCHES_FINISHED = "OBJECT_NUMBER_OF_MATCHES_FINISHED";
	private static readonly string OBJECT_LAST_EXECUTION_CONSIDERED = "OBJECT_LAST_EXECUTION_CONSIDERED";
	public static readonly string OBJECT_APP_RATE_FINISHED = "OBJECT_APP_RATE_FINISHED";

	//Settings
	private static readonly string OBJECT_LAST_SHOWN_INTERSTITIAL = "OBJECT_LAST_SHOWN_INTERSTITIAL";
	private static readonly string OBJECT_LAST_COUNT_OF_REMIND_ME_LATER = "OBJECT_LAST_COUNT_OF_REMIND_ME_LATER";
	public static readonly string OBJECT_DEVID = "OBJECT_DEVID";
	private static readonly string OBJECT_CURRENT_SELECTION_BOARD_NUMBER_PREFIX = "OBJECT_CURRENT_SELECTION_BOARD_NUMBER_PREFIX";
	private static readonly string OBJECT_LAST_SELECTED_LANGUAGE = "OBJECT_LAST_SELECTED_LANGUAGE";
	/// <summary>
	/// The stored key text differs from the constant's name; the text is what persists, so changing
	/// it would make saved values unreachable.
	/// </summary>
	private static readonly string OBJECT_ALREADY_PLAYED_HARD_DIFF = "OBJECT_FIRST_TIME_MEDIUM";
	private static readonly string OBJECT_ALREADY_PLAYED_INSANE_DIFF = "OBJECT_FIRST_TIME_HARD";
	private static readonly string OBJECT_HAS_SET_INITIAL_DEVICE_LANGUAGE = "OBJECT_HAS_SET_INITIAL_DEVICE_LANGUAGE";
	public static readonly string OBJECT_SETTING = "OBJECT_SETTING_";
	private static readonly string OBJECT_ELEMENTS_VERSION = "OBJECT_ELEMENTS_VERSION";
	private static readonly string OBJECT_FIND_ALL_OBJECTS_FIRST_CHECK = "OBJECT_FIND_ALL_OBJECTS_FIRST_CHECK";
	private static readonly string OBJECT_STARS_COUNT = "OBJECT_STARS_COUNT";
	private static readonly string OBJECT_LAST_GAME_DATE = "OBJECT_LAST_GAME_DATE";
	private static readonly string OBJECT_FIRST_TIME_MSG = "OBJECT_FIRST_TIME_MSG_";
	private static readonly string OBJECT_LAST_ASKED_RATE_GAME = "OBJECT_LAST_ASKED_RATE_GAME";
	/// <summary>
	/// Supplies databaseManager for all storage, plus soundManager and SendEvent, so it must be set
	/// before any method runs.
	/// </summary>
	private readonly gameManagerScript objectGame;

	public ObjectPrefsManager(gameManagerScript objectGame)
	{
		this.objectGame = objectGame;
	}

	private void putString(string key, string value)
	{
		objectGame.databaseManager.SetPrefsString(key, value);
	}

	private void putInt(string key, int value)
	{
		objectGame.databaseManager.SetPrefsInt(key, value);
	}

	private void putLong(string key, long value)
	{
		// Stores the long through the same SetPrefsInt call used for ints; getLong reads it back
		// with GetPrefsInt.
		objectGame.databaseManager.SetPrefsInt(key, value);
	}

	private long getLong(string key, long defaultVal)
	{
		return objectGame.databaseManager.GetPrefsInt(key, defaultVal);
	}

	private string getString(string key, string defaultVal)
	{
		return objectGame.databaseManager.GetPrefsString(key, defaultVal);
	}

	private int getInt(string key, int defaultVal)
	{
		// GetPrefsInt returns a wider value, so it is narrowed to int here for every int-valued
		// preference.
		return (int)objectGame.databaseManager.GetPrefsInt(key, defaultVal);
	}

	private bool getBoolean(string key, bool defaultVal)
	{
		// The boolean default is turned into 1 or 0 so that an unset key still reports the
		// requested default.
		int val = getInt(key, defaultVal ? 1 : 0);
		return (val != 0);
	}

	/**
	 * SoundEffects
	 */
	public bool isSoundEffectsOn()
	{
		// The default of 1 means sound effects are on until the player turns them off.
		return getInt(OBJECT_SOUNDEFFECTS, 1) > 0;
	}

	public void setSoundEffectsOn(bool isOn)
	{
		putInt(OBJECT_SOUNDEFFECTS, isOn ? 1 : 0);
		// After the value changes, the sound manager's isSoundPrefRead flag is cleared so it no
		// longer reports the preference as read.
		objectGame.soundManager.isSoundPrefRead = false;
	}

	/**
	 * Matches Finished
	 */
	public int getNumberOfMatchesFinished()
	{
		return getInt(OBJECT_NUMBER_OF_MATCHES_FINISHED, 0);
	}

	public void incrementNumberOfMatchesFinished()
	{
		int matchesFinished = getInt(OBJECT_NUMBER_OF_MATCHES_FINISHED, 0);
		putInt(OBJECT_NUMBER_OF_MATCHES_FINISHED, matchesFinished + 1);
	}

	/**
	 * Number of app executions
	 */
	public void incrementExecutions()
	{
		// Milliseconds since the Unix epoch in UTC, matching the value saved in
		// OBJECT_LAST_EXECUTION_CONSIDERED.
		long curTime = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
		long lastExecConsidered = getLong(OBJECT_LAST_EXECUTION_CONSIDERED, 0);
		if (lastExecConsidered > curTime)
		{
			// A saved time later than now (for example after the clock was set back) is treated as
			// never, so this run is counted.
			lastExecConsidered = 0;
		}

		// Increment executions
		if (lastExecConsidered + (30 * 60 * 1000) <= curTime)
		{
			int executions = getInt(OBJECT_NUMBER_OF_EXECUTIONS, 0);
			putInt(OBJECT_NUMBER_OF_EXECUTIONS, executions + 1);
			putLong(OBJECT_LAST_EXECUTION_CONSIDERED, curTime);
		}
	}

	/**
	 * App rate
	 */
	public bool isRatingFinished()
	{
		return getInt(OBJECT_APP_RATE_FINISHED, 0) > 0;
	}

	public void setRatingFinished(bool isPositiveAnswer)
	{
		// A declined prompt stores 2 and an accepted one stores 1, so isRatingFinished returns
		// true for either answer.
		int value = 2;
		if (isPositiveAnswer)
			value = 1;
		putInt(OBJECT_APP_RATE_FINISHED, value);
	}



	public int GetHoursSinceLastRateTheGame()
	{
		String lastAsked = getString(OBJECT_LAST_ASKED_RATE_GAME, String.Empty);
		if (lastAsked == String.Empty)
		{
			// On the first call there is no saved time yet, so now is saved and the result is 0
			// hours.
			SetAskedRateTheGameNow();
			lastAsked = System.DateTime.Now.ToString();
		}

		DateTime DateLastShown = Convert.ToDateTime(lastAsked);
		TimeSpan span = System.DateTime.Now.Subtract(DateLastShown);

		// The cast truncates toward zero, so 2.5 hours since the last ask returns 2.
		return (int)(span.TotalHours);
	}

	public void SetAskedRateTheGameNow()
	{
		putString(OBJECT_LAST_ASKED_RATE_GAME, System.DateTime.Now.ToString());
	}

	/**
	 * Interstitial
	 */

	public void incrementRemindMeLater()
	{
		int remindMeLaterCount = getInt(OBJECT_LAST_COUNT_OF_REMIND_ME_LATER, 0);
		remindMeLaterCount = remindMeLaterCount + 1;
		putInt(OBJECT_LAST_COUNT_OF_REMIND_ME_LATER, remindMeLaterCount);
	}

	public int getRemindMeLaterCount()
	{
		return getInt(OBJECT_LAST_COUNT_OF_REMIND_ME_LATER, 0);
	}

	public int getNextInterstitialCount()
	{
		int interstitialCount = getInt(OBJECT_LAST_SHOWN_INTERSTITIAL, 0);
		interstitialCount = interstitialCount + 1;
		// Saved before returning, so the first call returns 1 and each later call returns one
		// more.
		putInt(OBJECT_LAST_SHOWN_INTERSTITIAL, interstitialCount);
		return interstitialCount;
	}

	public void toggleSoundEnabled()
	{
		setSoundEffectsOn(!isSoundEffectsOn());
	}

	/**
	 * Games API
	 */

	public String getGamesApiPlayerName()
	{
		// Defaults to null only when never set; after setGamesApiPlayerInfo clears the info, this
		// returns an empty string instead.
		return getString("GAMESAPI_PLAYER_NAME", null);
	}

	public String getGamesApiPlayerId()
	{
		return getString("GAMESAPI_PLAYER_ID", null);
	}

	public void setGamesApiPlayerInfo(string playerId, string playerName)
	{
		if (playerName != null)
		{
			// Quotes, semicolons and double quotes become spaces, then the name is trimmed, so
			// "O'Neil;" is stored as "O Neil".
			playerName = playerName.Replace('\'', ' ');
			playerName = playerName.Replace(';', ' ');
			playerName = playerName.Replace('\"', ' ');
			playerName = playerName.Trim();
		}
		// An id without a usable name is dropped together with it, so either both values are
		// stored or both are cleared.
		if (playerId == null || playerName == null || playerName.Length == 0)
		{
			playerId = null;
			playerName = null;
		}
		if (playerId == null)
		{
			putString("GAMESAPI_PLAYER_ID", string.Empty);
			putString("GAMESAPI_PLAYER_NAME", string.Empty);
		}
		else
		{
			putString("GAMESAPI_PLAYER_ID", playerId);
			putString("GAMESAPI_PLAYER_NAME", playerName);
		}
	}

	// Selection Board Page

	public int getSelectionBoardNumber(ObjectDifficultyType diffType, ObjectLanguageType langType)
	{
		// Each difficulty and language pair keeps its own page, which starts at 1.
		return getInt(OBJECT_CURRENT_SELECTION_BOARD_NUMBER_PREFIX + diffType.diffCode + langType.langCode, 1);
	}

	public void setSelectionBoardNumber(ObjectDifficultyType diffType, ObjectLanguageType langType, int pageNum)
	{
		putInt(OBJECT_CURRENT_SELECTION_BOARD_NUMBER_PREFIX + diffType.diffCode + langType.langCode, pageNum);
	}

	// Language
	public ObjectLanguageType getLastSelectedLanguage()
	{
		// If no language was ever saved, the device language code is used before it is converted
		// back to a type.
		String languageCode = getString(OBJECT_LAST_SELECTED_LANGUAGE, ObjectLanguageType.GetDeviceLang().langCode);
		
		return ObjectLanguageType.fromName(languageCode);
	}

	public void setLastSelectedLanguage(ObjectLanguageType langType)
	{
		putString(OBJECT_LAST_SELECTED_LANGUAGE, langType.langCode);
	}

	// Indicates if the user has ever played Hard difficulty.
	public bool hasEverPlayedHard()
	{
		return getInt(OBJECT_ALREADY_PLAYED_HARD_DIFF, 0) != 0;
	}

	// Indicates that the user has played hard difficulty
	public void setAlreadyPlayedHard()
	{
		putInt(OBJECT_ALREADY_PLAYED_HARD_DIFF, 1);
	}

	// Indicates if the user has ever played Insane difficulty.
	public bool hasEverPlayedInsane()
	{
		return getInt(OBJECT_ALREADY_PLAYED_INSANE_DIFF, 0) != 0;
	}

	// Indicates that the user has played insane difficulty
	public void setAlreadyPlayedInsane()
	{
		putInt(OBJECT_ALREADY_PLAYED_INSANE_DIFF, 1);
	}

	// Set the Device language as the first language suggested
	public void initializeDefaultLanguageIfNeeded()
	{
		// Do not overrite the default selection
		bool performed = getBoolean(OBJECT_HAS_SET_INITIAL_DEVICE_LANGUAGE, false);
		if (performed)
		{
			return;
		}
		// The flag is written before the language, so this setup runs only once even if the player
		// later picks another language.
		putInt(OBJECT_HAS_SET_INITIAL_DEVICE_LANGUAGE, 1);

		// Set as device language, if exists, if not set to EN
		ObjectLanguageType deviceLang = ObjectLanguageType.GetDeviceLang();
		if (deviceLang == null)
		{
			// Falls back to English when the device language has no matching type.
			deviceLang = ObjectLanguageType.EN;
		}
		setLastSelectedLanguage(deviceLang);
	}

	public void setSettingOn(bool isOn, ObjectSettingType setting)
	{
		putInt(OBJECT_SETTING + setting.GetName(), isOn ? 1 : 0);
		// Each change is also reported as an analytics event, with the new state sent as
		// bool.ToString().
		objectGame.SendEvent(ObjectAnalyticsEventType.CHANGE_SETTING, setting.GetName(), isOn.ToString());
	}

	public bool isSettingOn(ObjectSettingType setting)
	{
		// Each setting has its own default, used when the player has never changed it.
		return getInt(OBJECT_SETTING + setting.GetName(), setting.defaultVal) > 0;
	}

	public int getElementsVersionNumber()
	{
		return getInt(OBJECT_ELEMENTS_VERSION, 1);
	}

	public void setElementsVersionNumber(int versionNum)
	{
		putInt(OBJECT_ELEMENTS_VERSION, versionNum);
	}

	public int getStarsCount()
	{
		return getInt(OBJECT_STARS_COUNT, 0);
	}

	public void setNewStarCount(int newStarCount)
	{

		if (newStarCount < 0)
		{
			// Negative counts are clamped to zero, so the stored star total is never below 0.
			newStarCount = 0;
		}

		putInt(OBJECT_STARS_COUNT, newStarCount);
	}
	// First game
	public bool isFirstMatchOfDay()
	{
		// "000" means no match was ever recorded, so the first match ever also counts as the first
		// of the day.
		string lastGameDateStr = getString(OBJECT_LAST_GAME_DATE, "000");
		if (lastGameDateStr.Equals("000"))
		{
			return true;
		}
		DateTime now = System.DateTime.Now;
		// Compared with the local date in the same yyyyMMdd form that setLastMatchDate writes; the
		// two formats must match for this check to work.
		String todayStr = now.ToString("yyyyMMdd");
		if (lastGameDateStr.Equals(todayStr))
		{
			return false;
		}
		return true;
	}

	public void setLastMatchDate(DateTime date)
	{
		String dateStr = date.ToString("yyyyMMdd");
		putString(OBJECT_LAST_GAME_DATE, dateStr);
	}

	public bool hasEverShowedTheMessage(ObjectFirstTimeMsgType msg)
	{
		// Each message type gets its own key from its ToString name, so marking one message as
		// shown does not affect the others.
		return (getInt(OBJECT_FIRST_TIME_MSG + msg.ToString(), 0) != 0);
	}

	public void setMessageAsShowed(ObjectFirstTimeMsgType msg)
	{
		putInt(OBJECT_FIRST_TIME_MSG + msg.ToString(), 1);
	}
}
