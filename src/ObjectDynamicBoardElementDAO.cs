/*
 * Stores and retrieves per-board element records in the dynamic database, each keyed by board id,
 * difficulty code and language code and carrying a match icon index. createTable runs on a
 * caller-supplied connection and lets its errors through. The read, save and delete methods each
 * open their own connection from the dynamic database helper and close it in finally. Reading
 * turns the stored text columns back into difficulty and language types, and saving adds one row
 * per call. Deleting removes either one board, difficulty and language combination or the whole
 * table. These methods log errors and report them to the game manager instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

public class ObjectDynamicBoardElementDAO
{
    /// <summary>
    /// Static and fixed, so every statement in this class targets the same dynamic table.
    /// </summary>
    private static readonly ObjectDatabaseTableType TABLE_TYPE = ObjectDatabaseTableType.DYN_SAVE_ELEMENT;

    private readonly gameManagerScript objectGame;
    private readonly ObjectDatabaseDynamics databaseDynamics;

    public ObjectDynamicBoardElementDAO(gameManagerScript objectGame, ObjectDatabaseDynamics databaseDynamics)
    {
        this.objectGame = objectGame;
        this.databaseDynamics = databaseDynamics;
    }

    /// <summary>
    /// No catch: a failing CREATE TABLE, for example on an existing table, reaches the caller. The
    /// connection belongs to the caller and is not closed here.
    /// </summary>
    public void createTable(IDbConnection conn)
    {
        String sqlQry = "CREATE TABLE " + TABLE_TYPE.tableName + " (_id INTEGER PRIMARY KEY, board_id INTEGER, diff_type TEXT, lang_type TEXT, match_icon_index INTEGER )";
        IDbCommand statement = conn.CreateCommand();
        statement.CommandText = sqlQry;
        statement.ExecuteNonQuery();
        statement.Dispose();
        statement = null;
    }

    /// <summary>
    /// Returns every row matching all three keys. Both "no rows" and "query failed" yield an empty
    /// list, never null, so callers cannot tell them apart.
    /// </summary>
    public List<ObjectBoardDynamicElementRawData> getBoardDynElementData(int boardId, ObjectDifficultyType diffType, ObjectLanguageType langType)
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;
        IDataReader dataReader = null;

        List<ObjectBoardDynamicElementRawData> records = new List<ObjectBoardDynamicElementRawData>();
        try
        {
            dbConnection = databaseDynamics.openConnection(true);
            dbCommand = dbConnection.CreateCommand();
            // Board id goes in as a bare number; diffCode and langCode go inside single quotes,
            // the same strings saveBoardElement stores in those columns.
            dbCommand.CommandText = "SELECT board_id, diff_type, lang_type, match_icon_index " +
                " FROM " + TABLE_TYPE.tableName +
                " WHERE board_id = " + boardId +
                " AND diff_type = '" + diffType.diffCode + "' " +
                " AND lang_type = '" + langType.langCode + "' " +
                " ;";
            dataReader = dbCommand.ExecuteReader();
            // If converting one row throws, the catch below ends the loop, and the rows already
            // added are still returned.
            while (dataReader.Read())
            {
                ObjectBoardDynamicElementRawData matchStatsRecord = readDynElementFromRs(dataReader);
                records.Add(matchStatsRecord);
            }
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + " DB_DYN_GET_DYN_ELEMENT_DATA_FROM_ID boardId:" + boardId + " Error:" + e);
            objectGame.ReportError("DB_DYN_GET_DYN_ELEMENT_DATA_FROM_ID", e);
        }
        finally
        {
            // Separate try blocks let the reader close, the command be disposed and the connection
            // close independently, in that order, even if an earlier step fails.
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
                // Called even when opening failed and dbConnection is null; any exception from the
                // helper is swallowed.
                databaseDynamics.closeConnection(dbConnection);
            }
            catch (Exception)
            {
            }
        }
        return records;
    }

    /// <summary>
    /// Column indices 0 to 3 must follow the SELECT list in getBoardDynElementData. GetInt32 on a
    /// NULL board_id or match_icon_index throws, and that exception ends the caller's read loop.
    /// </summary>
    private ObjectBoardDynamicElementRawData readDynElementFromRs(IDataReader rs)
    {
        int boardId = rs.GetInt32(0);
        // Stored text is mapped back to a type through fromName. What that returns for
        // unrecognised text depends on ObjectDifficultyType and ObjectLanguageType.
        ObjectDifficultyType diffType = ObjectDifficultyType.fromName(rs.GetString(1));
        ObjectLanguageType langType = ObjectLanguageType.fromName(rs.GetString(2));
        int matchIconIndex = rs.GetInt32(3);

        return new ObjectBoardDynamicElementRawData(boardId, diffType, langType, matchIconIndex);
    }

    /// <summary>
    /// Each call inserts a new row. The only unique column is _id, which SQLite assigns as the
    /// INTEGER PRIMARY KEY, so saving the same element twice leaves two rows.
    /// </summary>
    public void saveBoardElement(ObjectBoardDynamicElementRawData matchDynElementRaw)
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;
        try
        {
            dbConnection = databaseDynamics.openConnection(true);
            dbCommand = dbConnection.CreateCommand();
            // ValuePairs supplies the column list and the value list for the INSERT, in matching
            // order.
            ValuePairs valuePairs = new ValuePairs();
            valuePairs.put("board_id", matchDynElementRaw.boardId);
            valuePairs.put("diff_type", matchDynElementRaw.diffType.diffCode);
            valuePairs.put("lang_type", matchDynElementRaw.langType.langCode);
            valuePairs.put("match_icon_index", matchDynElementRaw.matchIconIndex);
            dbCommand.CommandText = "INSERT INTO " + TABLE_TYPE.tableName +
                " (" + valuePairs.getColumns() + ") " +
                "VALUES (" + valuePairs.getValues() + ") ";
            dbCommand.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + " DB_DYN_ERR_SAVE_BOARD_ELEMENT  Error:" + e);
            objectGame.ReportError("DB_DYN_ERR_SAVE_BOARD_ELEMENT", e);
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
    }

    
    /// <summary>
    /// Removes exactly the rows that getBoardDynElementData would return for the same board,
    /// difficulty and language.
    /// </summary>
    public void deleteElementsOfCompletedMatch(int boardId, ObjectDifficultyType diffType, ObjectLanguageType lang_type)
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;
        
        try
        {
            dbConnection = databaseDynamics.openConnection(true);
            dbCommand = dbConnection.CreateCommand();
            // Uses the same three-key filter as the read, so other boards, difficulties or
            // languages are untouched.
            dbCommand.CommandText = "DELETE FROM " + TABLE_TYPE.tableName + 
                " WHERE  board_id = " + boardId + 
                " AND diff_type = '" + diffType.diffCode + "' " +
                " AND lang_type = '" + lang_type.langCode + "' " +
                "  ; ";
            dbCommand.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + " DB_DYN_ERR_DEL_BOARD_ELEMENT  Error:" + e);
            objectGame.ReportError("DB_DYN_ERR_DEL_BOARD_ELEMENT", e);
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
    }

    /// <summary>
    /// Empties the table for every board, difficulty and language at once.
    /// </summary>
    public void deleteAllElementsOfUnfinishedMatchToNewObjectVersion()
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;
        
        try
        {
            dbConnection = databaseDynamics.openConnection(true);
            dbCommand = dbConnection.CreateCommand();
            dbCommand.CommandText = "DELETE FROM " + TABLE_TYPE.tableName +
                " ; ";
            dbCommand.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            // Not rethrown, so a caller gets no signal that rows were left behind.
            Debug.Log(GetType().Name + " DB_DYN_ERR_NEW_ELEM_VERSION_BOARD_ELEMENT  Error:" + e);
            objectGame.ReportError("DB_DYN_ERR_NEW_ELEM_VERSION_BOARD_ELEMENT", e);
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
    }
}
