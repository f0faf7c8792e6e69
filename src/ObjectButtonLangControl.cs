/*
 * Keeps a button's artwork in step with the game's selected language by checking the selection
 * every frame. When the selection differs from the last language applied, it sets the Image sprite
 * to that language's normal sprite. It also gives the Button a sprite state whose pressed sprite
 * is the language's pressed sprite, with highlighted and disabled both using the normal sprite.
 * Only the five languages with sprite fields are handled; any other language leaves the art as it
 * was.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectButtonLangControl : MonoBehaviour {
	private gameManagerScript objectGame;

				public Sprite EN_sprite;
				public Sprite ES_sprite;
				public Sprite PT_sprite;
				public Sprite FR_sprite;
				public Sprite DE_sprite;
				
				public Sprite EN_pressed_sprite;
				public Sprite ES_pressed_sprite;
				public Sprite PT_pressed_sprite;
				public Sprite FR_pressed_sprite;
				public Sprite DE_pressed_sprite;
				
				/// <summary>
				/// One struct is reused for every language. Its three sprites are all overwritten
				/// before the whole struct is assigned to the Button.
				/// </summary>
				private SpriteState spriteState = new SpriteState();
				
				/// <summary>
				/// Starts as EN, so while the selection is EN nothing is swapped. Until another
				/// language is chosen, the Image and Button keep the sprites set in the editor.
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

		// Recorded before the swap, so each language change is applied once and not again on every
		// frame.
		currentLang = objectGame.selectedLangType;
		
		if (currentLang==ObjectLanguageType.EN){
					
					spriteState.pressedSprite=EN_pressed_sprite;
					spriteState.disabledSprite=EN_sprite;
					spriteState.highlightedSprite=EN_sprite;
					
					this.GetComponent<Image>().sprite=EN_sprite;
					
					this.GetComponent<Button>().spriteState=spriteState;
			
		}else if (currentLang==ObjectLanguageType.ES){
					
					spriteState.pressedSprite=ES_pressed_sprite;
					spriteState.disabledSprite=ES_sprite;
					spriteState.highlightedSprite=ES_sprite;
					
					this.GetComponent<Image>().sprite=ES_sprite;

					this.GetComponent<Button>().spriteState=spriteState;
			
		}else if (currentLang==ObjectLanguageType.PT){
					
					spriteState.pressedSprite=PT_pressed_sprite;
					spriteState.disabledSprite=PT_sprite;
					spriteState.highlightedSprite=PT_sprite;
					
					this.GetComponent<Image>().sprite=PT_sprite;


					this.GetComponent<Button>().spriteState=spriteState;
			
		}else if (currentLang==ObjectLanguageType.FR){
					
					spriteState.pressedSprite=FR_pressed_sprite;
					spriteState.disabledSprite=FR_sprite;
					spriteState.highlightedSprite=FR_sprite;
					
					this.GetComponent<Image>().sprite=FR_sprite;

					this.GetComponent<Button>().spriteState=spriteState;
			

		}else if (currentLang==ObjectLanguageType.DE){
					
					spriteState.pressedSprite=DE_pressed_sprite;
					spriteState.disabledSprite=DE_sprite;
					spriteState.highlightedSprite=DE_sprite;
					
					this.GetComponent<Image>().sprite=DE_sprite;

					this.GetComponent<Button>().spriteState=spriteState;

		}
		
	}
	
	
}
