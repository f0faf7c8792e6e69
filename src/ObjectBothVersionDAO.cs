/*
 * Reads and writes a single version number kept in a version table, in either the static or the
 * dynamic database, chosen once by the constructor's flag. Every method uses that choice to pick
 * the table name and the database helper that opens and closes connections. createTable builds the
 * table and fills it. For the dynamic table it writes the current DATABASE_VERSION through
 * insertVersionDynamic. For the static table it hands the statement to
 * ObjectDatabaseConfig.populateTable with an InsertVersion row writer. getCurrentVersion later
 * reads the stored number back, and updateVersionDynamic rewrites it to the current value.
 */
using Mono.Data.Sqlite;
using System;
using System.Data;
using UnityEngine;

public class ObjectBothVersionDAO
{
    private readonly gameManagerScript objectGame;
    private readonly ObjectDatabaseStatics databaseStatics;
    private readonly ObjectDatabaseDynamics databaseDyn;
    /// <summary>
    /// Fixed at construction; decides both the table name put into every SQL string and which
    /// database helper opens and closes connections.
    /// </summary>
    private readonly ObjectDatabaseTableType tableType;

    /// <summary>
    /// isStatic true selects STATIC_DB_VERSION, false selects DYN_DB_VERSION; the flag is not kept,
    /// only the resulting table type.
    /// </summary>
    public ObjectBothVersionDAO(gameManagerScript objectGame, ObjectDatabaseStatics databaseStatics, ObjectDatabaseDynamics databaseDyn, bool isStatic)
    {
        this.objectGame = objectGame;
        this.databaseStatics = databaseStatics;
        this.databaseDyn = databaseDyn;
        if (isStatic)
        {
            this.tableType = ObjectDatabaseTableType.STATIC_DB_VERSION;
        }
        else
        {
            this.tableType = ObjectDatabaseTableType.DYN_DB_VERSION;
        }
    }

    /// <summary>
    /// isAutoCommit is passed unchanged to whichever helper matches the table type, so callers
    /// never choose the database themselves.
    /// </summary>
    private IDbConnection openDatabaseConnection(bool isAutoCommit)
    {
        if (tableType.isStatic())
        {
            return databaseStatics.openConnection(isAutoCommit);
        } else
        {
            return databaseDyn.openConnection(isAutoCommit);
        }
    }

    private void closeDatabaseConnection(IDbConnection conn)
    {
        if (tableType.isStatic())
        {
            databaseStatics.closeConnection(conn);
        }
        else
        {
            databaseDyn.closeConnection(conn);
        }
    }

    /// <summary>
    /// Returns the stored version, or -1 when the table has no row or any error occurs, so callers
    /// cannot tell an empty table from a failure; a busy or locked database is thrown instead.
    /// </summary>
    public int getCurrentVersion()
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;
        IDataReader dataReader = null;

        try
        {
            dbConnection = openDatabaseConnection(true);
            dbCommand = dbConnection.CreateCommand();
            // No WHERE or ORDER BY: if the table held several rows, only the first row the reader
            // returns is used.
            String sqlQry = "SELECT db_version FROM " + tableType.tableName + " ; ";
            dbCommand.CommandText = sqlQry;
            // Stays -1 when Read returns false, which is what an empty table yields.
            int version = -1;
            dataReader = dbCommand.ExecuteReader();
            if (dataReader.Read())
            {
                version = dataReader.GetInt32(0);
            }
            return version;
        }
        catch (SqliteException e)
        {
            Debug.Log(GetType().Name + "SQL_CURR_VER - DB Table: " + tableType.tableName + " Error: " + e);
            // A bare throw keeps the original stack trace, and the finally block still closes
            // reader, command and connection before the exception leaves.
            if (e.ErrorCode == SQLiteErrorCode.Busy || e.ErrorCode == SQLiteErrorCode.Locked) throw;
            return -1;
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + "SQL_CURR_VER - DB Table: " + tableType.tableName + " Error: " + e);
            // Only non-SQLite exceptions reach the game manager's error report; SQLite errors
            // other than busy or locked are only logged.
            objectGame.ReportError("SQL_CURR_VER", e);
            return -1;
        }
        finally
        {
            // Each cleanup step sits in its own try, so a failure closing the reader still lets
            // the command be disposed and the connection closed, in that order.
            try
            {
                if (dataReader != null)
                {
                    dataReader.Close();
                    dataReader = null;
                }
            }
            catch (Exception)
            {
            }
            try
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
            }
            catch (Exception)
            {
            }
            try
            {
                // Runs even when opening failed and dbConnection is still null; whatever the
                // helper throws then is swallowed.
                closeDatabaseConnection(dbConnection);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// The caller owns the connection and closes it. A failing CREATE TABLE, for example when the
    /// table already exists, is not caught here and reaches the caller.
    /// </summary>
    public void createTable(IDbConnection conn)
    {
        String sqlQry = "CREATE TABLE " + tableType.tableName + " (_id INTEGER PRIMARY KEY, db_version INTEGER )";
        IDbCommand statement = conn.CreateCommand();
        statement.CommandText = sqlQry;
        statement.ExecuteNonQuery();

        if (!tableType.isStatic())
        {
            // Disposed before insertVersionDynamic, which creates its own command on the same
            // connection.
            statement.Dispose();
            statement = null;
            insertVersionDynamic(conn);
        } else
        {
            SqlInsertExecution exec = new InsertVersion();
            // The same command is handed on, and InsertVersion overwrites its CommandText for each
            // row it inserts.
            ObjectDatabaseConfig.populateTable(statement, tableType, exec);
            statement.Dispose();
            statement = null;
        }
    }

    /// <summary>
    /// Uses the same delete-then-insert as table creation, so afterwards the table holds one row
    /// with the current DATABASE_VERSION.
    /// </summary>
    public void updateVersionDynamic(IDbConnection conn)
    {
        insertVersionDynamic(conn);
    }

    private void insertVersionDynamic(IDbConnection conn)
    {
        IDbCommand statement = null;
        try
        {
            statement = conn.CreateCommand();

            // Clearing all rows first keeps at most one version row, the one getCurrentVersion
            // reads back.
            statement.CommandText = "DELETE FROM " + tableType.tableName + " ; ";
            statement.ExecuteNonQuery();

            statement.CommandText = "INSERT INTO " + tableType.tableName +
                " ( db_version ) " +
                "VALUES ( '" + ObjectDatabaseDynamics.DATABASE_VERSION + "' ); ";
            statement.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            // Errors are logged and reported but not rethrown, so createTable and
            // updateVersionDynamic return normally even if no row was written; getCurrentVersion
            // would then return -1.
            Debug.Log(GetType().Name + "DB_INSERT_CURRENT_DYN_VER_EXCEPT " + e);
            objectGame.ReportError("DB_INSERT_CURRENT_DYN_VER_EXCEPT", e);
        }
        finally
        {
            try
            {
                if (statement != null)
                {
                    statement.Dispose();
                    statement = null;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

/// <summary>
/// Row writer for the static version table. It has no state, so it fetches the game manager from
/// the static gameManagerScript.objectGame.
/// </summary>
class InsertVersion : SqlInsertExecution
{
    public InsertVersion()
    {
    }

    public void execInsert(ObjectDatabaseTableType tableType, String[] fields, IDbCommand statement)
    {
        gameManagerScript objectGame = gameManagerScript.objectGame;

        // Runs outside the try, which only catches SqliteException. A missing or non-numeric first
        // field therefore throws out of execInsert. A row {"7"} inserts version 7 into db_version.
        int dbVersion = int.Parse(fields[0]);

        ValuePairs valuePairs = new ValuePairs();
        valuePairs.put("db_version", dbVersion);

        try
        {
            statement.CommandText = "INSERT INTO " + tableType.tableName +
                " (" + valuePairs.getColumns() + ") " +
                "VALUES (" + valuePairs.getValues() + ") ";
            statement.ExecuteNonQuery();
        }
        catch (SqliteException e)
        {
            Debug.Log(GetType().Name + "DB_ERR_POPULATE_STATIC_TABLE - DB: " + tableType.tableName + " Error: " + e);
            objectGame.ReportError("DB_ERR_POPULATE_STATIC_TABLE", e);
        }
    }
}
