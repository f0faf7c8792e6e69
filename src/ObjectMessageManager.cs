/*
 * Drives the on-screen toast and one reusable dialog that switches between a one-button and a
 * two-button layout. Callers set texts with an Initialize method, attach handlers with the
 * matching AddListener method, then call ShowDialog, which applies any pending change of button
 * layout. The class also shows one-time toasts for difficulty levels, using flags stored by the
 * prefs manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectMessageManager : MonoBehaviour
{
    private gameManagerScript objectGame;

    // Toasts
    public Text toastText;

    // Dialogs
    public GameObject dialog;
    public Text dialogTitle;
    public Text dialogText;
    public ObjectButtonWithText oneBtn;
    public ObjectButtonWithText positiveBtn;
    public ObjectButtonWithText negativeBtn;
    /// <summary>
    /// Set only when the layout flips between one and two buttons. Because it starts false, a
    /// dialog shown before any flip keeps the button states set in the scene.
    /// </summary>
    private bool needToUpdateButtons;
    private bool isTwoButtonDialog = true;


    private void Start()
    {
        // Fetches the shared game instance here, so Helper Methods need Start to have run first.
        objectGame = gameManagerScript.objectGame;
        
        CloseDialog();
    }

    #region Toast methods
    public void ShowToast(string toastText)
    {
        this.toastText.text = toastText;
        // Fires the trigger on the first Animator found on this object or its children.
        GetComponentInChildren<Animator>().SetTrigger("showToast");
    }
    #endregion
    
    #region Dialog methods
    public void InitializeOneButtonDialog(string title, string text, string btnText)
    {
        if (isTwoButtonDialog)
        {
            isTwoButtonDialog = false;
            needToUpdateButtons = true;
        }

        setDialogTexts(title, text);
        oneBtn.GetComponentInChildren<Text>().text = btnText;
    }

    public void AddListenerToOneButtonDialog(UnityEngine.Events.UnityAction call)
    {
        // Clearing first stops repeated dialogs from stacking old handlers on the same button.
        oneBtn.onClick.RemoveAllListeners();
        oneBtn.onClick.AddListener(call);
    }

    public void InitializeTwoButtonsDialog(string title, string text, string positiveBtnText, string negativeBtnText)
    {
        if (!isTwoButtonDialog)
        {
            isTwoButtonDialog = true;
            needToUpdateButtons = true;
        }

        setDialogTexts(title, text);
        positiveBtn.GetComponentInChildren<Text>().text = positiveBtnText;
        negativeBtn.GetComponentInChildren<Text>().text = negativeBtnText;
    }

    public void AddListenersToTwoButtonsDialog(UnityEngine.Events.UnityAction positiveCall,
        UnityEngine.Events.UnityAction negativeCall)
    {
        positiveBtn.onClick.RemoveAllListeners();
        positiveBtn.onClick.AddListener(positiveCall);
        negativeBtn.onClick.RemoveAllListeners();
        negativeBtn.onClick.AddListener(negativeCall);
    }

    public bool HasVisibleDialog()
    {
        if (dialog.activeSelf)
            return true;
        return false;
    }

    public void ShowDialog()
    {
        // Restores the device's own sleep setting while a dialog is open.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        dialog.SetActive(true);
        // Visibility is applied after activation and only when the layout changed since the last
        // show.
        updateBtnVisibility();
    }

    private void updateBtnVisibility()
    {
        if (!needToUpdateButtons)
            return;

        oneBtn.gameObject.SetActive(!isTwoButtonDialog);
        positiveBtn.gameObject.SetActive(isTwoButtonDialog);
        negativeBtn.gameObject.SetActive(isTwoButtonDialog);
        needToUpdateButtons = false;
    }

    public void CloseDialog()
    {
        if (!HasVisibleDialog())
            return;
        dialog.SetActive(false);
    }
    
    private void setDialogTexts(string title, string text)
    {
        dialogTitle.text = title;
        dialogText.text = text;
    }
    #endregion
    
    #region Helper Methods
    /// <summary>
    /// Shows each first-time toast once. With MEDIUM selected it uses the hard text and flag, and
    /// with HARD the insane text and flag. The flag is set right after the toast, so later calls
    /// return early. Other difficulties do nothing.
    /// </summary>
    public void notifyForFirstTimeInDiffLevelIfApplicable()
    {
        if (objectGame.selectedDiffType == ObjectDifficultyType.MEDIUM)
        {
            if (objectGame.prefsManager.hasEverPlayedHard())
            {
                return;
            }

            objectGame.messageManager.ShowToast(objectGame.translationManager.getFirsTimeHardToastText());
            objectGame.prefsManager.setAlreadyPlayedHard();
            return;
        }
            
        if (objectGame.selectedDiffType == ObjectDifficultyType.HARD)
        {
            if (objectGame.prefsManager.hasEverPlayedInsane())
            {
                return;
            }

            objectGame.messageManager.ShowToast(objectGame.translationManager.getFirsTimeInsaneToastText());
            objectGame.prefsManager.setAlreadyPlayedInsane();
            return;

        }
    }
    #endregion
}
