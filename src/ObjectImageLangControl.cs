using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets this Image's sprite to the selected language's art whenever that language changes.
/// </summary>
public class ObjectImageLangControl : MonoBehaviour {
	private gameManagerScript objectGame;
	
	public Sprite EN_sprite;
	public Sprite ES_sprite;
	public Sprite PT_sprite;
	public Sprite FR_sprite;
	public Sprite DE_sprite;
		
	/// <summary>
	/// Starts at EN, so EN on the first frame keeps the inspector sprite.
	/// </summary>
	private ObjectLanguageType currentLang = ObjectLanguageType.EN;
	
	// Use this for initialization
	void Awake () {
		objectGame = gameManagerScript.objectGame;
	}
	
	// Update is called once per frame
	void Update () {

		//If NOT all needed variables are initialized yet
		if (objectGame==null || 
		    objectGame.selectedLangType==null){
			return;
		}

		//If selected lang is not different...
		if (currentLang == objectGame.selectedLangType){
			return;
		}

		currentLang = objectGame.selectedLangType;
		
		
		if (currentLang==ObjectLanguageType.EN){
			this.GetComponent<Image>().sprite=EN_sprite;
			
		}else if (currentLang==ObjectLanguageType.ES){

			this.GetComponent<Image>().sprite=ES_sprite;
			
		}else if (currentLang==ObjectLanguageType.PT){

			this.GetComponent<Image>().sprite=PT_sprite;
			
		}else if (currentLang==ObjectLanguageType.FR){
			
			this.GetComponent<Image>().sprite=FR_sprite;
			
			
		}else if (currentLang==ObjectLanguageType.DE){

			this.GetComponent<Image>().sprite=DE_sprite;
			
			
		}
		
		
	}
	
	
}
