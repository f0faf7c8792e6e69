/*
 * Keeps debug switches as private flags and exposes each one through a static getter. Each getter
 * returns false whenever Debug.isDebugBuild is false, so a release build ignores the flags
 * whatever their value. getTimeBetweenInterstitialsSec builds on one of these getters to shorten
 * the ad interval when that switch is on.
 */
using UnityEngine;

public class ObjectConfigDebug {

	/// <summary>
	/// Every flag here is false, so even a debug build behaves like release until one of them is
	/// set to true.
	/// </summary>
	private static readonly bool DEBUG_REPLACE_STATIC_DATABASE_FROM_CSV = false;
	private static readonly bool DEBUG_DELETE_DATABASE_DYNAMIC = false;
	private static readonly bool DEBUG_CHEAT_MODE_ACTIVE = false;

	private static readonly bool DEBUG_AMAZON_AD_DEBUG_MODE = false;
	private static readonly bool DEBUG_ADS_REMOVED = false;
	private static readonly bool DEBUG_FORCE_SHOW_ADS = false;
	private static readonly bool DEBUG_SHOW_INTERSTITIAL_AD_EVERY_TIME = false;
	private static readonly bool DEBUG_FORCE_SHOW_RATING = false;
	
	private static readonly bool DEBUG_LOG_FPS_TO_CONSOLE = false;
	/// <summary>
	/// Left null since it has no initializer.
	/// </summary>
	private static readonly ObjectLanguageType DEBUG_FORCE_IOS_LANGUAGE;
	private static readonly bool DEBUG_FORCE_FAST_SHAKE_ELEMENT = false;
	private static readonly bool DEBUG_FAKE_FINISHED_LEVELS_FOR_SCREENSHOT = false;


	public static bool is_SHOW_INTERSTITIAL_AD_EVERY_TIME(){
		// UnityEngine.Debug.isDebugBuild is true in the Editor and in development builds, so only
		// those builds can see the flag.
		if (Debug.isDebugBuild == false) {
			return false;
		}
		return DEBUG_SHOW_INTERSTITIAL_AD_EVERY_TIME;
	}
	
	public static float getTimeBetweenInterstitialsSec(){
		// Example: in a debug build with the switch on, this returns 15 seconds. Otherwise it
		// returns the 420 from ObjectConfigConstants, with the int converted to float implicitly.
		if (is_SHOW_INTERSTITIAL_AD_EVERY_TIME ()) {
			return 15.0f;
		}
		return ObjectConfigConstants.TIME_BETWEEN_INTERSTITIAL_SEC;
	}

	public static bool is_DELETE_DATABASE_DYNAMIC(){
		if (Debug.isDebugBuild == false) {
			return false;
		}
		return DEBUG_DELETE_DATABASE_DYNAMIC;
		
	}
	
	public static bool is_DEBUG_REPLACE_STATIC_DATABASE_FROM_CSV(){

		// The log runs before the build check, so every call in a debug build prints it whatever
		// the flag holds. Release builds skip both the log and the flag.
		if(Debug.isDebugBuild){
			Debug.Log ("Opcao de Recriar banco alterada para soh apagar e pegar db novamente... txt config removido para nao entrar no apk pelo tamanho");
		}

		if (Debug.isDebugBuild == false) {
			return false;
		}
		return DEBUG_REPLACE_STATIC_DATABASE_FROM_CSV;
	}
	
	

	
	
	public static bool is_FORCE_REMOVE_ADS(){
		if (Debug.isDebugBuild == false) {
			return false;
		}
		return DEBUG_ADS_REMOVED;
	}
	
	public static bool is_FORCE_SHOW_ADS(){
		if (Debug.isDebugBuild == false) {
			return false;
		}
		return DEBUG_FORCE_SHOW_ADS;
	}
	
	
	public static bool is_DEBUG_FORCE_FAST_SHAKE_ELEMENT(){
		if(Debug.isDebugBuild == false){
			return false;
		}
		return DEBUG_FORCE_FAST_SHAKE_ELEMENT;
	}
	
	
	
	public static bool is_DEBUG_CHEAT_MODE_ACTIVE(){
		if(Debug.isDebugBuild == false){
			return false;
		}
		return DEBUG_CHEAT_MODE_ACTIVE;
	}
	
	
	public static bool is_DEBUG_FORCE_SHOW_RATING(){
		if(Debug.isDebugBuild == false){
			return false;
		}
		return DEBUG_FORCE_SHOW_RATING;
	}




	public static bool is_DEBUG_FAKE_FINISHED_LEVELS_FOR_SCREENSHOT(){
		if(Debug.isDebugBuild == false){
			return false;
		}
		return DEBUG_FAKE_FINISHED_LEVELS_FOR_SCREENSHOT;
	}
	
}
