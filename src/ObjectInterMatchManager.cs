/*
 * Starts, resumes and saves matches for the shared gameManagerScript instance, and computes board
 * counts for the selection pages. startOrResumeMatch loads a board's static data and its saved
 * header from the database manager. It then builds an ObjectCurrentMatch, either fresh or from
 * saved progress, and stores it in objectGame.currentMatch. The save methods read that current
 * match and leave the actual write to the database manager, logging and reporting any exception
 * instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ObjectInterMatchManager
{
    private readonly gameManagerScript objectGame;

    public ObjectInterMatchManager(gameManagerScript objectGame)
    {
        this.objectGame = objectGame;
    }
    
    
    public void startOrResumeMatch(
        bool changeScreen,
        int boardId,
        ObjectDifficultyType diffType,
        ObjectLanguageType boardLanguage)
    {
        ObjectStaticBoardRawData boardRawData = objectGame.databaseManager
            .GetBoardData(boardId, diffType);

        // When board data is missing, the method returns after the toast and log and leaves
        // objectGame.currentMatch as it was.
        if (boardRawData == null)
        {
            objectGame.messageManager.ShowToast("Error loading match");
            Debug.LogError("START_OR_RESUME_NULL_PUZZLE_DATA - Error loading match");
            return;
        }
        ObjectBoardDynamicHeaderRawData matchDynHeader = objectGame.databaseManager
            .GetDynBoardHeaderBySeqNum(boardRawData.boardId, diffType, boardLanguage);
        
        // Any saved playtime above zero means an unfinished match exists. Zero starts a fresh
        // board that still carries the stored best time.
        bool shouldResumeMatch = matchDynHeader.currentMatchSecondsPlayed > 0;

        if (shouldResumeMatch)
        {
            objectGame.currentMatch = resumeExistingMatch(matchDynHeader, boardLanguage, boardRawData);
            if (changeScreen)
            {
                objectGame.setCurrentScreen(ObjectScreenType.MATCH);
            }
        }
        else
        {
            objectGame.currentMatch = createNewMatch(
                boardRawData,
                boardLanguage,
                diffType,
                previousBestTimeSeconds: matchDynHeader.bestTimeSeconds
            );
            if (changeScreen)
            {
                objectGame.setCurrentScreen(ObjectScreenType.MATCH);
            }
        }
    }


    private ObjectCurrentMatch createNewMatch(
        ObjectStaticBoardRawData boardRawData,
        ObjectLanguageType boardLanguage,
        ObjectDifficultyType diffType,
        int previousBestTimeSeconds)
    {
        ObjectCurrentMatch objectCurrentMatch = new ObjectCurrentMatch(
            boardRawData,
            boardLanguage,
            previousBestTimeSeconds);

        // Makes sure the new match starts with no found elements, whatever the constructor left in
        // the list.
        objectCurrentMatch.foundIconsList.Clear();

        return objectCurrentMatch;
    }

    private ObjectCurrentMatch resumeExistingMatch(
        ObjectBoardDynamicHeaderRawData matchDynHeader,
        ObjectLanguageType boardLanguage,
        ObjectStaticBoardRawData boardRawData)
    {
        ObjectCurrentMatch objectCurrentMatch = new ObjectCurrentMatch(
            boardRawData,
            boardLanguage,
            matchDynHeader.bestTimeSeconds);

        objectCurrentMatch.totalSecondsPlayed = matchDynHeader.currentMatchSecondsPlayed;
        objectCurrentMatch.finished = false;
        objectCurrentMatch.finishedTimeSeconds = 0;
        objectCurrentMatch.isAnimatingMatchEnd = false;
        // Setting the timestamp to now makes the throttled header save in
        // saveCurrentMatchHeaderOnly wait five seconds after a resume, unless the save is forced.
        objectCurrentMatch.lastSaveTimestamp = Time.time;
        
        // Replaces the list with the stored found elements for this board, difficulty and
        // language.
        objectCurrentMatch.foundIconsList = objectGame.databaseManager
            .GetDynBoardElements(
                boardRawData.boardId,
                boardRawData.diffType,
                boardLanguage);

        ObjectBoardDynamicElementRawData challengeRaw = null;
        // Only the first entry with the challenge id is taken. Removal happens after the loop
        // because changing a List during foreach throws InvalidOperationException.
        foreach (ObjectBoardDynamicElementRawData foundElement in objectCurrentMatch.foundIconsList)
        {
            if (foundElement.matchIconIndex == ObjectConfigConstants.CHALLENGE_ELEMENT_ID)
            {
                objectCurrentMatch.hasFoundChallenge = true;
                challengeRaw = foundElement;
                break;
            }
        }

        if (challengeRaw != null)
        {
            // Keeping the challenge entry out of foundIconsList stops it counting toward the found
            // total, which finishCurrentMatchVictory compares with the board's element count.
            objectCurrentMatch.foundIconsList.Remove(challengeRaw);
        }
        
        return objectCurrentMatch;
    }

    /// <summary>
    /// Does nothing without a current match. A failure is logged and reported, not rethrown, so
    /// gameplay continues.
    /// </summary>
    public void saveCurrentMatchElementsOnly()
    {
        ObjectCurrentMatch currentMatch = objectGame.currentMatch;

        if (currentMatch == null) { return; }
        if (Debug.isDebugBuild)
        {
            Debug.Log(GetType().Name + " saveElementCurrentMatch: SAVING!");
        }

        try
        {
            objectGame.databaseManager.SaveMatchElementOnly();
        }
        catch (Exception e)
        {
            Debug.LogError("SAVE_CURR_MATCH_ELEMS_ONLY_EXCEPT - " + e);
            objectGame.ReportError("SAVE_CURR_MATCH_ELEMS_ONLY_EXCEPT", e);
        }
    }
    
    
    public void saveCurrentMatchFoundChallenge()
    {
        ObjectCurrentMatch currentMatch = objectGame.currentMatch;

        if (currentMatch == null) { return; }
        if (Debug.isDebugBuild)
        {
            Debug.Log(GetType().Name + "saveCurrentMatchFoundChallenge: SAVING!");
        }

        try
        {
            objectGame.databaseManager.SaveMatchFoundChallenge();
        }
        catch (Exception e)
        {
            Debug.LogError("SAVE_CURR_MATCH_CHAL_ONLY_EXCEPT - " + e);
            objectGame.ReportError("SAVE_CURR_MATCH_CHAL_ONLY_EXCEPT", e);
        }
    }
    
    /// <summary>
    /// Throttles header writes. A finished match is never saved here. Unless forceSave is true,
    /// saves are skipped during the first three played seconds and within five seconds of the last
    /// successful save.
    /// </summary>
    public void saveCurrentMatchHeaderOnly(bool forceSave)
    {
        ObjectCurrentMatch currentMatch = objectGame.currentMatch;

        if (currentMatch == null) { return; }
        if (currentMatch.finished)
        {
            return;
        }

        if (currentMatch.totalSecondsPlayed <= 3 && !forceSave)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log(GetType().Name + "saveCurrentMatch: not saved, secs <= 6");
            }

            return; // nem começa a calcular o save, pois provavelmente o jogador só voltou p main menu, etc.
        }

        // Example: with the last save at 100.0 and Time.time at 104.0, 105 > 104, so the save is
        // skipped. At 105.0 the test is false and the save runs.
        if (currentMatch.lastSaveTimestamp + 5 > Time.time && !forceSave)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log(GetType().Name + "saveCurrentMatch: not saved, less than 5s since last save");
            }

            return;
        }

        float saveStartTime = Time.time;

        try
        {
            objectGame.databaseManager.SaveMatchHeaderOnly();
        }
        catch (Exception e)
        {
            Debug.LogError("SAVE_CURR_MATCH_EXCEPT - " + e);
            objectGame.ReportError("SAVE_CURR_MATCH_EXCEPT", e);
            // Returning here leaves lastSaveTimestamp unchanged, so the next call is not held back
            // by the five-second window.
            return;
        }

        currentMatch.lastSaveTimestamp = Time.time;

        if (Debug.isDebugBuild)
        {
            Debug.Log(GetType().Name + "saveCurrentMatch: Tempo de save: " + (Time.time - saveStartTime));
        }
    }
    
    
    public int getCountOfBoardsOfTheme(ObjectDifficultyType diffType)
    {
        return objectGame.databaseManager.GetBoardCount(diffType);
    }

    public void updateBoardCountVars()
    {
        int toastsPerPage = ObjectConfigConstants.SEL_BOARD_LINES_PER_PAGE * ObjectConfigConstants.SEL_BOARD_TOASTS_PER_LINE;

        objectGame.selectedModeCountOfBoards = getCountOfBoardsOfTheme(objectGame.selectedDiffType);
        // Highest zero-based page index. Example: with 12 toasts per page, 25 boards gives 24 / 12
        // = 2, so pages 0 to 2, and 24 boards gives 1. Zero boards gives -1 / 12, which C# integer
        // division truncates to 0.
        objectGame.selectedModeMaxPageNumber = (objectGame.selectedModeCountOfBoards - 1) / toastsPerPage;
    }
}
