/*
 * Builds the settings screen from one prefab row per ObjectSettingType value, each configured
 * through its ObjectSetting component. After the frame is laid out, it sets every row's maximum
 * font size to the smallest best-fit size found among them, so all labels share one size. The OK
 * button and Escape both return to the main menu, and Escape closes an open dialog first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class settingsScreenManager : MonoBehaviour {
	
	private gameManagerScript objectGame;

	public GameObject SettingsGrid;
	public GameObject SettingPrefab;
	public Canvas baseCanvas;

	public Text SettingTitle;

	private List<Text> SettingsTexts;

	// Use this for initialization
	void Start () {
		objectGame = gameManagerScript.objectGame;
		objectGame.SendEvent (ObjectAnalyticsEventType.SCREEN_SETTINGS);
		SettingTitle.text = objectGame.translationManager.getSettingsTitleString ();
		
		PopulateSettings();
	}


	/// <summary>
	/// Escape is polled every frame.
	/// </summary>
	void Update(){
		OnBackBtnPress ();
	}

	private void PopulateSettings(){
		SettingsTexts = new List<Text>();
		

		
		for (int i = 0; i < ObjectSettingType.values.Length; i++) {
			GameObject Setting = Instantiate(SettingPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		
			Setting.transform.SetParent(SettingsGrid.transform, false);
			
			Setting.GetComponent<ObjectSetting>().settingType = ObjectSettingType.values[i];
			Setting.GetComponent<ObjectSetting>().UpdateSettingInfo();
			
			SettingsTexts.Add(Setting.GetComponent<ObjectSetting>().getSettingText());
			
		}
		StartCoroutine(UpdateSettingsSize());


	}
	
	private IEnumerator UpdateSettingsSize(){
		// The coroutine waits for the end of the frame because fontSizeUsedForBestFit is filled in
		// only after the texts have been laid out.
		yield return new WaitForEndOfFrame();

		int baseSize = -1;
		foreach(Text txt in SettingsTexts){
			// This keeps the smallest best-fit size: sizes of 40, 32 and 36 give a baseSize of 32.
			if (baseSize < 0 || baseSize > txt.cachedTextGenerator.fontSizeUsedForBestFit){	
				
				baseSize = txt.cachedTextGenerator.fontSizeUsedForBestFit;
			}
		}
		
		foreach(Text txt in SettingsTexts){
			// The best-fit size is in scaled pixels, so dividing by the canvas scaleFactor
			// converts it back to the unscaled font size: 32 at scale 2 becomes 16.
			txt.resizeTextMaxSize = (int) (baseSize/baseCanvas.scaleFactor);
		}

	}

	public void OnOkBtnClick(){
		objectGame.soundManager.playButtonSound();
		objectGame.setCurrentScreen(ObjectScreenType.MAIN_MENU);

	}



	private void OnBackBtnPress(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (objectGame.messageManager.HasVisibleDialog()){
				objectGame.messageManager.CloseDialog();
				return;
			}
			OnOkBtnClick();
		}

	}
}
