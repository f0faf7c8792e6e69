/*
 * Checks the database manager against real SQLite files. Each test gets a new data folder from
 * GameSession.NewFolder and builds a game on it with GameSession.Bare, which gives each test its
 * own player data. A second Bare game on the same folder reopens saved data as a restarted app
 * would. Every test calls OpenDatabasesAndInitializeIfNeeded before reading from or writing to the
 * databases. The tests cover the first open, saved prefs, a locked file, number formatting, the
 * version 1 upgrade, a new elements version and locked elements on a board.
 */
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

public class DatabaseTests
{
    [Fact]
    public void FirstOpenCreatesTheDynamicDatabaseAndTheStaticOneFromTheCsvs()
    {
        gameManagerScript game = GameSession.Bare(GameSession.NewFolder());
        game.databaseManager.OpenDatabasesAndInitializeIfNeeded();
        // Availability is loaded before board data is read. The locked-element test shows that a
        // board's contents depend on which elements are available.
        game.elementManager.loadElementAvailabilityList();

        Assert.Equal(2, game.databaseManager.GetDynamicDbVersion());
        Assert.Equal(1, game.databaseManager.GetStaticDbVersion());
        // The counts follow the order of ObjectDifficultyType.values: the first difficulty has 12
        // boards and each of the other three has one.
        Assert.Equal(new[] { 12, 1, 1, 1 }, ObjectDifficultyType.values.Select(d => game.databaseManager.GetBoardCount(d)));

        ObjectStaticBoardRawData board = game.databaseManager.GetBoardData(1, ObjectDifficultyType.VERYEASY);
        Assert.Equal(new[] { 1, 1, 1, 2 }, board.targetElementsList);
        Assert.Equal(9, board.worldElements.Count);
        ObjectMatchIconRaw first = board.worldElements[0];
        // All six fields of the first world element are compared at once as a tuple, so a failure
        // shows every value together.
        Assert.Equal((1, 37, 0.77f, 4000f, 3750f, true), (first.elementId, first.rotationDegrees, first.scaleFactor, first.xPosition, first.yPosition, first.elementFlip));

        Assert.Equal("uma maçã", game.databaseManager.GetElementData(3).getElementStringsByLang(ObjectLanguageType.PT).wordOne);
        // GetElementNameList follows game.selectedLangType, while getElementStringsByLang takes
        // its language as an argument, so only the list changes with DE. The list has eight names.
        game.selectedLangType = ObjectLanguageType.DE;
        Assert.Equal(new[] { "Hund", "Fahrrad", "Apfel", "Ball", "Auto", "Hut", "Schlüssel", "Baum" }, game.databaseManager.GetElementNameList());
    }

    [Fact]
    public void PrefsWrittenByOneGameObjectAreReadByTheNextOnTheSameFolder()
    {
        string folder = GameSession.NewFolder();
        gameManagerScript game = GameSession.Bare(folder);
        game.databaseManager.OpenDatabasesAndInitializeIfNeeded();
        game.prefsManager.setNewStarCount(42);
        game.prefsManager.setLastSelectedLanguage(ObjectLanguageType.FR);
        game.prefsManager.setSettingOn(false, ObjectSettingType.SHAKE_OBJECT);

        // A new game on the same folder rereads the prefs that the first game wrote.
        game = GameSession.Bare(folder);
        game.databaseManager.OpenDatabasesAndInitializeIfNeeded();
        Assert.Equal(42, game.prefsManager.getStarsCount());
        Assert.Same(ObjectLanguageType.FR, game.prefsManager.getLastSelectedLanguage());
        Assert.False(game.prefsManager.isSettingOn(ObjectSettingType.SHAKE_OBJECT));
        // This setting was never written, so it shows the default for a setting: on.
        Assert.True(game.prefsManager.isSettingOn(ObjectSettingType.ALWAYS_PLAY_ELEMENT_NAME));
    }

    [Fact]
    public void ALockedPlayerDatabaseStopsTheOpenAndKeepsThePlayersData()
    {
        string folder = GameSession.NewFolder();
        gameManagerScript game = GameSession.Bare(folder);
        game.databaseManager.OpenDatabasesAndInitializeIfNeeded();
        game.prefsManager.setNewStarCount(42);
        // A second connection opens the player database file directly. BEGIN EXCLUSIVE keeps other
        // connections from reading or writing until this holder is disposed.
        using (var holder = new SqliteConnection("URI=file:" + Path.Combine(folder, ObjectDatabaseDynamics.DATABASE_DYNAMICS_NAME)))
        {
            holder.Open();
            IDbCommand command = holder.CreateCommand();
            command.CommandText = "BEGIN EXCLUSIVE";
            command.ExecuteNonQuery();
            game = GameSession.Bare(folder);
            // The open must fail with SqliteException and leave the manager not initialized.
            Assert.Throws<SqliteException>(() => game.databaseManager.OpenDatabasesAndInitializeIfNeeded());
            Assert.False(game.databaseManager.IsInitialized());
        }
        // The lock is gone once the holder is disposed. The 42 stars written before still read
        // back, so the failed open did not wipe the file.
        game = GameSession.Bare(folder);
        game.databaseManager.OpenDatabasesAndInitializeIfNeeded();
        Assert.Equal(42, game.prefsManager.getStarsCount());
    }

    [Fact]
    public void AFloatValueIsWrittenWithAPointWhateverTheLocale()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // Under de-DE, 1.5 would normally be formatted as "1,5". The expected text needs a point,
        // values joined by " , " and strings in single quotes.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var values = new ValuePairs();
            values.put("secs", 1.5f);
            values.put("name", "x");
            Assert.Equal("1.5 , 'x'", values.getValues());
        }
        finally
        {
            // The previous culture is restored even if the assertion fails, so later tests on this
            // thread are not affected.
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void AVersionOneDatabaseIsUpgradedWithTheOldUsersAvailability()
    {
        string folder = GameSession.NewFolder();
        // SQLite does not create missing folders, so the folder is made before the file is opened.
        Directory.CreateDirectory(folder);
        using (var connection = new SqliteConnection("URI=file:" + Path.Combine(folder, ObjectDatabaseDynamics.DATABASE_DYNAMICS_NAME)))
        {
            connection.Open();
            IDbCommand command = connection.CreateCommand();
            // The hand-built file holds only the version table, at version 1, and no other player
            // tables.
            command.CommandText = "CREATE TABLE dynamic_db_ver (_id INTEGER PRIMARY KEY, db_version INTEGER ); INSERT INTO dynamic_db_ver (db_version) VALUES (1);";
            command.ExecuteNonQuery();
        }
        gameManagerScript game = GameSession.Bare(folder);
        game.databaseManager.OpenDatabasesAndInitializeIfNeeded();

        Assert.Equal(2, game.databaseManager.GetDynamicDbVersion());
        var available = game.databaseManager.GetDynMatchElementsAvailability().Where(e => e.getAvailability()).Select(e => (e.elementId, e.versionId));
        // After the upgrade, elements 1 to 4 are available in versions 0 and 1, and elements 5 to
        // 8 in version 0 only. The pairs are compared in the order GetDynMatchElementsAvailability
        // returns them.
        Assert.Equal(new[] { (1, 0), (1, 1), (2, 0), (2, 1), (3, 0), (3, 1), (4, 0), (4, 1), (5, 0), (6, 0), (7, 0), (8, 0) }, available);
    }

    [Fact]
    public void ANewElementsVersionClearsUnfinishedMatches()
    {
        gameManagerScript game = GameSession.Bare(GameSession.NewFolder());
        game.databaseManager.OpenDatabasesAndInitializeIfNeeded();
        game.elementManager.loadElementAvailabilityList();
        // This first call runs on the fresh folder before any match exists. It comes before the
        // match is saved, so it cannot touch the saved match.
        game.databaseManager.UpdateElementsVersionIfNeeded();
        game.selectedLangType = ObjectLanguageType.EN;
        game.interMatchManager.startOrResumeMatch(false, 2, ObjectDifficultyType.VERYEASY, ObjectLanguageType.EN);
        game.currentMatch.totalSecondsPlayed = 40;
        game.currentMatch.foundIconsList.Add(new ObjectBoardDynamicElementRawData(2, ObjectDifficultyType.VERYEASY, ObjectLanguageType.EN, 3));
        game.databaseManager.SaveMatchHeaderOnly();
        // Board 2 now has an unfinished match stored: a header with 40 seconds and one found
        // element.
        game.databaseManager.SaveMatchElementOnly();

        // Setting the stored version one below ELEMENTS_VERSION_NUMBER makes the next call see a
        // new elements version.
        game.prefsManager.setElementsVersionNumber(ObjectConfigConstants.ELEMENTS_VERSION_NUMBER - 1);
        game.databaseManager.UpdateElementsVersionIfNeeded();

        Assert.Empty(game.databaseManager.GetDynBoardElements(2, ObjectDifficultyType.VERYEASY, ObjectLanguageType.EN));
        // The found elements are deleted and the seconds played drop from 40 to 1. Afterwards the
        // stored version equals the constant again.
        Assert.Equal(1, game.databaseManager.GetDynBoardHeaderBySeqNum(2, ObjectDifficultyType.VERYEASY, ObjectLanguageType.EN).currentMatchSecondsPlayed);
        Assert.Equal(ObjectConfigConstants.ELEMENTS_VERSION_NUMBER, game.prefsManager.getElementsVersionNumber());
    }

    [Fact]
    public void ALockedElementIsReplacedAndItsTargetKeepsAMatchingObject()
    {
        gameManagerScript game = GameSession.Bare(GameSession.NewFolder());
        game.databaseManager.OpenDatabasesAndInitializeIfNeeded();
        game.elementManager.loadElementAvailabilityList();

        ObjectStaticBoardRawData board = game.databaseManager.GetBoardData(7, ObjectDifficultyType.VERYEASY);
        Assert.DoesNotContain(8, board.targetElementsList);
        Assert.DoesNotContain(board.worldElements, e => e.elementId == 8);
        // Element 8 must appear neither among board 7's targets nor among its world elements. The
        // first world element must still match the first target, so that target still has an
        // object to find.
        Assert.Equal(board.targetElementsList[0], board.worldElements[0].elementId);
    }
}
