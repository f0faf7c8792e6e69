/*
 * Fills one cell of the board-selection grid and starts that board's match when it is clicked. The
 * owner calls SetBoardNum, which reads the board's stored progress for the selected difficulty and
 * language. From that progress it sets the number label, the star, the best-time panel and the
 * unfinished panel. GetBoardNum and getStarPosition let the grid find a cell and fly the
 * end-of-match star onto it; ShowStar then reveals this cell's own star.
 */
using UnityEngine;
using UnityEngine.UI;


public class ObjectBoardToast : MonoBehaviour {

	private gameManagerScript objectGame;

	public GameObject TimePanel;
	public GameObject UnfinishedPanel;
	
	public Image StarImage;
	private int BoardNum;

	public Text BoardNumTxt;

	private bool boardWasFinishedVal;
	private string boardBestScoreTimeVal;
	private bool boardHasOngoingMatchVal;
	

	// Use this for initialization
	void Awake () {
		objectGame = gameManagerScript.objectGame;
	}
	
	// Use this for initialization
	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// Needs objectGame from Awake. The grid calls this right after Instantiate, which runs Awake
	/// first on an active prefab.
	/// </summary>
	public void SetBoardNum(int boardNum){
		BoardNum = boardNum;

		updateBoardToastInfo ();

		this.GetComponent<Button> ().onClick.AddListener (() =>{ClickOnToast ();});
	}

	public int GetBoardNum()
	{
		return BoardNum;
	}

	private void updateBoardToastInfo(){


		BoardNumTxt.text = BoardNum.ToString ();

		ObjectBoardDynamicHeaderRawData objBoardHeaderDyn = objectGame.databaseManager.GetDynBoardHeaderBySeqNum (BoardNum, 
																	   objectGame.selectedDiffType,
					                                               objectGame.selectedLangType);

		// A best time of 0 means the board was never finished. A positive count of played seconds
		// means a match is in progress.
		boardWasFinishedVal = objBoardHeaderDyn.bestTimeSeconds > 0;
		boardHasOngoingMatchVal = objBoardHeaderDyn.currentMatchSecondsPlayed > 0;

		// The time text is set even for an unfinished board and only shown below. The star stays
		// hidden while this board's end-of-match animation is pending, leaving it for ShowStar.
		boardBestScoreTimeVal =ObjectUtil.formatTime(objBoardHeaderDyn.bestTimeSeconds);
	
		//save star for animation after end of match or annimation?
		StarImage.gameObject.SetActive (boardWasFinishedVal && 
						objectGame.matchEndedAnimationPendingBoardSeqNum!=BoardNum);

		//--NOT boardHasOngoingMatch?
		if (boardWasFinishedVal && !boardHasOngoingMatchVal){
			// Best time shows only for a finished board with no match in progress. An ongoing
			// match shows the unfinished panel instead, so the two panels are never both on.
			TimePanel.SetActive (true);

			TimePanel.GetComponentInChildren<Text>().text = boardBestScoreTimeVal;
		}else{
			TimePanel.SetActive (false);
		}

		UnfinishedPanel.GetComponentInChildren<Text>().text = objectGame.translationManager.getUnfinishedString ();
		UnfinishedPanel.SetActive (boardHasOngoingMatchVal);
	}

	private void ClickOnToast(){
		objectGame.soundManager.playButtonSound();
		// Saves this board as the remembered selection before starting or resuming its match, so
		// the grid reopens on this board's page.
		objectGame.prefsManager.setSelectionBoardNumber(objectGame.selectedDiffType, objectGame.selectedLangType, this.BoardNum);
		objectGame.interMatchManager.startOrResumeMatch(true, this.BoardNum, objectGame.selectedDiffType, objectGame.selectedLangType);
	}

	public Vector3 getStarPosition(){
		return StarImage.transform.position;
	}

	internal void ShowStar() {
		// Returns quietly when the image was never set or has been destroyed, since Unity's null
		// test covers both cases.
		if (StarImage == null || StarImage.gameObject==null){
			return;
		}

		StarImage.gameObject.SetActive(true);
	}
}
