/*
 * Holds the live state of one board being played. The static board data, language and previous
 * best time are fixed at construction. Counters, the found-icon list, finish and end-animation
 * flags and a visible-area rectangle change as play goes on. BuildDynRawDataHeader packs the
 * identifying fields and seconds played into a header record for saving. Two lookups answer
 * whether an icon index is already in the found list.
 */
using System.Collections.Generic;

public class ObjectCurrentMatch
{
    public readonly ObjectStaticBoardRawData boardRawData;
    public readonly ObjectLanguageType boardLanguage;
    public readonly int previousBestTimeSeconds;
    public readonly List<ObjectBoardDynamicElementRawData> elements = new List<ObjectBoardDynamicElementRawData>();
    /// <summary>
    /// Not readonly, unlike elements, so the whole list can be swapped out; both lookups read
    /// whichever list is current at call time.
    /// </summary>
    public List<ObjectBoardDynamicElementRawData> foundIconsList = new List<ObjectBoardDynamicElementRawData>();
    public int totalSecondsPlayed = 0;

    public bool finished = false;
    public int finishedTimeSeconds = 0;

    public float lastSaveTimestamp = 0;

    public bool isAnimatingMatchEnd = false;
    public float matchEndAnimationBeginTime = 0;
    public int currentIconIndex;

    public float visibleAreaMinX;
    public float visibleAreaMinY;
    public float visibleAreaMaxX;
    public float visibleAreaMaxY;
    public bool hasFoundChallenge;
    public bool isPendingGiveRewardFromVideo;

    public ObjectCurrentMatch(ObjectStaticBoardRawData boardRawData, ObjectLanguageType boardLanguage, int previousBestTimeSeconds)
    {
        this.boardRawData = boardRawData;
        this.boardLanguage = boardLanguage;
        this.previousBestTimeSeconds = previousBestTimeSeconds;
    }

    /// <summary>
    /// Passes totalSecondsPlayed as the current-match seconds and previousBestTimeSeconds
    /// unchanged, so a header built mid-match keeps the old best rather than any finish time.
    /// </summary>
    public ObjectBoardDynamicHeaderRawData BuildDynRawDataHeader()
    {
        return new ObjectBoardDynamicHeaderRawData(boardRawData.boardId, boardRawData.diffType, boardLanguage, totalSecondsPlayed, previousBestTimeSeconds);
    }

    /// <summary>
    /// Linear scan of foundIconsList by matchIconIndex; returns false on an empty list.
    /// </summary>
    public bool isFoundElement(int matchIconIndex)
    {
        foreach (ObjectBoardDynamicElementRawData it in foundIconsList)
        {
            if (it.matchIconIndex == matchIconIndex)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Compares objId against matchIconIndex, not an element id, so it returns exactly what
    /// isFoundElement returns for the same argument.
    /// </summary>
    public bool foundIconListContainObject(int objId)
    {
        foreach (ObjectBoardDynamicElementRawData it in foundIconsList)
        {
            if (it.matchIconIndex == objId)
            {
                return true;
            }
        }
        return false;
    }
}
