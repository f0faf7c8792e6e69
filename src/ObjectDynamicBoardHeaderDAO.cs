/*
 * Reads and writes per-board save headers in one dynamic table, keyed by board id, difficulty code
 * and language code. Each public method except createTable opens its own connection through
 * databaseDynamics and runs its commands. Any exception is logged with Debug.Log instead of being
 * rethrown. In finally it disposes the reader and command and closes the connection, swallowing
 * errors from that cleanup. Saving replaces a row by delete-then-insert, while the other writers
 * update fields of an existing row in place. Reads fall back to a zeroed header.
 */
using System;
using System.Data;
using UnityEngine;

public class ObjectDynamicBoardHeaderDAO
{
    private readonly gameManagerScript objectGame;
    private readonly ObjectDatabaseDynamics databaseDynamics;

    private static readonly ObjectDatabaseTableType TABLE_TYPE = ObjectDatabaseTableType.DYN_SAVE_HEADER;

    public ObjectDynamicBoardHeaderDAO(gameManagerScript objectGame, ObjectDatabaseDynamics databaseDynamics)
    {
        this.objectGame = objectGame;
        this.databaseDynamics = databaseDynamics;
    }

    private static void addParam(IDbCommand cmd, string name, object value)
    {
        IDbDataParameter param = cmd.CreateParameter();
        param.ParameterName = name;
        param.Value = value;
        cmd.Parameters.Add(param);
    }

    /// <summary>
    /// The caller supplies and owns the connection. The statement has no IF NOT EXISTS, so running
    /// it against an existing table makes ExecuteNonQuery throw to the caller, since this method
    /// has no catch.
    /// </summary>
    public void createTable(IDbConnection conn)
    {
        // _id is never supplied by the inserts in this class; rows are found only through the
        // board/difficulty/language triple.
        string newTableSql = "CREATE TABLE " + TABLE_TYPE.tableName
                             + " (_id INTEGER PRIMARY KEY, board_id INTEGER, diff_type TEXT, " +
                               "lang_type TEXT,best_time_secs INTEGER, current_time_secs INTEGER )";
        IDbCommand dbcmd = conn.CreateCommand();
        dbcmd.CommandText = newTableSql;
        dbcmd.ExecuteNonQuery();
        dbcmd.Dispose();
        dbcmd = null;
    }

    /// <summary>
    /// Starts from a header with zero seconds played and zero best time, so callers get that
    /// default when no row matches or the query throws. A null diffType or langType fails inside
    /// the try and also ends in the default.
    /// </summary>
    public ObjectBoardDynamicHeaderRawData getBoardDynHeaderDataBySeqNum(int boardId, ObjectDifficultyType diffType, ObjectLanguageType langType)
    {
        ObjectBoardDynamicHeaderRawData result = new ObjectBoardDynamicHeaderRawData(boardId, diffType, langType, 0, 0);

        IDbConnection sqlCon = null;
        IDbCommand selectCmd = null;
        IDataReader rs = null;
        try
        {
            sqlCon = databaseDynamics.openConnection(true);
            selectCmd = sqlCon.CreateCommand();
            selectCmd.CommandText = "SELECT board_id, diff_type, lang_type, current_time_secs, best_time_secs " +
                                    " FROM " + TABLE_TYPE.tableName +
                                    " WHERE board_id = @boardId" +
                                    " AND diff_type = @diffType" +
                                    " AND lang_type = @langType" +
                                    " ;";
            addParam(selectCmd, "@boardId", boardId);
            addParam(selectCmd, "@diffType", diffType.diffCode);
            addParam(selectCmd, "@langType", langType.langCode);
            rs = selectCmd.ExecuteReader();
            // Only the first matching row is read; saveBoardHeader deletes before inserting, which
            // keeps one row per key when saves go through it.
            if (rs.Read())
            {
                result = readDynHeaderFromRs(rs);
            }

        }
        catch (Exception ex)
        {
            Debug.Log(GetType().Name + " DB_DYN_GET_DYN_HEADER_DATA_FROM_ID "
                      + "boardId:" + boardId + " Error:" + ex);
        }
        finally
        {
            try
            {
                if (rs != null)
                {
                    rs.Close();
                    rs = null;
                }
            }
            catch (Exception e5)
            {
            }
            try
            {
                if (selectCmd != null)
                {
                    selectCmd.Dispose();
                    selectCmd = null;
                }
            }
            catch (Exception e5)
            {
            }
            try
            {
                // Called even when opening failed, in which case sqlCon is still null.
                databaseDynamics.closeConnection(sqlCon);
            }
            catch (Exception e6)
            {
            }
        }

        // Debug override applied after the read, so it replaces both loaded and default values.
        // For VERYEASY boards 1 to 5 it sets fixed numbers. For example, board 3 shows 55 seconds
        // in progress and no best time, and board 1 shows a 73-second best.
        if (ObjectConfigDebug.is_DEBUG_FAKE_FINISHED_LEVELS_FOR_SCREENSHOT())
        {
            if (diffType == ObjectDifficultyType.VERYEASY && boardId <= 5)
            {
                if (boardId == 1)
                {
                    result.currentMatchSecondsPlayed = 0;
                    result.bestTimeSeconds = 73;
                }
                else if (boardId == 2)
                {
                        result.currentMatchSecondsPlayed = 0;
                        result.bestTimeSeconds = 171;
                }
                else if (boardId == 3)
                {
                        result.currentMatchSecondsPlayed = 55;
                        result.bestTimeSeconds = 0;
                }
                else if (boardId == 4)
                {
                        result.currentMatchSecondsPlayed = 0;
                        result.bestTimeSeconds = 58;
                }
                else if (boardId == 5)
                {
                        result.currentMatchSecondsPlayed = 55;
                        result.bestTimeSeconds = 0;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Ordinals follow the SELECT list: 0 board_id, 1 diff_type, 2 lang_type, 3 current_time_secs,
    /// 4 best_time_secs. This differs from the column order in createTable. Codes not known to
    /// fromName come back as null types.
    /// </summary>
    private ObjectBoardDynamicHeaderRawData readDynHeaderFromRs(IDataReader rs)
    {
        
        int boardId = rs.GetInt32(0);
        ObjectDifficultyType diffType = ObjectDifficultyType.fromName(rs.GetString(1));
        ObjectLanguageType langType = ObjectLanguageType.fromName(rs.GetString(2));
        int currentTimeSeconds =  rs.GetInt32(3);
        int bestTimeSeconds = rs.GetInt32(4);
        return new ObjectBoardDynamicHeaderRawData(boardId, diffType, langType, currentTimeSeconds, bestTimeSeconds);
    }

    /// <summary>
    /// Replaces the row for the header's key. The DELETE and the INSERT run as separate statements
    /// on one command, so if the INSERT throws after the DELETE succeeded, no row remains for that
    /// key until the next save.
    /// </summary>
    public void saveBoardHeader(ObjectBoardDynamicHeaderRawData matchDynHeaderRaw)
    {
        IDbConnection sqlCon = null;
        IDbCommand dbcmd = null;
        try
        {
            sqlCon = databaseDynamics.openConnection(true);
            dbcmd = sqlCon.CreateCommand();

            //deleting old row
            dbcmd.CommandText = "DELETE FROM " + TABLE_TYPE.tableName + " WHERE board_id = @boardId" +
                    " AND diff_type = @diffType" +
                    " AND lang_type = @langType" +
                    " ; ";
            addParam(dbcmd, "@boardId", matchDynHeaderRaw.boardId);
            addParam(dbcmd, "@diffType", matchDynHeaderRaw.diffType.diffCode);
            addParam(dbcmd, "@langType", matchDynHeaderRaw.langType.langCode);
            dbcmd.ExecuteNonQuery();
            // Clears the DELETE's bound parameters before the same command object is reused for
            // the INSERT.
            dbcmd.Parameters.Clear();


            //Inserting requested    
            ValuePairs values = new ValuePairs();
            values.put("board_id", matchDynHeaderRaw.boardId);
            values.put("diff_type", matchDynHeaderRaw.diffType.diffCode);
            values.put("lang_type", matchDynHeaderRaw.langType.langCode);
            values.put("current_time_secs", matchDynHeaderRaw.currentMatchSecondsPlayed);
                values.put("best_time_secs", matchDynHeaderRaw.bestTimeSeconds);
            string insertQuery = "INSERT INTO " + TABLE_TYPE.tableName +
                                 " (" + values.getColumns() + ") VALUES (" + values.getValues() + ") ";
            

            dbcmd.CommandText = insertQuery;
            dbcmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            Debug.Log(GetType().Name + " DB_DYN_ERR_SAVE_BOARD_HEADER "
                      + " Error:" + ex);
        }
        finally
        {
            try
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                    dbcmd = null;
                }
            }
            catch (Exception e3)
            {
            }

            try
            {
                databaseDynamics.closeConnection(sqlCon); //<<CONNECTION    
            }
            catch (Exception e4)
            {
            }
        }
    }

    /// <summary>
    /// Overwrites best_time_secs with the given value without comparing it to the stored best, so
    /// the caller decides whether it is an improvement. If no row exists for the key, nothing is
    /// updated and no row is created.
    /// </summary>
    public void saveFinishedMatchDataTime(int boardId, ObjectDifficultyType diffType, ObjectLanguageType langType, int finishedTimeSeconds)
    {
        IDbConnection sqlCon = null;
        IDbCommand dbcmd = null;
        try
        {
            sqlCon = databaseDynamics.openConnection(true);
            dbcmd = sqlCon.CreateCommand();

            dbcmd.CommandText = "UPDATE " + TABLE_TYPE.tableName +
                        " SET best_time_secs = @bestTime" +
                        "  WHERE board_id = @boardId AND diff_type = @diffType" +
                                " AND lang_type = @langType" +
                        "  ; ";
            addParam(dbcmd, "@bestTime", finishedTimeSeconds);
            addParam(dbcmd, "@boardId", boardId);
            addParam(dbcmd, "@diffType", diffType.diffCode);
            addParam(dbcmd, "@langType", langType.langCode);
            dbcmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            Debug.Log(GetType().Name + " DB_DYN_ERR_UPDATE_BOARD_HEADER "
                      + " Error:" + ex);
        }
        finally
        {
            try
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                    dbcmd = null;
                }
            }
            catch (Exception e3)
            {
            }

            try
            {
                databaseDynamics.closeConnection(sqlCon); //<<CONNECTION    
            }
            catch (Exception e4)
            {
            }
        }
    }

    /// <summary>
    /// Zeroes only the in-progress seconds for one key, leaving best_time_secs intact; a missing
    /// row stays missing.
    /// </summary>
    public void clearCurrentMatchInfo(int boardId, ObjectDifficultyType diffType, ObjectLanguageType langType)
    {
        IDbConnection sqlCon = null;
        IDbCommand dbcmd = null;
        try
        {
            sqlCon = databaseDynamics.openConnection(true);
            dbcmd = sqlCon.CreateCommand();
            
            dbcmd.CommandText = "UPDATE " + TABLE_TYPE.tableName +
                " SET current_time_secs = 0 " +
                " WHERE board_id = @boardId AND diff_type = @diffType" +
                        " AND lang_type = @langType" +
                "  ; ";
            addParam(dbcmd, "@boardId", boardId);
            addParam(dbcmd, "@diffType", diffType.diffCode);
            addParam(dbcmd, "@langType", langType.langCode);
            dbcmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            Debug.Log(GetType().Name + " DB_DYN_ERR_CLEAR_COMPLETED_MATCH_HEADER "
                      + " Error:" + ex);
        }
        finally
        {
            try
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                    dbcmd = null;
                }
            }
            catch (Exception e3)
            {
            }

            try
            {
                databaseDynamics.closeConnection(sqlCon); //<<CONNECTION    
            }
            catch (Exception e4)
            {
            }
        }
    }

    /// <summary>
    /// Touches every row in the table. Any row with seconds in progress is set to 1 rather than 0,
    /// so it stays nonzero while its elapsed time is discarded. For example, 55 becomes 1 and 0
    /// stays 0.
    /// </summary>
    public void clearUnfinishedMatchToNewElementsVersion()
    {
         IDbConnection sqlCon = null;
        IDbCommand dbcmd = null;
        try
        {
            sqlCon = databaseDynamics.openConnection(true);
            dbcmd = sqlCon.CreateCommand();
            
            dbcmd.CommandText = "UPDATE " + TABLE_TYPE.tableName +
                " SET current_time_secs = 1 " +
                " WHERE current_time_secs > 0 " +
                " ; ";
            dbcmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            Debug.Log(GetType().Name + " DB_DYN_ERR_NEW_ELEM_VERSION_MATCH_HEADER "
                      + " Error:" + ex);
        }
        finally
        {
            try
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                    dbcmd = null;
                }
            }
            catch (Exception e3)
            {
            }

            try
            {
                databaseDynamics.closeConnection(sqlCon); //<<CONNECTION    
            }
            catch (Exception e4)
            {
            }
        }
    }
}
