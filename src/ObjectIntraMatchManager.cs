/*
 * Holds in-match rules: a static lookup of which element ids flip, and the step that ends the
 * current match, records the result and clears saved elements on a win.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ObjectIntraMatchManager
{
    private readonly gameManagerScript objectGame;

    public ObjectIntraMatchManager(gameManagerScript objectGame)
    {
        this.objectGame = objectGame;
    }
    
    
    public static bool elementHasFlip(int elementId)
    {
        switch (elementId)
        {
            // Leading zeros are plain decimal in C#, so 022 is 22. The listed ids return false and
            // every other id returns true.
            case 114:
            case 022:
            case 027:
            case 039:
            case 041:
            case 058:
            case 066:
            case 084:
            case 144:
            case 186:
                return false;
            default:
                return true;
        }
    }
    
    public void finishCurrentMatchVictory()
    {
        ObjectCurrentMatch currentMatch = objectGame.currentMatch;
        objectGame.matchEndedAnimationPendingBoardSeqNum = objectGame.currentMatch.boardRawData.boardId;

        currentMatch.finished = true;
        currentMatch.finishedTimeSeconds = currentMatch.totalSecondsPlayed;

        // A win needs at least as many found entries as the board has elements. Saved elements are
        // deleted only on a win.
        bool isWin = currentMatch.foundIconsList.Count >= currentMatch.boardRawData.worldElements.Count;
        
        objectGame.databaseManager.FinishDatabaseInfoAndSaveBestScoreIfApplicable(isWin);
        

        if (isWin)
        {
            objectGame.databaseManager.DeleteElementsOfCompletedMatch();
        }
    }
}
