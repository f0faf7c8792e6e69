/*
 * Keeps an availability flag for each element and version pair in the dynamic database.
 * createTable builds the table on the caller's connection and fills it through
 * ObjectDatabaseConfig.populateTable with an InsertElementAvailability row writer. That writer's
 * isOldUser flag selects which input column gives each row its starting flag.
 * getDynElementAvailableData returns all rows as ObjectMatchElement objects. saveElementAsAvaiable
 * sets one pair's flag to 1 and reports success as a bool. Both open and close their own
 * connections.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

public class ObjectDynamicElementAvailabilityDAO
{
    private static readonly ObjectDatabaseTableType TABLE_TYPE = ObjectDatabaseTableType.DYN_ELEMENT_AVAILABLE;

    private readonly gameManagerScript objectGame;
    private readonly ObjectDatabaseDynamics databaseDynamics;

    public ObjectDynamicElementAvailabilityDAO(gameManagerScript objectGame, ObjectDatabaseDynamics databaseDynamics)
    {
        this.objectGame = objectGame;
        this.databaseDynamics = databaseDynamics;
    }

    /// <summary>
    /// Neither CREATE TABLE nor population is wrapped in a catch here, so their failures reach the
    /// caller.
    /// </summary>
    public void createTable(IDbConnection conn, bool isOldUser)
    {
        String sqlQry = "CREATE TABLE " + TABLE_TYPE.tableName + " (_id INTEGER PRIMARY KEY, element_id INTEGER, version_id INTEGER, available_flag INTEGER )";
        IDbCommand statement = conn.CreateCommand();
        statement.CommandText = sqlQry;
        statement.ExecuteNonQuery();

        SqlInsertExecution exec = new InsertElementAvailability(isOldUser);
        // The same command is passed on for the inserts; each execInsert call replaces its
        // CommandText.
        ObjectDatabaseConfig.populateTable(statement, TABLE_TYPE, exec);
        statement.Dispose();
        statement = null;
    }

    /// <summary>
    /// No filter: every element and version row is returned, and an empty list means either an
    /// empty table or a failed query.
    /// </summary>
    public List<ObjectMatchElement> getDynElementAvailableData()
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;
        IDataReader dataReader = null;

        List<ObjectMatchElement> records = new List<ObjectMatchElement>();
        try
        {
            dbConnection = databaseDynamics.openConnection(true);
            dbCommand = dbConnection.CreateCommand();
            dbCommand.CommandText = "SELECT element_id, version_id, available_flag " +
                " FROM " + TABLE_TYPE.tableName +
                " ;";
            dataReader = dbCommand.ExecuteReader();
            while (dataReader.Read())
            {
                ObjectMatchElement matchDynElementRecord = readDynElementFromRs(dataReader);
                records.Add(matchDynElementRecord);
            }
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + " DB_DYN_GET_DYN_ELEMENT_DATA_FROM_ID all Elements Error:" + e);
            objectGame.ReportError("DB_DYN_GET_DYN_ELEMENT_DATA_FROM_ID", e);
        }
        finally
        {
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
                databaseDynamics.closeConnection(dbConnection);
            }
            catch (Exception)
            {
            }
        }
        return records;
    }

    /// <summary>
    /// Reads the three integers by position, matching the SELECT order element_id, version_id,
    /// available_flag.
    /// </summary>
    private ObjectMatchElement readDynElementFromRs(IDataReader rs)
    {
        int element_id = rs.GetInt32(0);
        int version_id = rs.GetInt32(1);
        int available_flag = rs.GetInt32(2);

        return new ObjectMatchElement(element_id, version_id, available_flag);
    }

    /// <summary>
    /// Returns false only when an exception occurs. The affected-row count is ignored, so updating
    /// element 5, version 2 when no such row exists still returns true.
    /// </summary>
    public bool saveElementAsAvaiable(int element_id, int version_id)
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;
        bool successFlag = true;
        try
        {
            dbConnection = databaseDynamics.openConnection(true);
            dbCommand = dbConnection.CreateCommand();
            dbCommand.CommandText = "UPDATE " + TABLE_TYPE.tableName +
                " SET available_flag = 1 " +
                " WHERE element_id = " + element_id +
                " AND version_id = " + version_id + " ;";
            dbCommand.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + " DB_DYN_ERR_UPDATE_ELEMENT_AVAILABILITY  Error:" + e);
            objectGame.ReportError("DB_DYN_ERR_UPDATE_ELEMENT_AVAILABILITY", e);
            successFlag = false;
        }
        finally
        {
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
                databaseDynamics.closeConnection(dbConnection);
            }
            catch (Exception)
            {
            }
        }
        return successFlag;
    }
}

/// <summary>
/// Row writer used while filling the availability table. It fetches the game manager from the
/// static gameManagerScript.objectGame.
/// </summary>
class InsertElementAvailability : SqlInsertExecution
{
    /// <summary>
    /// The initializer value is always replaced by the constructor argument.
    /// </summary>
    private readonly bool isOldUser = false;

    public InsertElementAvailability(bool isOldUser)
    {
        this.isOldUser = isOldUser;
    }

    public void execInsert(ObjectDatabaseTableType tableType, String[] fields, IDbCommand statement)
    {
        gameManagerScript objectGame = gameManagerScript.objectGame;

        ValuePairs valuePairs = new ValuePairs();
        int element_id = int.Parse(fields[0]);
        int version_id = int.Parse(fields[1]);
        // Chooses the input column for the flag. For the row {"4","1","0","1"}, isOldUser false
        // takes fields[2], giving 0, and isOldUser true takes fields[3], giving 1. Old-user rows
        // need at least four fields.
        int colIndex = 2;
        if (isOldUser)
        {
            colIndex = 3;
        }
        // Parsing runs outside the try, which only catches SqliteException, so a short row or
        // non-numeric field throws out of execInsert.
        int available_flag = int.Parse(fields[colIndex]);

        valuePairs.put("element_id", element_id);
        valuePairs.put("version_id", version_id);
        valuePairs.put("available_flag", available_flag);

        try
        {
            statement.CommandText = "INSERT INTO " + tableType.tableName +
                " (" + valuePairs.getColumns() + ") " +
                "VALUES (" + valuePairs.getValues() + ") ";
            statement.ExecuteNonQuery();
        }
        catch (SqliteException e)
        {
            Debug.Log(GetType().Name + "DB_ERR_POPULATE_DYN_TABLE - DB: " + tableType.tableName + " Error: " + e);
            objectGame.ReportError("DB_ERR_POPULATE_DYN_TABLE", e);
        }
    }
}
