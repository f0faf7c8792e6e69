/*
 * Runs the board-selection screen: it lays out a page of board toasts sized to fit the grid panel,
 * pages through the boards of the selected difficulty, and plays the star animation that follows a
 * won match. Start loads the board count and the remembered board, then builds the grid. Update
 * rebuilds the grid when the resolution changes, handles Escape, moves the big star and shows at
 * most one follow-up per win. LastToastNum, a one-based board number, picks the page, and
 * GridCellNum, the number of cells that fit, sets the page size. The follow-up is the first-time
 * store message, else a rating prompt, else an interstitial ad.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public class selectboardScreenManager : MonoBehaviour
{
	private gameManagerScript objectGame = null;

	public GridLayoutGroup ToastGrid;
	public GameObject ToastPrefab;

	//screen view components
	public Text DiffLabel;
	public Toggle SoundBtn;

	public Button PrevPageBtn;
	public Button NextPageBtn;

	/// <summary>
	/// Last screen size seen. A change flags the grid for re-measuring.
	/// </summary>
	private Vector2 screenResolution; 


	//columns and lines for board toastsPanel
	private int GridCellNum;
	/// <summary>
	/// Number of boards for the selected difficulty, which is also the highest board number any
	/// page can show.
	/// </summary>
	private int LastBoard;
	/// <summary>
	/// Toast objects on the current page, in board-number order.
	/// </summary>
	private List<GameObject> Toasts = new List<GameObject>();
	/// <summary>
	/// One-based board number that selects the page. A multiple of the page size stays on the page
	/// it ends.
	/// </summary>
	private int LastToastNum = 1;

	public Image bigStar;
	/// <summary>
	/// While true, Update moves and scales bigStar from its start toward the target toast's star.
	/// </summary>
	private bool isAnimatingEndMatch = false;
	float starAnimationStartTime=0;
	Vector3 startPosition;
	Vector3 endPosition;
	Vector3 startScale;
	Vector3 endtScale;

	/// <summary>
	/// True only during Start. If setting the sound toggle's initial value raises
	/// OnSoundValueChange, no click is played.
	/// </summary>
	bool isRunningStart = true;

	public float timeToScaleStar = 1f;

	public GameObject toastGrid;
	/// <summary>
	/// Set when a win's star animation ends or finds no toast to land on. The next Update consumes
	/// it.
	/// </summary>
	private bool isPendingShowInterstitialOrRate = false;
	/// <summary>
	/// True at first and after a resolution change. The next check re-measures the grid once.
	/// </summary>
	private bool updateGridSizePending = true;


	/// <summary>
	/// The toast the flying star lands on. Its own star is revealed when the animation ends.
	/// </summary>
	private ObjectBoardToast animatedToast;

	// Use this for initialization
	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		objectGame = gameManagerScript.objectGame;

		objectGame.adsManager.hideBanner();

		objectGame.SendEvent (ObjectAnalyticsEventType.NEW_LANG_SELECTED, "Lang", objectGame.selectedLangType.langCode);
		objectGame.SendEvent (ObjectAnalyticsEventType.NEW_DIFF_SELECTED, "Diff", objectGame.selectedDiffType.diffCode);
		objectGame.SendEvent (ObjectAnalyticsEventType.SCREEN_SELECT_BOARD);

		screenResolution = new Vector2(Screen.width, Screen.height); 

		// The board count and the remembered board must be loaded before the grid is built, since
		// they fix the last board and the page shown.
		LastBoard = objectGame.databaseManager.GetBoardCount(objectGame.selectedDiffType);

		UpdateScreenInfo ();

		// Cleared after UpdateScreenInfo sets the sound toggle, so only later changes play the
		// click sound.
		isRunningStart = false;
		
		UpdateGridCellCountIfNeeded();

		// Runs after the first grid build, so the target toast can be found among Toasts.
		StartEndMatchAnimationIfNeeded ();

	}
	
	// Update is called once per frame
	void Update()
	{
		checkIfResolutionChange ();
		
		UpdateGridCellCountIfNeeded();
		OnBackBtnPress();


		AnimEndMatchIfNeeded ();
		
		UpdateShowInterstitialIfNeeded();//OBJECT ADS

	}

	private void UpdateShowInterstitialIfNeeded() {//OBJECT ADS
		
		if (!isPendingShowInterstitialOrRate) {
			return;
		}
		
		
		// Cleared before showing anything, so a dialog or ad appears once per win and not on every
		// frame.
		isPendingShowInterstitialOrRate = false;

		showInterstitialOrRateGameIfApplicable();
	}

	private void UpdateGridCellCountIfNeeded()
	{
		if (!updateGridSizePending) {
			return;
		}

		updateGridSizePending = false;

		//Gets the size of board area
		RectTransform panelNumbersRectTransform = ToastGrid.GetComponent<RectTransform > ();
		// The usable area is the panel rect minus the grid padding on each side.
		float panelNumbersWidth = panelNumbersRectTransform.rect.width - ToastGrid.padding.right - ToastGrid.padding.left;
		float panelNumbersHeight = panelNumbersRectTransform.rect.height - ToastGrid.padding.top - ToastGrid.padding.bottom;
		
		//Gets the size of the cells of the board
		float cellWidthSize = ToastGrid.cellSize.x;
		float cellHeightSize = ToastGrid.cellSize.y;
		
		// Raw counts ignore spacing; the loops below drop rows and columns while spacing makes them
		// overflow.
		int gridLines  = (int)(panelNumbersHeight / cellHeightSize);
		int gridColumns = (int)(panelNumbersWidth / cellWidthSize);


		while ((gridLines * (cellHeightSize + ToastGrid.spacing.y) - ToastGrid.spacing.y) > panelNumbersHeight){
			gridLines = gridLines - 1;
		}

		// Example: with 450 usable width, 100-wide cells and spacing 20, the raw 4 columns need
		// 4*120-20 = 460, which is too wide. So 3 columns are used, needing 340.
		while ((gridColumns * (cellWidthSize + ToastGrid.spacing.x) - ToastGrid.spacing.x) > panelNumbersWidth){
			gridColumns = gridColumns - 1;
		}


		// Can be 0 when the panel is smaller than one cell; GetActualPageNum then gives page 0.
		int newVal = gridLines * gridColumns;


		// An unchanged cell count keeps the current toasts.
		if (GridCellNum == newVal) {
			return;
		}

		//Update bard counts if needed
		GridCellNum = newVal;

		//there are same toasts in the screen, all of them on the first page
		if (GridCellNum == Toasts.Count && GetActualPageNum() == 0){
			return;
		}


		UpdateToasts ();
	}

	/// <summary>
	/// Rebuilds the page. Board numbers run from page times cells plus 1, up to a full page or
	/// LastBoard. Example: 12 cells, page 1 and 20 boards give toasts 13 to 20, with the previous
	/// button on and the next button off.
	/// </summary>
	private void UpdateToasts()
	{
		DestroyAllToasts();//destroy previous toasts
		
		//First toast num presented on the board
		int actualPageNum = GetActualPageNum();
		
		//Insert new boards in toasts
		for (int i=1; i <= GridCellNum; i++) {
			
			//is last toast?
			if ((actualPageNum*GridCellNum)+i > LastBoard){
				break;
			}
			
			CreateToast((actualPageNum*GridCellNum)+i);
		}
		
		ControlChangePageButton((actualPageNum*GridCellNum)+1, (actualPageNum*GridCellNum) +GridCellNum);
	}

	/// <summary>
	/// Page of LastToastNum, counted from 0, equal to (LastToastNum - 1) / GridCellNum for positive
	/// numbers. With 12 cells, boards 1 to 12 give page 0 and board 13 gives page 1.
	/// </summary>
	private int GetActualPageNum()
	{
		if (GridCellNum == 0) {
			return 0;
		}
		int actualPageNum = LastToastNum/GridCellNum;
		if ((LastToastNum%GridCellNum)==0){//is last toast?
			actualPageNum-=1;
		}
		return actualPageNum;
	}

	/// <summary>
	/// Previous is hidden on the page that starts at board 1. Next is hidden on the page that
	/// reaches LastBoard.
	/// </summary>
	private void ControlChangePageButton(int minToastNum, int maxToastNum)
	{
		if (minToastNum==1){
			PrevPageBtn.gameObject.SetActive(false);
		}else{
			PrevPageBtn.gameObject.SetActive(true);
		}

		if (maxToastNum>=LastBoard){
			NextPageBtn.gameObject.SetActive(false);
		}else{
			NextPageBtn.gameObject.SetActive(true);
		}
	}

	public void ClickNextPageBtn()
	{
		moveNextPage(false);
	}
	
	public void ClickPrevPageBtn()
	{
		moveNextPage(true);
	}

	/// <summary>
	/// Moves LastToastNum to the first board of the adjacent page. With 12 cells on page 1, next
	/// gives 25 and previous gives 1. Saving it makes the screen reopen on that page.
	/// </summary>
	private void moveNextPage(bool prev)
	{
		objectGame.soundManager.playButtonSound();
		
		int nextVal = GridCellNum;
		if (prev){
			nextVal = nextVal*(-1);
		}
		
		//the toasts were placed sorted on the screen
		LastToastNum = (GetActualPageNum ()*GridCellNum) + 1 + nextVal;//start of button (in board)
		
		objectGame.prefsManager.setSelectionBoardNumber(objectGame.selectedDiffType, 
		                                                objectGame.selectedLangType, 
		                                                LastToastNum);

		UpdateToasts ();

	}

	
	private void DestroyAllToasts()
	{
		foreach(GameObject toast in Toasts){
			// Destroy takes effect at the end of the frame. Clearing the list right away keeps the
			// old toasts out of later searches.
			UnityEngine.Object.Destroy(toast);
		}
		Toasts.Clear();
	}
	
	private void CreateToast(int toastNum)
	{
		GameObject ToastObj = UnityEngine.Object.Instantiate(ToastPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// Passing false keeps the prefab's local values, so the GridLayoutGroup places the toast
		// instead of its world position.
		ToastObj.transform.SetParent(ToastGrid.transform, false);
		
		ToastObj.GetComponent<ObjectBoardToast>().SetBoardNum(toastNum);

		Toasts.Add (ToastObj);
	}

	private void checkIfResolutionChange(){
		if (Screen.width == screenResolution.x && Screen.height == screenResolution.y) {
			return;
		}
		
		screenResolution = new Vector2(Screen.width, Screen.height); 
		updateGridSizePending = true;
	}

	private void UpdateScreenInfo()
	{
		// The remembered board, saved per difficulty and language by a toast click or a page
		// change.
		LastToastNum = objectGame.prefsManager.getSelectionBoardNumber(objectGame.selectedDiffType, 
		                                                               objectGame.selectedLangType);
		DiffLabel.text = objectGame.translationManager.getDifficultyName();

		SoundBtn.isOn = objectGame.prefsManager.isSoundEffectsOn();
	}


	public void OnHomeBtnClick()
	{
		objectGame.soundManager.playButtonSound();
		objectGame.setCurrentScreen(ObjectScreenType.MAIN_MENU);
	}

	/// <summary>
	/// Saves the toggle's current isOn, not value. When
	/// ObjectConfigDebug.is_DEBUG_FORCE_SHOW_RATING() is true, this also opens the rating prompt.
	/// </summary>
	public void OnSoundValueChange(bool value)
	{
		objectGame.prefsManager.setSoundEffectsOn(SoundBtn.isOn);
		if (!isRunningStart) {
			objectGame.soundManager.playButtonSound();
		}

		if (ObjectConfigDebug.is_DEBUG_FORCE_SHOW_RATING()) {
			askForRatingIfApplicable();
		}
	}



	/// <summary>
	/// Returns whether the rating dialog was shown. Any open dialog is closed first, so only the
	/// rating dialog is visible.
	/// </summary>
	private bool askForRatingIfApplicable()
	{
		//only once
		if (!isAskForRatingPending ()) {
			return false;
		}
		
		objectGame.SendEvent (ObjectAnalyticsEventType.SHOW_RATE_GAME);
		objectGame.messageManager.CloseDialog();
		objectGame.messageManager.InitializeTwoButtonsDialog (
			objectGame.translationManager.getRateGameTitle(),
			objectGame.translationManager.getRateGameText(),
			objectGame.translationManager.getYesString(),
			objectGame.translationManager.getNoString());
		
		objectGame.messageManager.AddListenersToTwoButtonsDialog (
			() => AcceptedRateGame(), 
			() => NotAcceptedRateGame());
		
		objectGame.messageManager.ShowDialog ();
		
		return true;
	}

	private void AcceptedRateGame()
	{
		objectGame.soundManager.playButtonSound();
		objectGame.messageManager.CloseDialog();

		objectGame.SendEvent (ObjectAnalyticsEventType.ACCEPT_RATE_GAME);
		userAcceptedToRate();
	}
	
	private void NotAcceptedRateGame()
	{
		objectGame.soundManager.playButtonSound();
		objectGame.messageManager.CloseDialog();

		objectGame.SendEvent (ObjectAnalyticsEventType.REFUSE_RATE_GAME);
		// A refusal records the time and raises the remind-later count. That both delays the next
		// ask and raises the number of matches it needs.
		objectGame.prefsManager.SetAskedRateTheGameNow ();
		objectGame.prefsManager.incrementRemindMeLater();
	}
	

	
	/// <summary>
	/// The debug check can force a true result; after that, a finished rating stops any further
	/// asks. Otherwise it needs RATING_NUMBER_OF_MATCHES_NEEDED times (refusals + 1) finished
	/// matches and, after refusals, enough hours since the last ask. With 2 refusals it needs three
	/// times the matches and twice the hour constant; with none, the wait is 0.
	/// </summary>
	private bool isAskForRatingPending()
	{

		if (ObjectConfigDebug.is_DEBUG_FORCE_SHOW_RATING()) {
			return true;
		}


		if (objectGame.prefsManager.isRatingFinished ()) {
			return false;
		}


		int solvedBoards = objectGame.prefsManager.getNumberOfMatchesFinished ();
		int remindMeLaterCount = objectGame.prefsManager.getRemindMeLaterCount ();
		
		int matchesNeeded = ObjectConfigConstants.RATING_NUMBER_OF_MATCHES_NEEDED * (remindMeLaterCount + 1);
		
		if (solvedBoards < matchesNeeded) {
			return false;
		}
		
		// The wait grows with declines, up to 3 times the base; it is compared against
		// GetHoursSinceLastRateTheGame.
		int timeCountedAfterNo = ObjectConfigConstants.RATING_TIME_HOURS_ON_REMIND_LATER * Mathf.Min (remindMeLaterCount, 3);
		int hoursSinceLastEvent = objectGame.prefsManager.GetHoursSinceLastRateTheGame ();
		
		if (hoursSinceLastEvent < timeCountedAfterNo) {
			return false;
		}
		
		return true;
	}



	public void userAcceptedToRate()
	{
		try {			
			// Marked finished before the store opens, so a failed launch still ends the prompts
			// and only a toast reports the failure.
			objectGame.prefsManager.setRatingFinished (true);

			objectGame.openNativeStoreToRate();
		} catch (System.Exception) {
			objectGame.messageManager.ShowToast("Error launching Store!");
		}
	}



	/// <summary>
	/// Each check returns true when it opened a dialog, which stops the later ones.
	/// </summary>
	private void showInterstitialOrRateGameIfApplicable() {
		isPendingShowInterstitialOrRate = false;

		if (showFirstTimeMessageIfNeeded()){
			return;
		}

		//Ask to rate the game?
		if (askForRatingIfApplicable()) {
			return;
		}
		
		objectGame.adsManager.showInterstitialIfApplicable ();
	}

	private bool showFirstTimeMessageIfNeeded() 
	{
		if (showVisitStoreMessageIfNeeded ()){
			return true;
		}
		
		return false;
	}
	
	//Buy for the firts time message?
	private bool showVisitStoreMessageIfNeeded() 
	{
		// Shown once ever, and only when the star count reaches PRIZE_PRICE. It is marked shown as
		// soon as it opens.
		if (objectGame.prefsManager.hasEverShowedTheMessage (ObjectFirstTimeMsgType.VISIT_STORE)) {
			return false;
		}
		
		if (objectGame.starManager.getCountOfStars () < ObjectConfigConstants.PRIZE_PRICE) {
			return false;
		}
		
		objectGame.messageManager.CloseDialog();
		objectGame.messageManager.InitializeOneButtonDialog (
			objectGame.translationManager.getFirstTimeMsg (ObjectFirstTimeMsgType.VISIT_STORE, true),
			objectGame.translationManager.getFirstTimeMsg (ObjectFirstTimeMsgType.VISIT_STORE, false),
			"OK");
		
		objectGame.messageManager.AddListenerToOneButtonDialog (
			() => ClickOkMessage ());
		
		objectGame.messageManager.ShowDialog ();
		objectGame.prefsManager.setMessageAsShowed (ObjectFirstTimeMsgType.VISIT_STORE);
		
		return true;
	}
	
	private void ClickOkMessage() 
	{
		objectGame.soundManager.playButtonSound();
		objectGame.messageManager.CloseDialog();
	}

	private void OnBackBtnPress(){
		
		if (Input.GetKeyDown (KeyCode.Escape)) {

			// Escape first closes an open dialog. It leaves for the main menu only when no dialog
			// is visible.
			if (objectGame.messageManager.HasVisibleDialog()){
				objectGame.messageManager.CloseDialog();
				return;
			}

			OnHomeBtnClick();
		}
		
	}


	private void StartEndMatchAnimationIfNeeded()
	{
		//the player won an animation?
		if (objectGame.matchEndedAnimationPendingBoardSeqNum>0) {
			// The big star appears at once. Its move starts 0.3 seconds later in
			// continueMatchEndAnimationIfApplicable.
			bigStar.gameObject.SetActive(true);

			
		}
		
		// Invoked by name after the delay so the screen can finish loading. It runs even with no
		// pending win and then returns at once.
		Invoke ("continueMatchEndAnimationIfApplicable", 0.3f);//since screen load process		
	}

	private void continueMatchEndAnimationIfApplicable(){
		//local
		int refBoardSeqNum = objectGame.matchEndedAnimationPendingBoardSeqNum;

		//so dont do again
		objectGame.matchEndedAnimationPendingBoardSeqNum = 0;


		//the player won an animation?
		if (refBoardSeqNum <=0) {
			return;
		}
		
		//new way anim
		animatedToast = getToastBySeqNum (refBoardSeqNum);
		
		// When the board is not on the current page the star is hidden and the dialog or ad still
		// follows the win; otherwise the end of the star animation brings them.
		if (animatedToast == null) {
			// The star is hidden when the board is not on the current page. The dialog or ad still
			// follows the win; otherwise the end of the star animation brings them.
			bigStar.gameObject.SetActive(false);
			isPendingShowInterstitialOrRate = true;
			return;
		}

		// The animation runs from the big star's current scale and position to scale 1 at the
		// toast's star position.
		startScale = bigStar.transform.localScale;
		endtScale = Vector3.one;
		
		startPosition = bigStar.transform.position;
		endPosition = animatedToast.getStarPosition();
		
		isAnimatingEndMatch = true;
		// Time.time is recorded here so ProcessStarAnimation can work out progress on each frame.
		starAnimationStartTime = Time.time;		
	}



	/// <summary>
	/// Linear search of the current page. Returns null when the board is on another page.
	/// </summary>
	private ObjectBoardToast getToastBySeqNum(int refBoardSeqNum){
		foreach(GameObject iterToast in Toasts){
			if (iterToast.GetComponent<ObjectBoardToast>().GetBoardNum() == refBoardSeqNum){
				return iterToast.GetComponent<ObjectBoardToast>();
			}
		}
		
		return null;
	}
	
	private void AnimEndMatchIfNeeded(){
		if (isAnimatingEndMatch) {
			ProcessStarAnimation();
		}
	}

	/// <summary>
	/// Progress is elapsed seconds divided by timeToScaleStar, and Vector3.Lerp clamps it. With 1
	/// second, 0.5 s gives the midpoint and anything past 1 s holds at the end.
	/// </summary>
	private void ProcessStarAnimation(){

		float distCovered = (Time.time - starAnimationStartTime);
		float fracJourney = distCovered / timeToScaleStar;

		bigStar.transform.localScale = Vector3.Lerp(startScale, endtScale, fracJourney);
				
		bigStar.transform.position = Vector3.Lerp(startPosition, endPosition, fracJourney);
				
		if (fracJourney >= 1) {
			isAnimatingEndMatch = false;
			// With the pending number at 0, any toast built from now on shows its star from stored
			// progress.
			objectGame.matchEndedAnimationPendingBoardSeqNum=0;
			
			animatedToast.ShowStar();
			bigStar.gameObject.SetActive(false);
			isPendingShowInterstitialOrRate = true;
		}
	}

	/// <summary>
	/// Unity calls this on both pause and resume, so a follow-up still pending at either point is
	/// dropped rather than shown.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		isPendingShowInterstitialOrRate = false; 
	}
}
