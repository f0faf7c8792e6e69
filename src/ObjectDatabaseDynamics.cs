/*
 * Manages the player's writable SQLite database in the persistent data folder: it owns the DAOs
 * for its tables, opens and closes the connection they share, builds the schema and steps it
 * through numbered versions. Creation and each upgrade open one connection, pass it to the DAOs in
 * turn and close it in a finally block; a failure deletes the database file.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

public class ObjectDatabaseDynamics
{
    public static readonly string DATABASE_DYNAMICS_NAME = "objectdyn";
    public static readonly int DATABASE_VERSION = 2;

    protected readonly gameManagerScript objectGame;

    public readonly ObjectDynamicOwnedIAPsDAO iapsDAO;
    public readonly ObjectBothVersionDAO dbVersionDAO;
    public readonly ObjectDynamicPrefsDAO prefsDAO;
    public readonly ObjectDynamicBoardHeaderDAO boardHeaderDAO;
    public readonly ObjectDynamicBoardElementDAO boardElementDAO;
    public readonly ObjectDynamicElementAvailabilityDAO elementAvailableDAO;
    
    /// <summary>
    /// Most recent connection this object opened; openConnection only logs when it is still set, so
    /// a second open is allowed.
    /// </summary>
    protected IDbConnection lastConnection;
    private string lastChainString;

    /************************************** Constructors ********************************************************/
    public ObjectDatabaseDynamics(gameManagerScript objectGame)
    {
        this.objectGame = objectGame;
        dbVersionDAO = new ObjectBothVersionDAO(objectGame, null, this, false);
        iapsDAO = new ObjectDynamicOwnedIAPsDAO(objectGame, this);
        prefsDAO = new ObjectDynamicPrefsDAO(objectGame, this);
        boardHeaderDAO = new ObjectDynamicBoardHeaderDAO(objectGame, this);
        boardElementDAO = new ObjectDynamicBoardElementDAO(objectGame, this);
        elementAvailableDAO = new ObjectDynamicElementAvailabilityDAO(objectGame, this);
    }

    public IDbConnection openConnection(bool isAutoCommit)
    {
        if (lastConnection != null)
        {
            Debug.Log(GetType().Name + " OPEN_CONN_STATIC_DB_LEAK");
        }

        // Check if we have to move the file and generate database first
        string filename = Application.persistentDataPath + "/" + DATABASE_DYNAMICS_NAME;
        // An existing file in the persistent folder is used as is; otherwise a copy in the Android
        // activity's files directory is copied in, and failing that an empty SQLite file is
        // created.
        if (!System.IO.File.Exists(filename))
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            string libPath = context.Call<AndroidJavaObject>("getFilesDir").Call<string>("getPath");
            string androidDbPathFile = libPath + "/" + DATABASE_DYNAMICS_NAME;
            if (System.IO.File.Exists(androidDbPathFile))
            {
                System.IO.File.Copy(androidDbPathFile, filename);
            }
            else
            {
                SqliteConnection.CreateFile(filename); // replaces the need for WWW
            }
        }
        string connString = ObjectDatabaseConfig.getDatabasePath(DATABASE_DYNAMICS_NAME);
        IDbConnection conn = new SqliteConnection(connString);
        // If Open throws, the connection is disposed and the exception rethrown, leaving
        // lastConnection at its earlier value.
        try
        {
            conn.Open();
        }
        catch
        {
            conn.Dispose();
            throw;
        }
        this.lastConnection = conn;
        return conn;
    }

    /// <summary>
    /// Accepts null so finally blocks can pass a connection that never opened. A dispose error is
    /// reported rather than thrown, and lastConnection is cleared only when it is this same
    /// connection.
    /// </summary>
    public void closeConnection(IDbConnection conn)
    {
        if (conn == null)
        {
            return;
        }
        try
        {
            conn.Dispose();
        }
        catch (Exception e)
        {
            objectGame.ReportError("DB_CLOSE_CONN_EXCEPT", e);
            Debug.Log(GetType().Name + " DB_CLOSE_CONN_EXCEPT " + e);
        }
        // make sure this does not leave
        if (conn == lastConnection)
        {
            lastConnection = null;
        }
        else
        {
            Debug.Log(GetType().Name + " closeConnection DYNAM: Closed another connection (and not the lastConnection)");
        }
    }
    
    /****************************** ON CREATE BLOCK ***********************************/
    public void createDatabaseAndTables()
    {
        // Any old file is deleted first, so everything previously stored is dropped before the
        // tables are rebuilt on one connection.
        try
        {
            ObjectDatabaseConfig.deleteDatabase(DATABASE_DYNAMICS_NAME);
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + " DB_DYNAMICS_ON_CREATE_PRE_DELETE_EXCEPTION " + e);
            objectGame.ReportError("DB_DYNAMICS_ON_CREATE_PRE_DELETE_EXCEPTION", e);
        }
        
        IDbConnection connection = null;
        try
        {
            connection = openConnection(false);
            Debug.Log(GetType().Name + " createDatabaseAndTables: Creating DYNAMIC tables");
            iapsDAO.createTable(connection);
            prefsDAO.createTable(connection);
            boardHeaderDAO.createTable(connection);
            boardElementDAO.createTable(connection);
            // Passes false here; the version 1 to 2 upgrade calls the same method with true.
            elementAvailableDAO.createTable(connection, false);
            // The version table comes last, so a failure in any earlier table skips it and the
            // catch deletes the file.
            dbVersionDAO.createTable(connection);
        }
        catch (Exception e_create)
        {
            Debug.Log(GetType().Name + " DB_DYNAMICS_ON_CREATE_EXCEPTION - Database Dynamics - Failed to create the tables, abortin - " + e_create);
            objectGame.ReportError("DB_DYNAMICS_ON_CREATE_EXCEPTION", e_create);
            // We have to delete the DB reset as we failed on the creation ...
            ObjectDatabaseConfig.deleteDatabase(DATABASE_DYNAMICS_NAME);
        }
        finally
        {
            closeConnection(connection);
        }
    }

    /// <summary>
    /// Runs the step for each version from fromVersion up to toVersion minus one: from 1 to 2 runs
    /// only the step for 1, and equal or reversed versions run nothing.
    /// </summary>
    public void upgradeFromToVersions(int fromVersion, int toVersion)
    {
        for (int currVersion = fromVersion; currVersion < toVersion; currVersion++)
        {
            upgradeVersionToNext(currVersion);
        }
    }

    private void upgradeVersionToNext(int oldVersion)
    {
        switch (oldVersion)
        {
            case 1:
                upgradeFromVersion1To2();
                break;
            // A version with no step is only logged, and the loop continues with the next one.
            default:
                Debug.Log(GetType().Name + " DB_MIGR_UNIMPLEMENTED - OldVer: " + oldVersion);
                break;
        }
    }

    // ADDING NEW FIELD + UPDATE VERSION
    private void upgradeFromVersion1To2()
    {
        Debug.Log(GetType().Name + " upgradeFromVersion1To2 - Start...");
        IDbConnection connection = null;
        try
        {
            connection = openConnection(false);
            Debug.Log(GetType().Name + "upgradeFromVersion1To2: Creating new field");
            
            // ADD New Fields On Create Tables
            elementAvailableDAO.createTable(connection, true);
            // The version is updated only after the table step succeeds, on the same connection.
            dbVersionDAO.updateVersionDynamic(connection);
        }
        catch (Exception e_create)
        {
            Debug.Log(GetType().Name + "DB_DYNAMICS_UPGRADE_TO_V2_EXCEPT - Database Dynamics - Failed to create the table, aborting - " + e_create);
            // If the upgrade fails, the player database is deleted and created afresh.
            ObjectDatabaseConfig.deleteDatabase(DATABASE_DYNAMICS_NAME);
            // After deleting the file this rebuilds every table, so player data is not kept when
            // the upgrade fails.
            createDatabaseAndTables();
        }
        finally
        {
            closeConnection(connection);
        }
        Debug.Log(GetType().Name + "upgradeFromVersion1To2 - Finished...");
    }

}
