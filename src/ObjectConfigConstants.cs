/*
 * Holds game-wide tuning values as static readonly fields: element counts, ad timing, world and
 * element sizes, shake periods per difficulty, rating prompt thresholds, the shop price and
 * per-difficulty position bounds. The visible width and height fields are computed from those
 * bounds when the type initializes. Each span is multiplied by 10, the same factor ObjectUtil
 * applies to the minimum bounds when it places elements at random.
 */
using UnityEngine;

public class ObjectConfigConstants {

	public static readonly int ELEMENTS_VERSION_NUMBER = 3;
	public static readonly int NUMBER_OF_ELEMENTS = 251;
	
	
	/// <summary>
	/// ObjectConfigDebug.getTimeBetweenInterstitialsSec returns this value unless its debug switch
	/// is on; 420 seconds is 7 minutes.
	/// </summary>
	public static readonly int TIME_BETWEEN_INTERSTITIAL_SEC = 420;
	public static readonly float WORLD_GRID_SIZE = 10000.0f;
	public static readonly float WORLD_ELEMENT_BASE_SIZE = 260.0f;
	/// <summary>
	/// Shake periods double with each difficulty step: 10, 20, 40 and 80 seconds.
	/// </summary>
	public static readonly float SHAKE_PERIOD_FOR_VERYEASY_SECONDS = 10.0f;
	public static readonly float SHAKE_PERIOD_FOR_EASY_SECONDS = 20.0f;
	public static readonly float SHAKE_PERIOD_FOR_MEDIUM_SECONDS = 40.0f;
	public static readonly float SHAKE_PERIOD_FOR_HARD_SECONDS = 80.0f;
	public static readonly int RATING_NUMBER_OF_MATCHES_NEEDED = 3;
	public static readonly int RATING_TIME_HOURS_ON_REMIND_LATER = 48; // 2 days...
	public static readonly int MAX_RATINGS_BEFORE_DOUBLE_TIME = 2;
	public static readonly string UNITY_DATABASE_PATH = "/StreamingAssets/";
	public static readonly int CHALLENGE_ELEMENT_ID = 9999;
	public static readonly int SEL_BOARD_TOASTS_PER_LINE = 3;
	public static readonly int SEL_BOARD_LINES_PER_PAGE = 3;
	/// <summary>
	/// ObjectShopElement uses this as the star price of every locked element.
	/// </summary>
	public static readonly int PRIZE_PRICE = 20;

	public static readonly int VERYEASY_MIN_X_POS = 370;
	public static readonly int VERYEASY_MAX_X_POS = 625;
	public static readonly int EASY_MIN_X_POS = 370;
	public static readonly int EASY_MAX_X_POS = 625;
	
	/// <summary>
	/// Bounds widen as difficulty rises: x runs 370–625 for easy, 250–750 for medium and 125–875
	/// for hard.
	/// </summary>
	public static readonly int MEDIUM_MIN_X_POS = 250;
	public static readonly int MEDIUM_MAX_X_POS = 750;
	public static readonly int HARD_MIN_X_POS = 125;
	public static readonly int HARD_MAX_X_POS = 875;
	
	public static readonly int VERYEASY_MIN_Y_POS = 340;
	public static readonly int VERYEASY_MAX_Y_POS = 660;
	public static readonly int EASY_MIN_Y_POS = 340;
	public static readonly int EASY_MAX_Y_POS = 660;
	
	public static readonly int MEDIUM_MIN_Y_POS = 200;
	public static readonly int MEDIUM_MAX_Y_POS = 800;
	public static readonly int HARD_MIN_Y_POS = 50;
	public static readonly int HARD_MAX_Y_POS = 950;
	
	/// <summary>
	/// Static initializers run in textual order, so these lines must stay below the bounds they
	/// read; placed above them, they would read zero. Example: easy width is (625-370)*10 = 2550
	/// and easy height is (660-340)*10 = 3200.
	/// </summary>
	public static readonly float WORLD_EASY_VISIBLE_WIDTH = (EASY_MAX_X_POS - EASY_MIN_X_POS)*10.0f;
	public static readonly float WORLD_EASY_VISIBLE_HEIGHT = (EASY_MAX_Y_POS - EASY_MIN_Y_POS)*10.0f ;
	public static readonly float WORLD_MEDIUM_VISIBLE_WIDTH = (MEDIUM_MAX_X_POS - MEDIUM_MIN_X_POS)*10.0f;
	public static readonly float WORLD_MEDIUM_VISIBLE_HEIGHT = (MEDIUM_MAX_Y_POS - MEDIUM_MIN_Y_POS)*10.0f;
	public static readonly float WORLD_HARD_VISIBLE_WIDTH = (HARD_MAX_X_POS - HARD_MIN_X_POS)*10.0f;
	public static readonly float WORLD_HARD_VISIBLE_HEIGHT = (HARD_MAX_Y_POS - HARD_MIN_Y_POS)*10.0f;
}
