using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The read-only content database. It is copied from the app package into persistent data on first
/// open.
/// </summary>
public class ObjectDatabaseStatics
{
    public static readonly string DATABASE_STATICS_NAME = "objectstatics";
    // has to Match static_db_version.csv
    public static readonly int DATABASE_VERSION = 1;

    protected readonly gameManagerScript objectGame;
    public readonly ObjectBothVersionDAO dbVersionDAO;
    public readonly ObjectStaticBoardDefDAO staticBoardDAO;
    public readonly ObjectStaticElementDefDAO staticElementDAO;
    protected IDbConnection lastConnection;

    /************************************** Constructors ********************************************************/
    public ObjectDatabaseStatics(gameManagerScript objectGame)
    {
        this.objectGame = objectGame;
        dbVersionDAO       = new ObjectBothVersionDAO(objectGame, this, null, true);
        staticBoardDAO     = new ObjectStaticBoardDefDAO(objectGame, this);
        staticElementDAO   = new ObjectStaticElementDefDAO(objectGame, this);
    }

    /// <summary>
    /// Returns -1 when the file is missing and 0 on a bad line or an error. Every non-empty line is
    /// read and the last one gives the version.
    /// </summary>
    public int getExpectedStaticDbVersion()
    {
        int expectedVersion = 0;
        int numLine = 0;
        StreamReader reader = null;
        try
        {
            // This is a relative file path, so File.Exists depends on the process working
            // directory.
            string versionInfoFilePath = "Configs/"
                                + ObjectDatabaseTableType.STATIC_DB_VERSION.sourceFilename + ".txt";
            if (!File.Exists(versionInfoFilePath))
            {
                return -1;
            }
            reader = File.OpenText(versionInfoFilePath);

            string currLine = reader.ReadLine();
            while (currLine != null)
            {
                if (currLine.Length > 0)
                {
                    string[] currFields = ObjectDatabaseConfig.splitCSV(currLine);
                    if (currFields == null
                        || currFields.Length != ObjectDatabaseTableType.STATIC_DB_VERSION.csvNumFields)
                    {
                        expectedVersion = 0;
                        Debug.Log(GetType().Name + " STATICS_GET_CSV_VERSION_FIELDS - "
                                         + "getCsvVer[" + ObjectDatabaseTableType.STATIC_DB_VERSION
                                         + "] - Invalid number of fields! Line: " + numLine);
                    }
                    else
                    {
                        expectedVersion = int.Parse(currFields[0]);
                    }
                }
                currLine = reader.ReadLine();
                numLine++;
            }
            reader.Close();
            reader = null;
        }
        catch (Exception e_get_ver)
        {
            Debug.Log(GetType().Name + " STATICS_GET_CSV_VERSION_EXCEPTION " + e_get_ver);
            objectGame.ReportError("STATICS_GET_CSV_VERSION_EXCEPTION", e_get_ver);
        }
        finally
        {
            reader?.Close();
        }
        return expectedVersion;
    }
    
    /****************************** ON CREATE BLOCK ***********************************/
    public void deleteDatabase()
    {
        try
        {
            ObjectDatabaseConfig.deleteDatabase(DATABASE_STATICS_NAME);
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + " DB_STATICS_ON_CREATE_PRE_DELETE_EXCEPTION " + e);
            objectGame.ReportError("DB_STATICS_ON_CREATE_PRE_DELETE_EXCEPTION", e);
        }
    }
    
    /**
     * This succeeding or failing will only have impact if the initial
     * installer did not have any database created...this ideally never
     * happens.
     * After this first initial time, the onUpgrade will be called so there is no need
     * to re-create new tables.
     */
    public void createDatabaseAndTablesFromCSV()
    {
        // This should not be needed
        deleteDatabase();

        IDbConnection connection = null;
        try
        {
            connection = openConnection(false);
            Debug.Log(GetType().Name + " - createDatabaseAndTables: Creating STATIC tables");
            staticBoardDAO.createTable(connection);
            staticElementDAO.createTable(connection);
            dbVersionDAO.createTable(connection);
        }
        catch (Exception e_create)
        {
            // Should never happen and only if we choose not to ship the DB
            Debug.Log(GetType().Name + " DB_STATICS_ONCREATE_ERROR " + e_create);
            objectGame.ReportError("DB_STATICS_ONCREATE_ERROR", e_create);
            ObjectDatabaseConfig.deleteDatabase(DATABASE_STATICS_NAME);
        }
        finally
        {
            closeConnection(connection);
        }
    }

    /// <summary>
    /// Clears the connection tracker only when the connection passed in is the tracked one.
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
            Debug.Log(GetType().Name + " closeConnection STATIC: Closed another connection (and not the lastConnection)");
        }

    }
        
    /*
     * In case we need dynamic connection...if needed for now we have the prefs
     * | Read-only - use /data/data/
     */
    public IDbConnection openConnection(bool isAutoCommit)
    {
        if (lastConnection != null)
        {
            Debug.Log(GetType().Name + " OPEN_CONN_STATIC_DB_LEAK");
        }

        // Check if we have to move the file and generate database first
        string filename = Application.persistentDataPath + "/" + DATABASE_STATICS_NAME;
        // The first open copies the packaged .db out of the APK, which SQLite cannot open
        // directly.
        if (!File.Exists(filename))
        {
            string filedest = "jar:file://" + Application.dataPath + "!/assets/"
                                        + DATABASE_STATICS_NAME + ".db";
            WWW loader = new WWW(filedest); 
            
            float time_now = Time.realtimeSinceStartup;
            // Busy-waits on the loader. The loop exits on error or after 60 seconds of real time,
            // and loader.bytes is written only when the loader finished without an error.
            while (!loader.isDone)
            {
                if (loader.error != null && loader.error.Length > 0)
                {
                    Debug.Log(GetType().Name + " STATIC_ERROR_MOVING_FILE - ERROR: " + loader.error);
                    break;
                }

                if (time_now + 60.0f < Time.realtimeSinceStartup)
                {
                    break;
                }
            }
            if (loader.isDone && string.IsNullOrEmpty(loader.error))
            {
                File.WriteAllBytes(filename, loader.bytes);
            }
        }

        string com_connectionString = ObjectDatabaseConfig.getDatabasePath(DATABASE_STATICS_NAME);
        IDbConnection lconnection = new SqliteConnection(com_connectionString);
        try
        {
            lconnection.Open();
        }
        catch
        {
            lconnection.Dispose();
            throw;
        }
        lastConnection = lconnection;
        return lconnection;
    }

}
