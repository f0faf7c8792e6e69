/*
 * Lays out the shop as pages of ObjectShopElement cells inside a GridLayoutGroup. On the first
 * frame, and after any resolution change, it works out how many whole cells fit and rebuilds the
 * current page. LastElementNum holds the 1-based number of the first item on the page, and
 * GetActualPageNum derives the page from it. Resizes and page changes both rebuild through
 * UpdateElements, which destroys the existing cells and creates new ones. Update also refreshes
 * the star count when the star manager flags it, keeps the buy-all button in step with the element
 * manager, and handles Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class shopScreenManager : MonoBehaviour {
	
	private gameManagerScript objectGame;
	
	public GameObject shopElementPrefab;
	public GridLayoutGroup ElementGrid;
	private List<GameObject> elements = new List<GameObject>();
	/// <summary>
	/// This starts true so the first Update computes the grid size.
	/// </summary>
	private bool updateGridSizePending = true;
	private int GridCellNum = 0;
	/// <summary>
	/// This is the 1-based number of the first item on the current page; 1 is page 0.
	/// </summary>
	private int LastElementNum = 1;
	/// <summary>
	/// This is set in Start from the element count, and no cell is built at or past it.
	/// </summary>
	private int LastElement;
	public Text StarCount;
	public Text ScreenTitle;
	public Button btnBack;
	public Button btnBuyAll;
	
	public Image starCountBkg;
	
	public Button PrevPageBtn;
	public Button NextPageBtn;
	

	private Vector2 screenResolution;
	
	void Start () {
		objectGame = gameManagerScript.objectGame;
		objectGame.SendEvent (ObjectAnalyticsEventType.SCREEN_SHOP);
		screenResolution = new Vector2 (Screen.width, Screen.height);
		ScreenTitle.text = objectGame.translationManager.getShopTitle ();
		btnBuyAll.GetComponentInChildren<Text>().text = objectGame.translationManager.getBuyAllText ();
		
		// Start hides the buy-all button early, and checkIfBuyAll keeps it in sync on every frame
		// after that.
		if (objectGame.elementManager.ShowAllElementsAvaiable ()) {
			btnBuyAll.gameObject.SetActive(false);
		}

		// Raising the pending flag makes the first Update write the star count.
		objectGame.starManager.setStarCountUpdatePendingFlag (true);
		LastElement = objectGame.elementManager.getElementCount ();
	}
	
	
	private void UpdateGridCellCountIfNeeded(){
		
		if (!updateGridSizePending) {
			return;
		}
		updateGridSizePending = false;
		
		// Padding is subtracted so that only the area the cells can use is measured.
		float gridWidth = ElementGrid.GetComponent<RectTransform>().rect.width - ElementGrid.padding.right - ElementGrid.padding.left;
		float gridHeight = ElementGrid.GetComponent<RectTransform>().rect.height - ElementGrid.padding.top -  ElementGrid.padding.bottom;
		float cellWidth = ElementGrid.cellSize.x;
		float cellHeight = ElementGrid.cellSize.y;
		
		// Whole cells fit first, then rows and columns are dropped while spacing pushes the block
		// past the edge. Example: height 1000, cell 300, spacing 50 gives 3 rows, but 3*350-50=1000
		// still fits.
		int rows = (int)(gridHeight / cellHeight);
		int columns = (int)(gridWidth / cellWidth);
		
		while (rows * (cellHeight + ElementGrid.spacing.y) - ElementGrid.spacing.y > gridHeight){
			rows--;
		}
		while (columns * (cellWidth + ElementGrid.spacing.x) - ElementGrid.spacing.x > gridWidth) {
			columns--;
		}
		
		// When the cell count has not changed, the current cells are kept.
		if (GridCellNum == rows * columns) {
			return ;
		}
		
		
		GridCellNum = rows*columns;
		
		// Skips rebuilding when the cell count already matches the number of built elements, all
		// of them on the first page.
		if (GridCellNum == elements.Count && GetActualPageNum () == 0){
			return;
		}
		
		
		UpdateElements ();
		
		
	}
	
	private void UpdateElements(){
	
		DestroyAllElements ();
		
		int ActualPageNum = GetActualPageNum ();

		
		// Example: with 9 cells, 20 elements and page 2, indices 18 and 19 are built, and the loop
		// stops at 2*9 + 2 = 20.
		for (int i = 0;  i < GridCellNum; i++) {
			if (ActualPageNum* GridCellNum + i >= LastElement){
				break;
			}
			CreateElement (ActualPageNum*GridCellNum + i);
		}
		// This passes the 1-based first and last slot numbers of the page; page 2 with 9 cells
		// gives 19 and 27.
		ControlChangePageButton (ActualPageNum * GridCellNum + 1, ActualPageNum * GridCellNum + GridCellNum);
		
	}
	
	private void DestroyAllElements(){
		foreach (GameObject obj in elements) {
			Destroy(obj);
		}
		
		elements.Clear();
	}
	
	private void CreateElement(int elementNum){
		GameObject element = Instantiate(shopElementPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		
		element.transform.SetParent(ElementGrid.transform, false);
		
		// elementNum is a 0-based index, and getMatchElement is called once for each id.
		element.GetComponent<ObjectShopElement> ().ElementId = objectGame.elementManager.getMatchElement (elementNum).elementId;
		element.GetComponent<ObjectShopElement> ().VersionId = objectGame.elementManager.getMatchElement (elementNum).versionId;
		element.GetComponent<ObjectShopElement> ().UpdateElementInfos ();
		
		elements.Add (element);
	}
	
	private void ControlChangePageButton(int minToastNum, int maxToastNum){
		if (minToastNum == 1){
			PrevPageBtn.gameObject.SetActive(false);
		} else {
			PrevPageBtn.gameObject.SetActive(true);
		}
		// Next is hidden once the page's last slot reaches the element count. With 20 elements,
		// page 1 ends at slot 18 and shows Next, while page 2 ends at 27 and hides it.
		if (maxToastNum >= LastElement){
			NextPageBtn.gameObject.SetActive(false);
		} else {
			NextPageBtn.gameObject.SetActive(true);
		}
		
	}
	
	public void ClickNextPageBtn(){
		moveNextPage (false);
	}
	
	public void ClickPrevPageBtn(){
		moveNextPage (true);
	}
	
	private void moveNextPage(bool prev){
		objectGame.soundManager.playButtonSound ();
		int altValue = GridCellNum;
		if (prev) {
			altValue *= -1;
		}
		// Example: with 9 cells on page 0, next sets LastElementNum to 1 + 9 = 10, which is page
		// 1. Prev from page 1 sets it to 9 + 1 - 9 = 1, which is page 0.
		LastElementNum = (GetActualPageNum () * GridCellNum) + 1 + altValue;
		UpdateElements ();
		
	}
	
	/// <summary>
	/// Converts a 1-based item number to a 0-based page. Example: 9 cells, item 9 gives page 0 and
	/// item 10 gives page 1. A GridCellNum of zero, when no whole cell fits, gives page 0.
	/// </summary>
	private int  GetActualPageNum(){
		if (GridCellNum == 0) {
			return 0;
		}
		int ActualPageNum = LastElementNum / GridCellNum;

		if ((LastElementNum % GridCellNum) == 0) {
			ActualPageNum --;	

		}

		return ActualPageNum;
	}
	
	/// <summary>
	/// The resolution check runs before the grid update, so a size change is handled in the same
	/// frame.
	/// </summary>
	void Update () {
		checkIfResolutionChange ();
		UpdateGridCellCountIfNeeded ();
		UpdateStarCountIfNeeded ();
		OnBackBtnPress ();
		checkIfBuyAll ();
		
	}
	
	public void OnBackBtnClick(){
		objectGame.soundManager.playButtonSound();
		objectGame.setCurrentScreen(ObjectScreenType.MAIN_MENU);
	}

	private void UpdateStarCountIfNeeded(){
		if (objectGame.starManager.IsStarCountUpdatePending ()) {
			StarCount.text = "x" + objectGame.starManager.getCountOfStars ();
			objectGame.starManager.setStarCountUpdatePendingFlag (false);
		}
	}
	
	
	
	private void OnBackBtnPress(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			
			if (objectGame.messageManager.HasVisibleDialog()){
				objectGame.messageManager.CloseDialog();
				return;
			}
			
			OnBackBtnClick();
		}
		
	}
	
	private void checkIfResolutionChange(){
		
		// Integer screen sizes are compared with the stored float components, and any change flags
		// a grid recount.
		if (Screen.width != screenResolution.x || Screen.height != screenResolution.y) {
			screenResolution = new Vector2 (Screen.width, Screen.height);
			updateGridSizePending = true;
		}
	}
	

	public void onBuyAllBtnClick(){
		objectGame.soundManager.playButtonSound();
		// The purchase is started and the shop screen is set again, without this method checking
		// any result from BuyProduct.
		objectGame.purchaseManager.BuyProduct (ObjectIapPurchasableItemType.object_show_all_elements_v1);
		objectGame.SendEvent(ObjectAnalyticsEventType.BUY_ALL_OBJECTS);
		objectGame.setCurrentScreen (ObjectScreenType.SHOP);
	}
	
	private void checkIfBuyAll(){
		// The button should show only while not all elements are available. SetActive is called
		// only when that differs from its current state.
		bool btnShouldBeActive = !	objectGame.elementManager.ShowAllElementsAvaiable ();
		if (btnBuyAll.IsActive () == btnShouldBeActive) {
			return;
		}
		btnBuyAll.gameObject.SetActive (btnShouldBeActive);
	}
	



	
}
