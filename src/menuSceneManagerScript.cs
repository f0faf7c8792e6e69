/*
 * Drives the main menu. Each frame it refreshes the language label when needed, quits on Escape
 * and hides the remove-ads button once ads are removed. Difficulty buttons store a difficulty and
 * open board selection; other buttons open the shop or settings, or start the remove-ads purchase.
 * The language arrows cycle through ObjectLanguageType.values, store the choice and flag a label
 * refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuSceneManagerScript : MonoBehaviour
{
	private gameManagerScript objectGame = null;
	public Text selectedLang;
	public Image TalkText;
	public Button easyBtn;
	public Button mediumBtn;
	public Button hardBtn;
	public Button insaneBtn;
	public Button removeAds;

	/// <summary>
	/// Starts true so the label is filled once Start has loaded the language. Every arrow click
	/// sets it again.
	/// </summary>
	public bool langUpdatePending = true;

	// Use this for initialization
	void Awake()
	{
	}

	void Start()
	{
		objectGame = gameManagerScript.objectGame;
		objectGame.SendEvent (ObjectAnalyticsEventType.SCREEN_MAIN_MENU);

		objectGame.selectedLangType = objectGame.prefsManager.getLastSelectedLanguage();
		
		if (objectGame.adsManager.isAdsRemoved()){
			removeAds.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		UpdateScreenLangIfNeeded();
		OnBackBtnPress();
		checkRemovedAds ();
	}

	public void UpdateScreenLangIfNeeded()
	{
		if (!langUpdatePending) {
			return;
		}

		//If NOT all needed variables are initialized yet
		if (objectGame == null || objectGame.selectedLangType == null) {
			return;
		}
		
		// Clearing the flag limits the label update and the reload of element names to once per
		// language change.
		selectedLang.text = objectGame.selectedLangType.languageName;
		langUpdatePending = false;
		objectGame.elementManager.loadElementsNames ();
	}

	/// <summary>
	/// Each button maps one level down the difficulty names: easy gives VERYEASY, medium gives
	/// EASY, hard gives MEDIUM and insane gives HARD.
	/// </summary>
	public void onEasyBtnClick()
	{
		SetDiffAndChangeScreen(ObjectDifficultyType.VERYEASY);
	}
	public void onMediumBtnClick()
	{
		SetDiffAndChangeScreen(ObjectDifficultyType.EASY);
	}
	public void onHardBtnClick()
	{
		SetDiffAndChangeScreen(ObjectDifficultyType.MEDIUM);
	}
	public void onInsaneBtnClick()
	{
		SetDiffAndChangeScreen(ObjectDifficultyType.HARD);
	}

	private void SetDiffAndChangeScreen(ObjectDifficultyType diff)
	{
		objectGame.soundManager.playButtonSound();

		objectGame.selectedDiffType  = diff;

		objectGame.setCurrentScreen(ObjectScreenType.SELECT_BOARD);
	}

	public void onShopBtnClick()
	{
		objectGame.soundManager.playButtonSound();
		objectGame.setCurrentScreen(ObjectScreenType.SHOP);
	}

	public void onSettingsBtnClick()
	{
		objectGame.soundManager.playButtonSound();
		objectGame.setCurrentScreen(ObjectScreenType.SETTINGS);
	}

	public void OnClickNextLangBtn()
	{
		objectGame.soundManager.playButtonSound();

		updateSelectedLanguege (
			getNextLang(objectGame.selectedLangType, false));
	}

	public void OnClickPrevLangBtn()
	{
		objectGame.soundManager.playButtonSound();

	updateSelectedLanguege (
			getNextLang(objectGame.selectedLangType, true));
	}

	private void updateSelectedLanguege(ObjectLanguageType langType)
	{
		objectGame.selectedLangType = langType;
		langUpdatePending = true;

		if (objectGame.prefsManager.getLastSelectedLanguage () == langType) {
			return;//lang was not changed
		}

		objectGame.prefsManager.setLastSelectedLanguage (langType);
	}

	/// <summary>
	/// Steps one place through values and wraps at both ends. With five languages, ordinal 4 goes
	/// forward to 0 and ordinal 0 goes back to 4.
	/// </summary>
	protected ObjectLanguageType getNextLang(ObjectLanguageType currentLang, bool prevLang)
	{
		int intLangType = currentLang.ordinal;

		int diff = 1;
		if (prevLang){
			diff=-1;
		}

		intLangType = intLangType+diff;

		if (intLangType >= ObjectLanguageType.values.Length){
			intLangType=0;
		}

		if (intLangType <0){
			intLangType=ObjectLanguageType.values.Length-1;
		}

		ObjectLanguageType nextType = ObjectLanguageType.values[intLangType];
		return nextType;
	}


	private void OnBackBtnPress()
	{
		// On Android the back key arrives as Escape, so pressing it quits from the main menu.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
		}
	}

	public void onRemoveAdsBtnClick()
	{
		objectGame.soundManager.playButtonSound();
		objectGame.purchaseManager.BuyProduct(ObjectIapPurchasableItemType.object_remove_ads_v1);
		objectGame.SendEvent (ObjectAnalyticsEventType.CLICK_BUY_REMOVE_ADDS_BTN);
	}

	private void checkRemovedAds()
	{
		bool isRemovedAds = objectGame.adsManager.isAdsRemoved();
		// The button is already right when it is active exactly while ads are not removed. Only a
		// mismatch reaches the line below, so a purchase made on this screen hides the button.
		if (isRemovedAds != removeAds.IsActive()){
			return;
		}

		removeAds.gameObject.SetActive(!isRemovedAds);
	}

}
