/*
 * Runs one match of a hidden-object board: it spawns a sprite for each world element of the
 * current match, shows the word for the next target, and turns taps into found or wrong picks.
 * Start builds the elements and then calls moveToNextElementToFind, which takes the entry of
 * targetElementsList at the position equal to the number of found icons. Each Update then handles
 * taps, ticks the clock once per second, reveals hints through periodic shakes, and keeps the ad
 * banner sized. A correct tap appends to foundIconsList, moves to the next target and saves; when
 * every target is found the match either ends with the trophy animation or continues with the
 * unfound objects added as targets. All match state lives in
 * gameManagerScript.objectGame.currentMatch, which this scene reads and mutates throughout.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene controller for a match; it expects gameManagerScript.objectGame to already hold
/// currentMatch with its boardRawData before Start runs.
/// </summary>
public class matchSceneManagerScript : MonoBehaviour {

	
	
	
	/// <summary>
	/// Screen size last seen; checkIfResolutionChange compares it every frame and repositions the
	/// elements when it differs.
	/// </summary>
	protected Vector2 screenResolution;
	
	public GameObject elementPrefab;
	public GameObject parentElement;
    public GameObject matchEndPanel;
    public Text wordLabel;
    public Text clockLabel;
	public Image topProgressBar;
    public Image wordImg;
    public GameObject parentCanvas;
    public Image bottonBannerBkg;
    public Image bottonBannerWaves;

    public Button PlayNameBtn;    
    public GameObject wordPanel;
    public Image langFlag;

    public RectTransform linkWordLabelRT;

    public GameObject linkButtonPlayObjectNameEnabled;
    public GameObject linkButtonPlayObjectNameDisabled;


    /// <summary>
    /// One GameObject per board world element, built in the order of boardRawData.worldElements;
    /// tap handling and shaking index it directly with matchIconIndex, and the challenge element is
    /// appended after the board elements.
    /// </summary>
    protected List<GameObject> worldElements;
    protected gameManagerScript objectGame;
    protected ObjectStaticElementRawData currentElement;

    /// <summary>
    /// Both start at -1 as "not computed"; populateElements fills them from the first spawned
    /// sprite and reuses them for every later element.
    /// </summary>
    protected float worldSize = -1;

    protected float elemSize = -1;
	/// <summary>
	/// Which word form (1, 2 or 3) the label shows, passed to the name sound so it matches the
	/// label.
	/// </summary>
	protected int currentElementCount = -1;
    
    public Sprite challengeSprite;
    public Image challengeFlag;
    public Text challengeTimeLbl;
    protected GameObject challengeElement;
    public Animator endMatchAnimator;
    
	/// <summary>
	/// Fraction of a second carried between clock ticks in updateClockAndDrawIt.
	/// </summary>
	protected float tempAccumTimerSeconds;
    protected float lastUpdateBannerPanelTime;
    protected bool hasTriedToShowBanner;
    protected float lastBannerHeightFactor;

    /// <summary>
    /// Shake periods elapsed for the current target; 1 reveals the hint image, 2 and more also
    /// shake an element.
    /// </summary>
    protected int shakeNumberForCurrentElement;
    protected float lastShakeRandomElemCheckTime;
    protected float shakeTimeForCurrentMatchTime;
    protected float lastShakeTime;

    /// <summary>
    /// Set by SetElementNameSoundAsPending and consumed by PlayCurrentElementNameSound on a later
    /// frame.
    /// </summary>
    private bool pendingPlayElementNameSound;
    private float lastPlayedSoundTime;



    /// <summary>
    /// True for 0.1 s after the dialog OK button, so the tap that closed the dialog is not also
    /// taken as a board tap.
    /// </summary>
    protected bool lastClickOnDialog;

    /// <summary>
    /// Times of the last mouse down and up, used to reject long presses that are likely camera
    /// drags.
    /// </summary>
    protected float lastTouchDownTime;
    protected float lastTouchUpTime;











    /// <summary>
    /// Raised for 0.1 s by clickedOnUi so a tap on a UI button does not also count as a board tap.
    /// </summary>
    protected bool clickedOnUI;

	// Use this for initialization
	void Start () {
        // Keeps the device awake during play; animateTrophyMatchFinished restores the system
        // setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        objectGame = gameManagerScript.objectGame;
        objectGame.SendEvent(ObjectAnalyticsEventType.SCREEN_MATCH, "boardId", objectGame.currentMatch.boardRawData.boardId.ToString() );
		screenResolution = new Vector2(Screen.width, Screen.height);
		tempAccumTimerSeconds = 0;
		updateClockLabel();
        // Seconds between hint steps comes from the board's difficulty; the debug flag shortens it
        // to 5 seconds.
        shakeTimeForCurrentMatchTime = objectGame.currentMatch.boardRawData.diffType.shakePeriodSeconds;
        if (ObjectConfigDebug.is_DEBUG_FORCE_FAST_SHAKE_ELEMENT())
        {
            shakeTimeForCurrentMatchTime = 5;
        }
        // Elements must exist before moveToNextElementToFind, because isValidElement only checks
        // targets against active elements once worldElements is built.
        populateElements();
        moveToNextElementToFind();
        ShowFirstTimeMessage();
        UpdateFlagSprite();
        // A resumed match whose targets are all already found skips straight into continue mode
        // with the remaining objects as targets.
        if (objectGame.currentMatch.foundIconsList.Count >= objectGame.currentMatch.boardRawData.targetElementsList.Count)
        {
            continueFinishedGame();
        }
        UpdateUIPositionIfNeeded();
        RefreshPlayObjectNameButtonState();

    }

    private void UpdateFlagSprite()
    {
        langFlag.sprite = objectGame.textureManager.getLangFlagSprite(objectGame.selectedLangType);
    }

    /// <summary>
    /// Adjusts the layout once at start: hides the banner background when ads are removed and drops
    /// the play-name button for languages without voice.
    /// </summary>
    private void UpdateUIPositionIfNeeded()
    {

        //Update banner bkg
        if (objectGame.adsManager.isAdsRemoved())
        {
            setBannerBkgVisibility(false);
        }

        //Update label position
        if (!objectGame.selectedLangType.voiceAvailable)
        {
            // Shifts the word panel right by a third of the hidden button's width to take up the
            // freed space.
            wordPanel.transform.Translate(PlayNameBtn.GetComponent<RectTransform>().rect.width / 3, 0, 0);
            PlayNameBtn.gameObject.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
		checkIfResolutionChange();
        HandleMouseClickIfNeeded();
		updateClockAndDrawIt ();
        updateBannerPositionIfNeeded(); //Check if banner modifications need to change IU tenth location
		updateBannerPanelSizeIfNeeded();
        shakeRandomElementIfApplicable();
        animateHintIconIfNeeded();
        UpdateResizeWordUiElementIfNeeded();
        PlayCurrentElementNameSound();
        OnBackBtnPress();
        // Forces a garbage collection every frameGarbageClean frames; with a value of 300 it runs
        // on frames 300, 600, 900 and so on.
        if (Time.frameCount % objectGame.selectedDiffType.frameGarbageClean == 0)
        {
            System.GC.Collect();
        }
        

    }

    /// <summary>
    /// Runs every frame: with the hint image hidden the label gets a width delta of 60 at x 20,
    /// otherwise 0 at x -10, so the label takes the image's space when it is not shown.
    /// </summary>
    private void UpdateResizeWordUiElementIfNeeded()
    {
        float newWidth = 0;
        float newXpos = -10;

        if (wordImg.enabled == false){
            newWidth = 60f;
            newXpos = 20;
        }
        linkWordLabelRT.sizeDelta = new Vector2(newWidth, linkWordLabelRT.sizeDelta.y);
        linkWordLabelRT.anchoredPosition = new Vector2(newXpos, linkWordLabelRT.anchoredPosition.y);
    }


    /// <summary>
    /// Saves the match header only when the end animation is not running and at least 5 seconds
    /// were played, so very short visits are not stored, then leaves for board selection.
    /// </summary>
    public void OnBackBtnClick()
    {
        clickedOnUI = true;
        objectGame.soundManager.playButtonSound();
        if ((!objectGame.currentMatch.isAnimatingMatchEnd) && (objectGame.currentMatch.totalSecondsPlayed >= 5))
        {
            objectGame.interMatchManager.saveCurrentMatchHeaderOnly(true);

        }
        objectGame.SendEvent(ObjectAnalyticsEventType.EXIT_UNFINISHED_MATCH);
        objectGame.setCurrentScreen(ObjectScreenType.SELECT_BOARD);
    }

	/// <summary>
	/// Instantiates one sprite object per world element of the board and places it by grid
	/// position, scale, rotation and flip, then adds the challenge element if it still applies.
	/// </summary>
	private void populateElements(){
		worldElements = new List<GameObject>();
		
		foreach(ObjectMatchIconRaw icon in objectGame.currentMatch.boardRawData.worldElements)
		{
            GameObject newElement = Instantiate(elementPrefab,
                                 new Vector3(),
                                 Quaternion.identity) as GameObject;
            newElement.transform.parent = parentElement.transform;
			
			newElement.GetComponent<elementPrefabScript>().SetElementId(icon.elementId);
			newElement.GetComponent<elementPrefabScript>().SetMatchIconIndex(icon.matchIconIndex);
			// Each element shows a sprite picked by the texture manager for its id, so the same id
			// can look different across elements.
			newElement.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = objectGame.textureManager.getRandomElementSprite(icon.elementId);
			newElement.transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = icon.elementFlip;
			newElement.transform.rotation = Quaternion.Euler(new Vector3(0,0,icon.rotationDegrees));
            
			// Elements start at zero scale; originalScale keeps the real size for the element
			// script to use.
			newElement.transform.localScale = new Vector3();
			newElement.GetComponent<elementPrefabScript>().originalScale = icon.scaleFactor;
			
			// Sprite width and world size are measured once from the first element; worldSize is
			// the ratio of the two grid constants scaled by that width, and tap positions are
			// later divided by it to get grid coordinates.
			if ((worldSize < 0) || (elemSize <0)){
					elemSize = newElement.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.bounds.size.x;
					worldSize = ObjectConfigConstants.WORLD_GRID_SIZE / ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE * elemSize;
			}
			
			newElement.GetComponent<elementPrefabScript>().setElementPosition(icon.xPosition,icon.yPosition, elemSize, worldSize);
			// Passes true only for a fresh match (0 seconds played), so a resumed match gets the
			// other begin animation.
			newElement.GetComponent<elementPrefabScript>().animateNewGameBegin(objectGame.currentMatch.totalSecondsPlayed == 0);
			
			// Already found elements are still created but inactive, which keeps list positions
			// aligned with matchIconIndex.
			newElement.SetActive( ! objectGame.currentMatch.isFoundElement(icon.matchIconIndex));

            worldElements.Add(newElement);
            // Random.Range with ints excludes the upper bound, so the n-th element gets an order
            // from 0 to n-1, giving a random overlap order.
            newElement.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = UnityEngine.Random.Range(0, worldElements.Count);
		}
        
        addChallengeElementIfNeeded();
    }

    /// <summary>
    /// Adds the bonus element only while it is unfound and the played time is within the
    /// difficulty's challengeTime; it is placed at a random position for the difficulty.
    /// </summary>
    protected void addChallengeElementIfNeeded(){
		if (objectGame.currentMatch.hasFoundChallenge){
			return;
		}

        if (objectGame.currentMatch.totalSecondsPlayed > objectGame.selectedDiffType.challengeTime)
        {
            return;
        }
        System.Random rnd = new System.Random();
        // These locals measure the prefab's sprite rather than reusing the fields, so the
        // challenge can be placed even if no board element was spawned.
        float worldSize = ObjectConfigConstants.WORLD_GRID_SIZE / ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE * elementPrefab.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        float elemSize = elementPrefab.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        int challengeMatchIconIndex = ObjectConfigConstants.CHALLENGE_ELEMENT_ID * 1000;
        float objSize = ObjectUtil.getObjectSize(objectGame.selectedDiffType) / 100;
        float randX = ObjectUtil.getRandomElementXPosition(objectGame.selectedDiffType);
        float randY = ObjectUtil.getRandomElementYPosition(objectGame.selectedDiffType);


        challengeElement = Instantiate(elementPrefab,
                             new Vector3(),
                             Quaternion.identity) as GameObject;
        challengeElement.transform.parent = parentElement.transform;

        challengeElement.GetComponent<elementPrefabScript>().SetElementId(ObjectConfigConstants.CHALLENGE_ELEMENT_ID);
        challengeElement.GetComponent<elementPrefabScript>().SetMatchIconIndex(challengeMatchIconIndex);
        challengeElement.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = challengeSprite;
        // Random flip and a whole-degree rotation from 0 to 359.
        challengeElement.transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = (rnd.Next(2) == 0) ? false : true;
        challengeElement.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rnd.Next(360)));

        challengeElement.transform.localScale = new Vector3();
        challengeElement.GetComponent<elementPrefabScript>().originalScale = 1;


        challengeElement.GetComponent<elementPrefabScript>().setElementPosition(randX, randY, elemSize, worldSize);
        challengeElement.GetComponent<elementPrefabScript>().animateNewGameBegin(objectGame.currentMatch.totalSecondsPlayed == 0);
        
        // Appending it lets resolution changes and the end animation treat it like the other
        // elements; the flag animation shows its countdown.
        worldElements.Add(challengeElement);
        animateChallengeTimeFlag(true);
        challengeElement.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = UnityEngine.Random.Range(0, worldElements.Count);
    }

    /// <summary>
    /// Shows the first-challenge hint dialog when it applies; nothing else happens whether or not
    /// it was shown.
    /// </summary>
    private void ShowFirstTimeMessage()
    {
        if (showFirstChallengeMessageIfNeeded())
        {
            return;
        }
    }

    /// <summary>
    /// Picks the next target, which is the entry of targetElementsList at index
    /// foundIconsList.Count, drops targets that no longer have a visible element, and sets the
    /// label to the one, two or three word form.
    /// </summary>
    protected void moveToNextElementToFind ()
	{
        // Resetting the count hides the hint image in the call below until the next shake period.
        shakeNumberForCurrentElement = 0;
        updateElementToFindLabelAndHintIcon();

        lastShakeTime = Time.time;
        ObjectStaticBoardRawData boardRawData = objectGame.currentMatch.boardRawData;
        int targetElementIndex = objectGame.currentMatch.foundIconsList.Count;
        // Once all targets are found the label is cleared to a single space and currentElement
        // keeps its last value.
        if (targetElementIndex >= boardRawData.targetElementsList.Count) {
			wordLabel.text = " ";
			return;
		}
		int elementToFindId = boardRawData.targetElementsList [targetElementIndex];
		while (!isValidElement(elementToFindId))
		{
			// Removing from the shared boardRawData shortens the target list itself, so the
			// progress bar and the victory check use the shorter count.
			boardRawData.targetElementsList.RemoveAt(targetElementIndex);
			if (targetElementIndex >= boardRawData.targetElementsList.Count)
			{
				wordLabel.text = " ";
				return;
			}
			elementToFindId = boardRawData.targetElementsList [targetElementIndex];
		}
		
		
		
		
		int howManyObjectsToFind = 0;
		
		// Counts how many identical ids start at the target index, looking at four entries at
		// most; for targets [7, 7, 3] at index 0 the count is 2, so wordTwo is used.
		for (int i = targetElementIndex; i <= targetElementIndex + 3; ++i) {

			if (i >= boardRawData.targetElementsList.Count) {
				break;
			}
			
			if (boardRawData.targetElementsList [i] == elementToFindId) {
				howManyObjectsToFind++;
			}
			
			if(boardRawData.targetElementsList[i]!=elementToFindId){
				break;
			}
			
			
		}
		
		
		currentElement = objectGame.databaseManager.GetElementData (elementToFindId);
		
		string text = string.Empty;
		ObjectLanguageElemStrings lang = currentElement.getElementStringsByLang(objectGame.currentMatch.boardLanguage);
		
		if (howManyObjectsToFind == 1) {
			text = lang.wordOne;
			currentElementCount = 1;
		}
		if (howManyObjectsToFind == 2) {
			text = lang.wordTwo;
			currentElementCount = 2;
		}
		// Any run of three or four uses wordThree, and currentElementCount stays at 3.
		if (howManyObjectsToFind >= 3) {
			text = lang.wordThree;
			currentElementCount = 3;
		}
		
		
		wordLabel.text = text;		
		// Second call now uses the new currentElement, so the hint sprite shows the new target
		// while the image stays hidden.
		updateElementToFindLabelAndHintIcon();
		updateMatchProgressBar(true);

        // The name sound is only flagged after 0.5 s; PlayCurrentElementNameSound plays it on a
        // later frame when no dialog is open.
        if ((text.Length > 0) && (objectGame.prefsManager.isSettingOn(ObjectSettingType.ALWAYS_PLAY_ELEMENT_NAME))){
            Invoke("SetElementNameSoundAsPending", .5f);
        }
	}

	/// <summary>
	/// Fill is found count over target count; 3 found of 12 targets gives 0.25.
	/// </summary>
	protected void updateMatchProgressBar(bool forceUpdate)
	{
		float refIconCount = objectGame.currentMatch.foundIconsList.Count;
        float totalCount = objectGame.currentMatch.boardRawData.targetElementsList.Count;

        float percentFilled = refIconCount / totalCount;
		
		topProgressBar.fillAmount = percentFilled;
		
		
	}
	
	
	/// <summary>
	/// Grows the hint image toward scale 1 at 3 units per second; from the starting 0.1 it reaches
	/// full size in 0.3 s.
	/// </summary>
	protected void animateHintIconIfNeeded(){
        if(wordImg.enabled == false)
        {
            return;
        }
        if (wordImg.transform.localScale.x == 1){
			return;
		}
		float respondSpeed = 3;
		wordImg.transform.localScale  = new Vector3 (Mathf.MoveTowards(wordImg.transform.localScale.x, 1, respondSpeed * Time.deltaTime)
			, Mathf.MoveTowards(wordImg.transform.localScale.y, 1, respondSpeed * Time.deltaTime)
			, Mathf.MoveTowards(wordImg.transform.localScale.z, 1, respondSpeed * Time.deltaTime)
				);
	}
	
	/// <summary>
	/// Sets a random sprite of the current target on every call and shows the image only after the
	/// first shake period; when it becomes visible it starts at scale 0.1 so
	/// animateHintIconIfNeeded can grow it.
	/// </summary>
	protected void updateElementToFindLabelAndHintIcon(){
        if(currentElement != null)
        {
            wordImg.sprite = objectGame.textureManager.getRandomElementSprite(currentElement.elemId);
        }
        
		bool show = (shakeNumberForCurrentElement >= 1);
		if ((wordImg.enabled == false) && show){
			wordImg.transform.localScale = new Vector3(.1f, .1f, .1f);
		}
		wordImg.enabled = show;


	}

    /// <summary>
    /// Debug path: finds the first active element with the current target's id and handles it as if
    /// it had been tapped correctly.
    /// </summary>
    protected void cheatModeClickRandomCorrectElement()
    {
        int currentMatchIconListIndex = objectGame.currentMatch.foundIconsList.Count;

        if (currentMatchIconListIndex >= objectGame.currentMatch.boardRawData.targetElementsList.Count)
        {
            return;
        }

        var elemToFind = objectGame.currentMatch.boardRawData.targetElementsList[currentMatchIconListIndex];
        foreach (GameObject cGameObject in worldElements)
        {
            if (!cGameObject.activeSelf)
            {
                continue;
            }
            if (cGameObject == null)
            {
                continue;
            }
            if (cGameObject.GetComponent<elementPrefabScript>().GetElementId() != elemToFind)
            {
                continue;
            }
            cGameObject.GetComponent<elementPrefabScript>().animateFallingElement();
            doFoundElementAction(cGameObject.GetComponent<elementPrefabScript>().GetMatchIconIndex());
			return;

        }
    }

    /// <summary>
    /// Turns a mouse release into a board tap unless the camera is dragging or zooming, a dialog or
    /// UI took the tap, or the press lasted too long; then it checks the challenge element first
    /// and the grid elements second.
    /// </summary>
    protected void HandleMouseClickIfNeeded(){

        //Register mouse down
        if (Input.GetMouseButtonDown(0)){
            lastTouchDownTime = Time.time;
        }

        //Check mouse up
        if (!Input.GetMouseButtonUp(0)){
            return;
        }
        lastTouchUpTime = Time.time;


        //Check we are not dragging
        MatchCamScript camScript = Camera.main.GetComponent<MatchCamScript>();
        if (camScript.isDragging || camScript.isZooming)
        {
            return;
        }


        //check the click was not on a dialog or UI
        if (lastClickOnDialog || clickedOnUI || hasModalPanelOpen()){
           return;
        }

        // Presses longer than 0.45 s are ignored; down at 10.0 and up at 10.5 gives 10.0 < 10.05,
        // so the tap is dropped.
        if (lastTouchDownTime < (lastTouchUpTime - .45f))
        {//MouseDown to Mouse Up time is too long, probably is a camera drag and not a click
            return;
        }

        if (currentElement == null){
           return;
        }

        //FIRST LETS MAKE SURE THIS IS NOT A REQUEST TO END THE MATCH FAST WITH THE CHEAT
        if (ObjectConfigDebug.is_DEBUG_CHEAT_MODE_ACTIVE())
        {
            // With debug cheat mode on, every tap finds the current target instead of using the
            // tap position.
            cheatModeClickRandomCorrectElement();
            return;
        }


        var hitPosVector = Camera.main.ScreenToWorldPoint(Input.mousePosition);

				
		// Zeroing z puts the point on the sprites' plane so the 2D bounds test for the challenge
		// element can match.
		hitPosVector.z = 0f;
																							
        // The challenge is tested before the grid lookup, so it wins over any board element under
        // the same point.
        if (hasClickedOnChallengeElement(hitPosVector))
        {
            doFoundChallengeElementAction();
            return;
        }

        // World coordinates become grid units by dividing by worldSize and scaling by
        // WORLD_GRID_SIZE.
        float x = hitPosVector.x / worldSize * ObjectConfigConstants.WORLD_GRID_SIZE;
		float y = hitPosVector.y / worldSize * ObjectConfigConstants.WORLD_GRID_SIZE;

        // When the screen is not portrait the two axes are swapped before the board lookup.
        if (!Camera.main.GetComponent<MatchCamScript>().isPortraitScreen())
        {
            var tempSwitchCoord = x;
            x = y;
            y = tempSwitchCoord;
        }
        List<ObjectMatchIconRaw> possibleMatchIconsList = objectGame.currentMatch.boardRawData.getElementsListByPosition(x, y);

        if (possibleMatchIconsList == null || possibleMatchIconsList.Count <= 0)
        {
            return;
        }

        ObjectMatchIconRaw correctElement = null;
        ObjectMatchIconRaw wrongElement = null;

        // Among active, touchable candidates, wrongElement keeps the one with the highest
        // matchIconIndex and correctElement the highest one whose id matches the current target.
        foreach (ObjectMatchIconRaw matchRawIcon in possibleMatchIconsList)
        { 
            if (!worldElements[matchRawIcon.matchIconIndex].activeInHierarchy)
            {
                continue;
            }

            if ((wrongElement == null) || (wrongElement.matchIconIndex < matchRawIcon.matchIconIndex))
            {
                if (worldElements[matchRawIcon.matchIconIndex].GetComponent<elementPrefabScript>().isTouchable())
                {
                    wrongElement = matchRawIcon;
                }
            }

            if (matchRawIcon.elementId != currentElement.elemId)
            {
                continue;
            }

            if ((correctElement == null) || (correctElement.matchIconIndex < matchRawIcon.matchIconIndex)){
                if (worldElements[matchRawIcon.matchIconIndex].GetComponent<elementPrefabScript>().isTouchable()){
                	correctElement = matchRawIcon;
                }
            }

        }


        // No touchable active element under the tap means the tap hit empty space and is ignored.
        if (wrongElement == null)
        {
            return;
        }



        // Wrong pick: sound, a shake of the element hit, and a 5 second clock penalty through
        // animateClockLabel.
        if (correctElement == null){
            objectGame.soundManager.playClickWrongIconSound();
            worldElements[wrongElement.matchIconIndex].GetComponent<elementPrefabScript>().animateShakeWrongElement();
            animateClockLabel();
            return;
		}

        doFoundElementAction(correctElement.matchIconIndex);
        worldElements[correctElement.matchIconIndex].GetComponent<elementPrefabScript>().animateFallingElement();


    }

    /// <summary>
    /// True only while the challenge element is still active and unfound and the point is inside
    /// its renderer bounds.
    /// </summary>
    protected bool hasClickedOnChallengeElement(Vector3 clickedPos)
    {
        if ((challengeElement == null) || (!challengeElement.gameObject.activeSelf) || objectGame.currentMatch.hasFoundChallenge)
        {
            return false;
        }

        if (challengeElement.GetComponentInChildren<Renderer>().bounds.Contains(clickedPos))
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Marks the challenge as found, restarts the shake timer and saves both the header and the
    /// challenge state before the element falls and the flag hides.
    /// </summary>
    protected void doFoundChallengeElementAction()
    {

        objectGame.currentMatch.hasFoundChallenge = true;
        lastShakeTime = Time.time;
        objectGame.interMatchManager.saveCurrentMatchHeaderOnly(true);
        objectGame.interMatchManager.saveCurrentMatchFoundChallenge();

        challengeElement.GetComponent<elementPrefabScript>().animateFallingElement();
        animateChallengeTimeFlag(false);
        objectGame.soundManager.playClickIconSound();
        objectGame.SendEvent(ObjectAnalyticsEventType.FIND_CHALLENGE);
    }
	
	/// <summary>
	/// Records the found icon, moves to the next target, restarts the shake timer and saves the
	/// header and elements; when the found count reaches the target count the match is won and
	/// checkMatchFinish decides whether it ends or continues.
	/// </summary>
	protected void doFoundElementAction(int elemFoundMatchIconIndex){
		objectGame.currentMatch.foundIconsList.Add(
            new ObjectBoardDynamicElementRawData(objectGame.currentMatch.boardRawData.boardId, 
                                                objectGame.selectedDiffType, objectGame.selectedLangType, elemFoundMatchIconIndex)
            );

        moveToNextElementToFind();
        lastShakeTime = Time.time;
		objectGame.interMatchManager.saveCurrentMatchHeaderOnly(true);
		objectGame.interMatchManager.saveCurrentMatchElementsOnly();
        objectGame.soundManager.playClickIconSound();

        if (objectGame.currentMatch.foundIconsList.Count == objectGame.currentMatch.boardRawData.targetElementsList.Count)
		{
			objectGame.intraMatchManager.finishCurrentMatchVictory();
			checkMatchFinish();
			return;
        }
	}

	/// <summary>
	/// Advances the play time by whole seconds while no dialog is open and the end animation is not
	/// running.
	/// </summary>
	protected void updateClockAndDrawIt(){
        if ((objectGame.currentMatch == null) || (objectGame.currentMatch.isAnimatingMatchEnd))
        {
            return;
        }

        if (hasModalPanelOpen())
        {
            return;
        }

		tempAccumTimerSeconds += Time.deltaTime;
		
		// A value of 2 or more resets to 0 without a tick, so one frame adds at most one second;
		// 0.98 plus 0.03 ticks and leaves 0.01, while 1.5 plus 0.6 drops to 0 with no tick.
		if (tempAccumTimerSeconds < 0){
			tempAccumTimerSeconds = 0;
		}
		
		if (tempAccumTimerSeconds >= 2){
			tempAccumTimerSeconds = 0;
		}
		
		if (tempAccumTimerSeconds < 1){
			return;
		}
		
		tempAccumTimerSeconds--;
		
		objectGame.currentMatch.totalSecondsPlayed++;
		updateClockLabel();
	}

	/// <summary>
	/// Refreshes the main clock and the challenge countdown together, so every time change,
	/// penalties included, updates both.
	/// </summary>
	protected void updateClockLabel(){
        
        string timeText = ObjectUtil.formatTime(objectGame.currentMatch.totalSecondsPlayed);

        clockLabel.text = timeText;

        updateChallengeClock();
	}

    /// <summary>
    /// Once the challenge time has passed and the element is gone or inactive the countdown label
    /// is left alone.
    /// </summary>
    protected void updateChallengeClock()
    {
        if ((objectGame.selectedDiffType.challengeTime - objectGame.currentMatch.totalSecondsPlayed) < 0)
        {
            if ((challengeElement == null) || (!challengeElement.activeSelf))
            {
                return;
            }
        }

        // Remaining seconds are clamped at 0; with challengeTime 60 and 75 seconds played the
        // label shows 0.
        int secondsLeft = Math.Max(objectGame.selectedDiffType.challengeTime - objectGame.currentMatch.totalSecondsPlayed, 0);
        string timeText = ObjectUtil.formatTime(secondsLeft);
        challengeTimeLbl.text = timeText;

        // At zero the element is taken out of worldElements and deactivated; challengeElement
        // stays set but inactive, so later calls return at the check above.
        if ((secondsLeft == 0) && (challengeElement != null))
        {
            animateChallengeTimeFlag(false);
            worldElements.Remove(challengeElement);
            challengeElement.SetActive(false);
        }
    }
	
	
	/// <summary>
	/// Used to pause the clock, taps, sound and button handlers while any message dialog is
	/// visible.
	/// </summary>
	public bool hasModalPanelOpen ()
	{
		if (objectGame.messageManager.HasVisibleDialog()){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Height of the banner background rect, truncated to whole units.
	/// </summary>
	protected int getBannerHeight(){
        return (int) bottonBannerBkg.GetComponent<RectTransform>().rect.height;
	}

    /// <summary>
    /// Checks the ad banner at most once per second, asks for the banner on the first check, and
    /// resizes the background only when the reported height fraction changes.
    /// </summary>
    protected void updateBannerPanelSizeIfNeeded()
    {
        if (lastUpdateBannerPanelTime + 1 > Time.time)
        {
            return;
        }
        lastUpdateBannerPanelTime = Time.time;
        if (ObjectConfigDebug.is_FORCE_REMOVE_ADS())
        {
            setBannerBkgVisibility(false);
            return;
        }
        if (!hasTriedToShowBanner)
        {
            //First time
            hasTriedToShowBanner = true;
            objectGame.adsManager.showBanner();
        }

        float bannerFactor = objectGame.adsManager.GetBannerHeightPercent();
        // lastBannerHeightFactor starts at 0, so a first reported 0 is taken as no change and
        // nothing is resized.
        if (bannerFactor == lastBannerHeightFactor)
        {
            return;
        }
        lastBannerHeightFactor = bannerFactor;
        // A negative fraction hides the background; otherwise its height is the canvas height
        // times the fraction, so 1920 times 0.05 gives 96, and the camera is told to adapt.
        setBannerBkgVisibility(bannerFactor >= 0);
        if (bannerFactor >= 0)
        {
            float newBannerHeight = parentCanvas.GetComponent<RectTransform>().rect.height * bannerFactor;
            bottonBannerBkg.GetComponent<RectTransform>().sizeDelta = new Vector2(bottonBannerBkg.GetComponent<RectTransform>().sizeDelta.x, newBannerHeight);
            Camera.main.GetComponent<MatchCamScript>().updateCameraAfterBannerChange();

        }
     }


    /// <summary>
    /// Hiding collapses the background to zero height before disabling both images.
    /// </summary>
    private void setBannerBkgVisibility(bool visible)
    {
        if (visible == false)
        {
            bottonBannerBkg.GetComponent<RectTransform>().sizeDelta = new Vector2(bottonBannerBkg.GetComponent<RectTransform>().sizeDelta.x, 0 * bottonBannerBkg.gameObject.GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta.y);
        }
        bottonBannerBkg.enabled = visible;
        bottonBannerWaves.enabled = visible;
    }

    /// <summary>
    /// Every shake period after the last target change or find, reveals the hint image and plays
    /// the target's sound; from the second period on it also shakes one random visible element of
    /// the target.
    /// </summary>
    protected void shakeRandomElementIfApplicable()
    {
        // Throttles the check to once every 0.5 s.
        if (lastShakeRandomElemCheckTime + .5f > Time.time)
        {
            return;
        }
        if (objectGame.currentMatch.isAnimatingMatchEnd)
        {
            return;
        }
        lastShakeRandomElemCheckTime = Time.time;
        float secondsToShakeAgain = shakeTimeForCurrentMatchTime;


        if (lastShakeTime + secondsToShakeAgain > Time.time)
        {
            return;

        }
        shakeNumberForCurrentElement++;
        updateElementToFindLabelAndHintIcon();
        lastShakeTime = Time.time;
        objectGame.soundManager.playObjectRandomSoundByElemId(currentElement.elemId);
        // With a 20 second period the hint appears at 20 s and the first shake comes at 40 s.
        if (shakeNumberForCurrentElement == 1)
        {//Dont shake it
            return;
        }

        int shakingIndex = -1;
        List<int> allElementsToFind = objectGame.currentMatch.boardRawData.getAllWorldElementIndexByElementId(currentElement.elemId);
        // No world element with this id is left, so the target moves on.
        if (allElementsToFind.Count <= 0)
        {
            moveToNextElementToFind();
            return;
        }
        // Only active, non-falling elements inside the camera view are candidates for the shake.
        List<int> validElementsForShakingIndexList = new List<int>();
        foreach (int indexElementPos in allElementsToFind)
        {
            if (worldElements[indexElementPos] == null)
            {
                continue;
            }
            //Check if is valid element to be shaked
            if (indexElementPos < 0 || indexElementPos >= worldElements.Count)
            {
                continue;
            }
            if (!worldElements[indexElementPos].activeSelf)
            {
                continue;
            }
            if (worldElements[indexElementPos].GetComponent<elementPrefabScript>().isFalling())
            {
                continue;
            }
            if (!isElementInsideScreen(worldElements[indexElementPos]))
            {
                continue;
            }
            validElementsForShakingIndexList.Add(indexElementPos);
        }

        System.Random rnd = new System.Random();

        // Random.Next with 0 returns 0, which fails the range check, so with no candidates nothing
        // shakes.
        int randomIndex = rnd.Next(validElementsForShakingIndexList.Count);
        if ((randomIndex >= 0) && (randomIndex < validElementsForShakingIndexList.Count))
        {
            shakingIndex = validElementsForShakingIndexList[randomIndex];
        }
        

        if (shakingIndex >= 0)
        {

            // With the shake setting on, the element moves to the raised sorting layer and plays
            // its shake animation; with it off, it is only raised to the top layer, from the third
            // period on.
            if (objectGame.prefsManager.isSettingOn(ObjectSettingType.SHAKE_OBJECT))
            {
                worldElements[shakingIndex].transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "shakedLayer";
                worldElements[shakingIndex].transform.GetChild(0).GetComponent<Animator>().enabled = true;
                worldElements[shakingIndex].transform.GetChild(0).GetComponent<Animator>().SetTrigger("shakeTrg");
            }
            else
            {

                if (shakeNumberForCurrentElement > 2)
                {
                    worldElements[shakingIndex].transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "shakedLayer";
                }
            }
        }
    }

    /// <summary>
    /// True only for an active element whose position the match camera reports as on screen.
    /// </summary>
    bool isElementInsideScreen(GameObject gameObject)
    {
        if (gameObject == null)
        {
            return false;
        }
        if (!gameObject.activeSelf)
        {
            return false;
        }
        if (Camera.main.GetComponent<MatchCamScript>().isElementInsideScreen(gameObject.transform.position))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Ends the match when every world element has been found or the difficulty does not allow
    /// continuing; otherwise play goes on with the remaining objects.
    /// </summary>
    public void checkMatchFinish()
    {
        if (objectGame.currentMatch.foundIconsList.Count >= objectGame.currentMatch.boardRawData.worldElements.Count)
        {
            SaveClearAndAnimateMatchEnd();
            return;
        }
        if (!objectGame.selectedDiffType.canContinueMatch)
        {
            SaveClearAndAnimateMatchEnd();
            return;
        }

        continueFinishedGame();

    }

    /// <summary>
    /// Turns the unfound objects into targets, selects the next one, restarts the shake timer and
    /// clears the pending end animation number.
    /// </summary>
    void continueFinishedGame()
    {
        populateTargetListWithRemainingObjects();
        moveToNextElementToFind();
        lastShakeTime = Time.time;
        objectGame.matchEndedAnimationPendingBoardSeqNum = 0;
    }



    /// <summary>
    /// Appends targets so that play can go on past the board's required list; the list index must
    /// match the found count for moveToNextElementToFind to pick the right entry.
    /// </summary>
    void populateTargetListWithRemainingObjects()
    {

        
        // With 10 targets and 12 found records, the element ids for found records 10 and 11 are
        // appended, bringing the list back in line with the found count.
        if (objectGame.currentMatch.boardRawData.targetElementsList.Count < objectGame.currentMatch.foundIconsList.Count)
        {//User probably Reloaded Game and it already had several elements, so they are not in the target lists
            for (int foundElementIndex = objectGame.currentMatch.boardRawData.targetElementsList.Count; foundElementIndex < objectGame.currentMatch.foundIconsList.Count; foundElementIndex++)
            {
                int matchIconIndex = objectGame.currentMatch.foundIconsList[foundElementIndex].matchIconIndex;
                int missingElementId = objectGame.currentMatch.boardRawData.getElementIdByWorldElementIndex(matchIconIndex);
                if (missingElementId < 0)
                {
                    continue;
                }
                objectGame.currentMatch.boardRawData.targetElementsList.Add(missingElementId);
            }
        }


        //User has finished current required elements and can keep playing
        foreach (ObjectMatchIconRaw matchIconRaw in objectGame.currentMatch.boardRawData.worldElements)
        {
            if (matchIconRaw == null)
            {
                continue;
            }

            if (objectGame.currentMatch.foundIconListContainObject(matchIconRaw.matchIconIndex))
            {
                continue;
            }
            objectGame.currentMatch.boardRawData.targetElementsList.Add(matchIconRaw.elementId);
           
        }
    }


    /// <summary>
    /// Stores the final score and best score, deletes the stored elements of the finished match,
    /// then starts the end animation.
    /// </summary>
    public void SaveClearAndAnimateMatchEnd()
    {
        objectGame.databaseManager.FinishDatabaseInfoAndSaveBestScoreIfApplicable(true);
        objectGame.databaseManager.DeleteElementsOfCompletedMatch();

        animateTrophyMatchFinished();
    }

    /// <summary>
    /// Flags the end animation, which stops the clock, the shakes and the save on back, drops every
    /// active element, lets the screen sleep again and shows the end panel with its stars.
    /// </summary>
    public void animateTrophyMatchFinished(){

        objectGame.adsManager.hideBanner();
        objectGame.currentMatch.isAnimatingMatchEnd = true;
        objectGame.currentMatch.matchEndAnimationBeginTime = Time.time;

        //Game has finished animate fall screen elements
        for (int i = 0; i < worldElements.Count; i++)
        {
            if (worldElements[i] != null){
                if (worldElements[i].activeSelf)
                {
                    worldElements[i].GetComponent<elementPrefabScript>().animateFallingElement();
                }
            }
        }

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        matchEndPanel.SetActive(true);
        matchEndPanel.GetComponent<MatchEndPanel>().calculateEarnedStars();
        endMatchAnimator.SetTrigger("animateEnd");
        objectGame.prefsManager.incrementNumberOfMatchesFinished();
        objectGame.SendEvent(ObjectAnalyticsEventType.SHOW_MATCH_END_PANEL);
    }




    /// <summary>
    /// True before worldElements exists; afterwards only if some active element with this id is not
    /// falling.
    /// </summary>
    protected bool isValidElement (int elementToFindId)
	{
		if (worldElements == null){
			return true;
		}
		for (int i = 0; i < worldElements.Count; i++)
		{
			if (worldElements [i].GetComponent<elementPrefabScript>().GetElementId() == elementToFindId){
				if (worldElements [i] != null){
					if (worldElements [i].activeSelf){
						if (!worldElements [i].GetComponent<elementPrefabScript>().isFalling()){
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	
	
	
	
	

	/// <summary>
	/// Escape, also raised by the Android back button, closes an open dialog first and otherwise
	/// acts as the back button.
	/// </summary>
	void OnBackBtnPress ()
	{
		if (!Input.GetKeyDown (KeyCode.Escape)) {
			return;
		}


        //Escape key, return to board selection or close dialog
        if (objectGame.messageManager.HasVisibleDialog())
        {
            objectGame.messageManager.CloseDialog();
            return;
        }

        OnBackBtnClick();
        
        

	}

	/// <summary>
	/// Triggers the challenge flag's show or hide animation.
	/// </summary>
	void animateChallengeTimeFlag(bool showFlag)
	{
        if (showFlag){
            challengeFlag.GetComponent<Animator>().SetTrigger("ShowFlag");
            return;
        }
        challengeFlag.GetComponent<Animator>().SetTrigger("HideFlag");
	}


    //true if message has been shown
    protected bool showFirstChallengeMessageIfNeeded()
    {
        // Shows the one-time challenge dialog only if it was never shown, the challenge is unfound
        // and its time has not run out; returns whether it was shown.
        if (objectGame.prefsManager.hasEverShowedTheMessage(ObjectFirstTimeMsgType.FIRST_CHALLENGE))
        {
            return false;
        }
        if (objectGame.currentMatch.hasFoundChallenge)
        {
            return false;
        }
        if (objectGame.currentMatch.totalSecondsPlayed > objectGame.selectedDiffType.challengeTime)
        {
            return false;
        }
        // Any open dialog is closed before this one is set up.
        objectGame.messageManager.CloseDialog();
        
        objectGame.messageManager.InitializeOneButtonDialog(objectGame.translationManager.getFirstTimeMsg(ObjectFirstTimeMsgType.FIRST_CHALLENGE, true),
            objectGame.translationManager.getFirstTimeMsg(ObjectFirstTimeMsgType.FIRST_CHALLENGE, false), 
            "OK");
        objectGame.messageManager.AddListenerToOneButtonDialog(delegate () { ClickOkToContinueMatch();});

        
        objectGame.messageManager.ShowDialog();
        // Marked as shown as soon as it appears, so it will not appear again even if OK is never
        // pressed.
        objectGame.prefsManager.setMessageAsShowed(ObjectFirstTimeMsgType.FIRST_CHALLENGE);
        return true;
    }

    /// <summary>
    /// Closes the dialog and blocks board taps for 0.1 s through lastClickOnDialog so the same
    /// touch does not find or miss an element.
    /// </summary>
    private void ClickOkToContinueMatch()
    {
        lastClickOnDialog = true;
        objectGame.soundManager.playButtonSound();
        objectGame.messageManager.CloseDialog();
        Invoke("setDialogClickOff", .1f);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }


    void setDialogClickOff()
    {
        lastClickOnDialog = false;
    }


    /// <summary>
    /// Repositions the active elements when the screen size changes, for example on rotation.
    /// </summary>
    void checkIfResolutionChange()
    {
        if ((Screen.width == screenResolution.x) && (Screen.height == screenResolution.y))
        {//Screen hasn't changed dimensions from last screen
            return;
        }
        screenResolution = new Vector2(Screen.width, Screen.height);
        updateElementPosition();

    }

	/// <summary>
	/// Asks each active element to recompute its on-screen position; inactive ones are skipped.
	/// </summary>
	void updateElementPosition ()
	{
		foreach (GameObject cGameObject in worldElements) {
			if (!cGameObject.gameObject.activeSelf){
				continue;
			}
			cGameObject.GetComponent<elementPrefabScript>().updateRealPosition();
		}
	}
	
	/// <summary>
	/// Wrong pick penalty: adds 5 seconds, so 70 becomes 75, and shows the clock in red for 2.5 s.
	/// </summary>
	void animateClockLabel()
	{
		objectGame.currentMatch.totalSecondsPlayed += 5;
		updateClockLabel();
		setClockAsRed();
		Invoke("setClockAsWhite", 2.5f);

	}

	void setClockAsRed()
	{
        ChangeClockColor(Color.red);
	}
	void setClockAsWhite()
	{
        ChangeClockColor(Color.white);
    }

    void ChangeClockColor(Color newColor)
    {
        clockLabel.color = newColor;
    }



    /// <summary>
    /// Called by UI controls; marks the current touch as a UI tap for 0.1 s so
    /// HandleMouseClickIfNeeded ignores it.
    /// </summary>
    public void clickedOnUi()
    {
        clickedOnUI = true;
        Invoke("setUIClickOff", .1f);
    }

    void setUIClickOff()
    {
        clickedOnUI = false;
    }

    /// <summary>
    /// Refreshes the banner once when the game manager raises pendingRefreshBanner, then clears
    /// that flag.
    /// </summary>
    void updateBannerPositionIfNeeded()
    {
        if (!objectGame.pendingRefreshBanner)
        {
            return;
        }
        
        objectGame.adsManager.RefreshBanner();
        objectGame.pendingRefreshBanner = false;

    }

    void SetElementNameSoundAsPending()
    {
        pendingPlayElementNameSound = true;
    }

    /// <summary>
    /// Turns off automatic name playback unless a dialog is open, and refreshes the toggle buttons.
    /// </summary>
    public void HandleClickPlayObjectNameDisable()
    {
        if (hasModalPanelOpen())
        {
            return;
        }
        clickedOnUi();
        objectGame.prefsManager.setSettingOn(false, ObjectSettingType.ALWAYS_PLAY_ELEMENT_NAME);
        RefreshPlayObjectNameButtonState();
    }

    /// <summary>
    /// Shows the enabled or disabled toggle for the setting, and neither when the language has no
    /// voice.
    /// </summary>
    void RefreshPlayObjectNameButtonState()
    {
        var state = objectGame.prefsManager.isSettingOn(ObjectSettingType.ALWAYS_PLAY_ELEMENT_NAME);
        var soundAvailableForLang = true;
        if (!objectGame.selectedLangType.voiceAvailable)
        {
            soundAvailableForLang = false;
        }

        linkButtonPlayObjectNameEnabled.SetActive((state && soundAvailableForLang));
        linkButtonPlayObjectNameDisabled.SetActive((!state && soundAvailableForLang));

    }

    /// <summary>
    /// Turns on automatic name playback and also queues the name of the current target right away.
    /// </summary>
    public void HandleClickPlayObjectNameEnable()
    {
        if (hasModalPanelOpen())
        {
            return;
        }
        clickedOnUi();
        objectGame.prefsManager.setSettingOn(true, ObjectSettingType.ALWAYS_PLAY_ELEMENT_NAME);
        RefreshPlayObjectNameButtonState();
        SetElementNameSoundAsPending();
    }

    /// <summary>
    /// While a dialog is open the request stays pending; once taken, a request within 0.5 s of the
    /// last sound is dropped, not delayed.
    /// </summary>
    void PlayCurrentElementNameSound()
    {
        if (!pendingPlayElementNameSound)
        {
            return;
        }
        if (hasModalPanelOpen())
        {
            return;
        }
        pendingPlayElementNameSound = false;
        if (lastPlayedSoundTime + .5f > Time.time)
        {
            return;
        }
        if (currentElement == null)
        {
            return;
        }
        lastPlayedSoundTime = Time.time;
        // The count lets the sound match the one, two or three word form on the label.
        objectGame.soundManager.playElementNameSound(currentElement.elemId, currentElementCount);
    }
}
