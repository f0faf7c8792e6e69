/*
 * Runs the splash screen. It shows a translated loading text whose trailing dots cycle every half
 * second, then starts the loading sequence shortly after Start. Once the sequence sets its
 * finished flag, the screen switches to the main menu. The loading work runs inside one Invoke
 * callback on the main thread, so the animation does not advance until it returns; the next Update
 * then sees the flag, sends the start event and changes screen once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashSceneManager : MonoBehaviour {
	
	private gameManagerScript objectGame;
	private string LoadingStr;
	private int loadingSize;
	private float lastAnimUpdateTime;
	private float updateDelay = 0.5f; 

	public Text Loading;
	
	private bool finishedLoadingGame;
	
	// Use this for initialization
	void Start () {
		objectGame = gameManagerScript.objectGame;
		LoadingStr = objectGame.translationManager.getSplashAnimText ();
		loadingSize = LoadingStr.Length;
		Loading.text = LoadingStr;
		lastAnimUpdateTime = Time.time;
		// Invoke calls the method by its name, so renaming startLoadingStuff would stop this call
		// without a compile error.
		Invoke ("startLoadingStuff", 0.05f);
	}
	
	// Update is called once per frame
	void Update () {
		
		UpdateLoadingAnim ();
		
		if (finishedLoadingGame) {
			OpenMenuScreen ();
			// The flag is cleared after the switch, so the screen change happens only once.
			finishedLoadingGame = false;
		}
		
	}
	
	private void UpdateLoadingAnim(){
		if ((lastAnimUpdateTime + updateDelay) > Time.time) {
			return;
		}
		
		// Example: a base text of 7 characters grows one dot per step to 10, then Replace strips
		// "..." back to 7. Replace removes every "...", including any that are part of the base
		// text.
		if (LoadingStr.Length < loadingSize + 3) {
			LoadingStr = LoadingStr + ".";
		} else {
			LoadingStr = LoadingStr.Replace("...", string.Empty);
		}
		
		Loading.text = LoadingStr;
		
		lastAnimUpdateTime = Time.time;
		
	}
	
	private void startLoadingStuff(){
		// load and get data
		objectGame.databaseManager.OpenDatabasesAndInitializeIfNeeded ();
		objectGame.databaseManager.UpdateElementsVersionIfNeeded ();
		// --- load and get data
		
		// start components
		objectGame.adsManager.initializeAds ();
		// --- start components
		
		objectGame.prefsManager.initializeDefaultLanguageIfNeeded ();
		objectGame.prefsManager.incrementExecutions ();
		
		objectGame.elementManager.loadElementAvailabilityList ();
		objectGame.textureManager.InitializeMatchElementsSprites ();
		
		finishedLoadingGame = true;
	}
	
	
	
	private void OpenMenuScreen(){
		objectGame.SendEvent (ObjectAnalyticsEventType.SPLASH_START_APP);
		objectGame.setCurrentScreen (ObjectScreenType.MAIN_MENU);
	}
	
	
}
