/*
 * Binds one toggle to the on/off setting named by settingType and gives it a translated label.
 * UpdateSettingInfo, called once settingType is set, loads the label and the stored value and then
 * hooks OnSettingValueChange, which saves each change. The screen-autorotate setting is shown off,
 * and turning it on is refused, while the device's own auto-rotation is off.
 */
using UnityEngine;

using UnityEngine.UI;

  
public class ObjectSetting : MonoBehaviour
{
	private gameManagerScript objectGame = null;

	void Awake()
	{
		objectGame = gameManagerScript.objectGame;
	}

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void UpdateSettingInfo()
	{
		if (settingType == null) {
			//condition until all needed variables are loaded
			return;
		}

		this.GetComponentInChildren<Text>().text = objectGame.translationManager.getSettingsTextString(settingType);
		
		if (settingType == ObjectSettingType.SCREEN_AUTOROTATE && 
			!objectGame.DeviceAutoRotationIsOn()) {
			this.GetComponent<Toggle>().isOn = false;			
		}else{
			this.GetComponent<Toggle>().isOn = objectGame.prefsManager.isSettingOn(settingType);
		}


		// Hooked only after isOn is set, so loading the stored value neither saves it again nor
		// plays the button sound.
		this.GetComponent<Toggle>().onValueChanged.AddListener( (value) => {OnSettingValueChange(value);} );
	}
	public ObjectSettingType settingType;


	public void OnSettingValueChange(bool value)
	{
		gameManagerScript.objectGame.soundManager.playButtonSound();
		
		if (settingType == ObjectSettingType.SCREEN_AUTOROTATE) {
			//if needed, start rotation system enabled screen
			if (!objectGame.DeviceAutoRotationIsOn ()) {
				// Switching the toggle back off while system rotation is disabled leaves the
				// stored preference unchanged, and a toast explains the refusal.
				this.GetComponent<Toggle>().isOn = false;
				objectGame.messageManager.ShowToast (objectGame.translationManager.getSystemDisabledRotationString ());
			} else {
				//Change auto rotation state
				objectGame.prefsManager.setSettingOn (value, settingType);
				objectGame.ToggleAutoRotation();		
			}
		} else {
			objectGame.prefsManager.setSettingOn(value, settingType);
		}
	}

	public Text getSettingText()
	{
		return this.GetComponentInChildren<Text>();
	}
	
}
