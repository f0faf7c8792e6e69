/*
 * Wraps two databases behind one facade owned by the game manager: a static one with board and
 * element content, built from CSVs, and a dynamic one with player progress, preferences, owned
 * purchases and element availability. OpenDatabasesAndInitializeIfNeeded has to run first. It
 * applies the debug wipes, creates or upgrades the dynamic store, rebuilds the static store when
 * it is older, and only then sets the initialized flag. The match save and finish methods read the
 * game's current match for board id, difficulty and language, and use those as the row key.
 * Incoming purchase lists are compared with the stored one before any rewrite.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing;
using Mono.Data.Sqlite;

public class ObjectDatabaseManager
{
    /// <summary>
    /// Source of the current match, the selected language and the prefs manager that the save,
    /// lookup and version methods read.
    /// </summary>
    private readonly gameManagerScript objectGame;
    private readonly ObjectDatabaseStatics databaseStatics;
    private readonly ObjectDatabaseDynamics databaseDyn;
    /// <summary>
    /// Becomes true only at the end of OpenDatabasesAndInitializeIfNeeded, and only if no step
    /// before it threw; nothing resets it.
    /// </summary>
    private bool isInitialized;

    public ObjectDatabaseManager(gameManagerScript objectGame)
    {
        this.objectGame = objectGame;
        databaseStatics = new ObjectDatabaseStatics(objectGame);
        databaseDyn = new ObjectDatabaseDynamics(objectGame);
    }

    /// <summary>
    /// The debug override returns true without touching the dynamic database.
    /// </summary>
    public bool ReadIsAdsRemovedFromDatabase()
    {
        if (ObjectConfigDebug.is_FORCE_REMOVE_ADS())
        {
            return true;
        }
        return databaseDyn.iapsDAO.isFeaturePurchased(ObjectIapUnlockableFeatureType.REMOVE_ADS);
    }

    public void ProcessOwnedItems(List<ObjectIapPurchasableItemType> allPurchasedItems)
    {
        // A null list counts as owning nothing, so the stored set is cleared rather than left
        // alone.
        if (allPurchasedItems is null)
        {
            databaseDyn.iapsDAO.resetOwnedIaps();
            return;
        }
        // Returning early when nothing changed avoids rewriting identical rows on every purchase
        // refresh.
        if (!HasOwnedItemsChanged(allPurchasedItems))
        {
            // We already have this list saved
            return;
        }
        databaseDyn.iapsDAO.setOwnedIaps(allPurchasedItems);
    }

    public List<string> GetElementNameList()
    {
        List<string> elementsNames = databaseStatics.staticElementDAO.getElementNameList(objectGame.selectedLangType);
        return elementsNames;
    }

    /// <summary>
    /// The check ignores order. It compares sizes, then confirms that each stored entry appears
    /// somewhere in the new list. For example, stored [A, B] against new [B, A] has equal counts
    /// and both are found, so it returns false.
    /// </summary>
    private bool HasOwnedItemsChanged(List<ObjectIapPurchasableItemType> newUpdatedOwnedSkusList)
    {
        List<ObjectIapPurchasableItemType> lastOwnedSkus = getOwnedIaps();

        //they're different sizes, so they can't be equal
        if (lastOwnedSkus.Count != newUpdatedOwnedSkusList.Count)
        {
            return true;
        }

        // Check inside
        foreach (var current in lastOwnedSkus)
        {
            // The inner loop keeps scanning after a match; the flag only records that at least one
            // equal entry exists.
            bool flagFound = false;

            foreach (var newer in newUpdatedOwnedSkusList)
            {
                if (current == newer)
                {
                    flagFound = true;
                }
            }
            if (!flagFound)
            {
                return true;
            }
        }
        return false;
    }

    public List<ObjectIapPurchasableItemType> getOwnedIaps()
    {
        return databaseDyn.iapsDAO.getOwnedIaps();
    }

    public bool IsInitialized()
    {
        return isInitialized;
    }

    /// <summary>
    /// Any exception, such as a missing file or table, becomes -1, which startup reads as "rebuild
    /// the static database".
    /// </summary>
    public int GetStaticDbVersion()
    {
        try
        {
            return databaseStatics.dbVersionDAO.getCurrentVersion();
        }
        catch (Exception)
        {
            return -1;
        }
    }

    /// <summary>
    /// Unlike the static check, SQLite errors escape to the caller here; only other exceptions map
    /// to -1.
    /// </summary>
    public int GetDynamicDbVersion()
    {
        try
        {
            return databaseDyn.dbVersionDAO.getCurrentVersion();
        }
        catch (Exception e) when (!(e is SqliteException))
        {
            return -1;
        }
    }

    public void OpenDatabasesAndInitializeIfNeeded()
    {
        // The debug wipes run before the version reads, so the checks below can take the create or
        // rebuild branches.
        if (ObjectConfigDebug.is_DELETE_DATABASE_DYNAMIC())
        {
            Debug.Log(GetType().Name + " openDatabasesAndInitializeIfNeeded: DELETING DYNAMIC DB");
            ObjectDatabaseConfig.deleteDatabase(ObjectDatabaseDynamics.DATABASE_DYNAMICS_NAME);
        }
        if (ObjectConfigDebug.is_DEBUG_REPLACE_STATIC_DATABASE_FROM_CSV())
        {
            Debug.Log(GetType().Name + " openDatabasesAndInitializeIfNeeded: CREATING DATABASE FROM CSVs!!!!!!!!!");
            databaseStatics.deleteDatabase();
        }

        // The dynamic database is created or upgraded first, then the static one is built from the
        // CSVs when missing or older.
        var currDynamicDbVersion = GetDynamicDbVersion();
        var newestDbVersion = ObjectDatabaseDynamics.DATABASE_VERSION;

        // Negative means no readable dynamic database, so it is built from scratch; an equal or
        // newer version is left untouched, and a busy or locked one throws before either.
        if (currDynamicDbVersion < 0)
        {
            // Builds the newest schema directly, so no upgrade step runs after it.
            databaseDyn.createDatabaseAndTables();
        }
        else if (currDynamicDbVersion < newestDbVersion)
        {
            // Stepwise migration keeps the existing player data; an equal or newer version skips
            // both branches.
            databaseDyn.upgradeFromToVersions(currDynamicDbVersion, newestDbVersion);
        }
        // The static store has no upgrade path. A result of -1 or any stored version below the
        // constant triggers a full rebuild from the CSVs.
        if (GetStaticDbVersion() < ObjectDatabaseStatics.DATABASE_VERSION)
        {
            databaseStatics.createDatabaseAndTablesFromCSV();
        }

        isInitialized = true;
    }

    public void SaveMatchHeaderOnly()
    {
        // The match object builds its own header snapshot; this method only persists it.
        ObjectBoardDynamicHeaderRawData rawData = objectGame.currentMatch.BuildDynRawDataHeader();
        databaseDyn.boardHeaderDAO.saveBoardHeader(rawData);
    }

    public void SaveMatchElementOnly()
    {
        int boardId = objectGame.currentMatch.boardRawData.boardId;
        ObjectDifficultyType boardDiff = objectGame.currentMatch.boardRawData.diffType;
        ObjectLanguageType boardlangType = objectGame.selectedLangType;
        // The last entry of foundIconsList is taken as the element just found, so the list must be
        // non-empty or the index -1 throws.
        int elemId = objectGame.currentMatch.foundIconsList[objectGame.currentMatch.foundIconsList.Count - 1].matchIconIndex; // last found
        ObjectBoardDynamicElementRawData dataElem = new ObjectBoardDynamicElementRawData(boardId, boardDiff, boardlangType, elemId);
        databaseDyn.boardElementDAO.saveBoardElement(dataElem);
    }

    public void SaveMatchFoundChallenge()
    {
        int boardId = objectGame.currentMatch.boardRawData.boardId;
        ObjectDifficultyType boardDiff = objectGame.currentMatch.boardRawData.diffType;
        ObjectLanguageType boardlangType = objectGame.selectedLangType;
        // A found challenge goes into the same element table under a reserved element id instead
        // of a real icon index.
        int elemId = ObjectConfigConstants.CHALLENGE_ELEMENT_ID;
        ObjectBoardDynamicElementRawData dataElem = new ObjectBoardDynamicElementRawData(boardId, boardDiff, boardlangType, elemId);
        databaseDyn.boardElementDAO.saveBoardElement(dataElem);
    }

    public ObjectBoardDynamicHeaderRawData GetDynBoardHeaderBySeqNum(int boardSeqNum, ObjectDifficultyType diffType, ObjectLanguageType langType)
    {
        return databaseDyn.boardHeaderDAO.getBoardDynHeaderDataBySeqNum(boardSeqNum, diffType, langType);
    }

    public void SetPrefsString(string prefName, string value)
    {
        // Each preference row carries both a number and a text. Text prefs store 0 as the number,
        // and int prefs store an empty string as the text.
        databaseDyn.prefsDAO.setPrefValue(prefName, 0, value);
    }

    public void SetPrefsInt(string prefName, long value)
    {
        databaseDyn.prefsDAO.setPrefValue(prefName, value, string.Empty);
    }

    public string GetPrefsString(string prefName, string defaultVal)
    {
        return databaseDyn.prefsDAO.getPrefValueText(prefName, defaultVal);
    }

    public long GetPrefsInt(string prefName, long defaultVal)
    {
        return databaseDyn.prefsDAO.getPrefValueInt(prefName, defaultVal);
    }

    public ObjectStaticBoardRawData GetBoardData(int boardSeqNum, ObjectDifficultyType diffType)
    {
        return databaseStatics.staticBoardDAO.getBoardData(boardSeqNum, diffType);
    }

    public ObjectStaticElementRawData GetElementData(int elemId)
    {
        return databaseStatics.staticElementDAO.getElementData(elemId);
    }

    public int GetBoardCount(ObjectDifficultyType diffType)
    {
        return databaseStatics.staticBoardDAO.getBoardCount(diffType);
    }

    public void FinishDatabaseInfoAndSaveBestScoreIfApplicable(bool cleanMatchInfo)
    {
        ObjectCurrentMatch match = objectGame.currentMatch;

        // Clean match info
        if (cleanMatchInfo)
        {
            // Finishing keys rows by match.boardLanguage, while the save methods above use the
            // game's selectedLangType.
            databaseDyn.boardHeaderDAO.clearCurrentMatchInfo(match.boardRawData.boardId, match.boardRawData.diffType, match.boardLanguage);
        }

        // Save best score if applicable
        int seconds = match.totalSecondsPlayed;
        ObjectBoardDynamicHeaderRawData preDbRawData = databaseDyn.boardHeaderDAO.getBoardDynHeaderDataBySeqNum(match.boardRawData.boardId, match.boardRawData.diffType, match.boardLanguage);

        int currentBestTime = preDbRawData.bestTimeSeconds;
        // A save is skipped only when slower than an existing positive best, and a best of 0 or
        // less means none is recorded. With a best of 120, playing 150 returns early, while 100 or
        // 120 is saved. With a best of 0, any time is saved.
        if (seconds > currentBestTime && currentBestTime > 0)
        {
            return;
        }
        databaseDyn.boardHeaderDAO.saveFinishedMatchDataTime(match.boardRawData.boardId, match.boardRawData.diffType, match.boardLanguage, seconds);
    }

    public List<ObjectBoardDynamicElementRawData> GetDynBoardElements(int boardId, ObjectDifficultyType diffType, ObjectLanguageType langType)
    {
        return databaseDyn.boardElementDAO.getBoardDynElementData(boardId, diffType, langType);
    }

    public void DeleteElementsOfCompletedMatch()
    {
        ObjectCurrentMatch match = objectGame.currentMatch;
        databaseDyn.boardElementDAO.deleteElementsOfCompletedMatch(match.boardRawData.boardId, match.boardRawData.diffType, match.boardLanguage);
    }

    public void UpdateElementsVersionIfNeeded()
    {
        // Elements need refreshing only when the stored elements version differs from the compiled
        // constant.
        if (objectGame.prefsManager.getElementsVersionNumber() == ObjectConfigConstants.ELEMENTS_VERSION_NUMBER)
        {
            return;
        }
        //New version deletes all matchs in progress
        databaseDyn.boardElementDAO.deleteAllElementsOfUnfinishedMatchToNewObjectVersion();
        databaseDyn.boardHeaderDAO.clearUnfinishedMatchToNewElementsVersion();
        objectGame.prefsManager.setElementsVersionNumber(ObjectConfigConstants.ELEMENTS_VERSION_NUMBER);
    }

    public List<ObjectMatchElement> GetDynMatchElementsAvailability()
    {
        return databaseDyn.elementAvailableDAO.getDynElementAvailableData();
    }

    public bool SetElementAsAvailable(int elementId, int versionId)
    {
        // The returned success flag lets the element manager decide whether to mark its in-memory
        // entry as well.
        return databaseDyn.elementAvailableDAO.saveElementAsAvaiable(elementId, versionId);
    }
}
