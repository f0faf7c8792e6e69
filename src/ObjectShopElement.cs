/*
 * Drives one shop cell. An available element version shows its name at full opacity; a locked one
 * shows a dimmed image with a star price and a buy button. Buying runs as a chain: the click
 * checks the star balance, a yes/no dialog opens, and a yes marks the version available, spends
 * the stars, refreshes the cell and sends an analytics event. The isBuying flag blocks repeat
 * clicks while the chain is open, and it is cleared when the purchase fails, is declined or
 * completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectShopElement : MonoBehaviour {
	
	private gameManagerScript objectGame;
	private bool isAvailable = false;
	private int elementPrice = 0;
	private bool isBuying = false;

	/// <summary>
	/// -1 means unset; UpdateElementInfos does nothing until both ids are zero or more.
	/// </summary>
	public int ElementId = -1;
	public int VersionId = -1;
	public Image ElementImage;
	public Text Name;
	public Image StarImage;
	public Text PriceText;
	public Button BuyBtn;

	/// <summary>
	/// The shared game object is cached from a static, so gameManagerScript.objectGame must be set
	/// before this component awakes.
	/// </summary>
	void Awake(){
		objectGame = gameManagerScript.objectGame;
	}


	
	public void UpdateElementInfos(){
		
		if (ElementId < 0 || VersionId < 0) {
			return;
		}
		

		ElementImage.sprite = objectGame.textureManager.getElementSprite (ElementId, VersionId);
		
		isAvailable = objectGame.elementManager.isAvailableVersion (ElementId, VersionId);
		elementPrice = ObjectConfigConstants.PRIZE_PRICE;

		if (isAvailable) {
			Name.gameObject.SetActive(true);
			Name.text = objectGame.elementManager.getElementName (ElementId, VersionId);
			// An available version needs no purchase controls, so they are destroyed rather than
			// hidden. This branch also runs right after a purchase, which turns the cell over in
			// place.
			Destroy (BuyBtn.gameObject);
			Destroy (PriceText.gameObject);
			Destroy (StarImage.gameObject);

			// A cell that was just bought was dimmed to 0.3 alpha, so full opacity is restored
			// here.
			if (ElementImage.color.a < 1.0f){
				Color tmpColor = ElementImage.color;
				tmpColor.a = 1.0f;
				ElementImage.color = tmpColor;
			}
		} else {
			Name.gameObject.SetActive(false);
			PriceText.gameObject.SetActive (true);
			PriceText.text = elementPrice.ToString();
			StarImage.gameObject.SetActive(true);
			
			Color tmpColor = ElementImage.color;
			tmpColor.a = 0.3f;
			ElementImage.color = tmpColor;
			
			BuyBtn.gameObject.SetActive(true);
			BuyBtn.gameObject.GetComponentInChildren<Text> ().text = objectGame.translationManager.getBuyBtnText ();
			BuyBtn.onClick.AddListener(() => {ClickOnBuyBtn() ; });
			
		}

	}

	
	private void ClickOnBuyBtn(){
		if (isBuying) {
			return;
		}
		
		if (isAvailable) {
			return;
		}
		// The flag is set before the star check, so a second click while the dialog is open
		// returns early.
		isBuying = true;
		// Example: with 15 stars and a price of 20, a toast shows and the flag is cleared. With 20
		// or more stars, the confirmation dialog opens.
		if (objectGame.starManager.getCountOfStars () < elementPrice) {
			objectGame.messageManager.ShowToast(objectGame.translationManager.getNoStarsErrorText());
			isBuying = false;
		} else {
			// Any dialog already open is closed before the two-button dialog is built, wired and
			// shown.
			objectGame.messageManager.CloseDialog();
			objectGame.messageManager.InitializeTwoButtonsDialog(objectGame.translationManager.getBuyDialogText(true),
			objectGame.translationManager.getBuyDialogText(false),
			objectGame.translationManager.getYesString(),
			objectGame.translationManager.getNoString());
			
			objectGame.messageManager.AddListenersToTwoButtonsDialog(ClickYesBuyBtnDialog, ClickNoBuyBtnDialog);
			
			objectGame.messageManager.ShowDialog();
		}
	}
	
	private void ClickYesBuyBtnDialog(){
		objectGame.soundManager.playButtonSound();
		objectGame.messageManager.CloseDialog();
		buyElement();
		
	}
	
	private void ClickNoBuyBtnDialog(){
		objectGame.soundManager.playButtonSound();
		objectGame.messageManager.CloseDialog();
		isBuying = false;
		
	}
	
	private void buyElement(){
		
		// Availability is set before any stars are spent, so when this call returns false no stars
		// are taken.
		if (!objectGame.elementManager.setElementAsAvailable (ElementId, VersionId)) {
			objectGame.messageManager.ShowToast(objectGame.translationManager.getBuyPrizeErrorText());
			isBuying = false;
			return;
		}
		
		objectGame.starManager.buyNewObject (elementPrice);
		
		isAvailable = true;
		isBuying = false;
		UpdateElementInfos ();

		
		// The label joins the ids: element 12, version 3 is sent as "12v3".
		objectGame.SendEvent (ObjectAnalyticsEventType.BUY_NEW_OBJECT_WITH_STARS, "Element", ElementId + "v" + VersionId);
	}
}
