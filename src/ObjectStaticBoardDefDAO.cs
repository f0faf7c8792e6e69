/*
 * Reads and fills the static board definition table in the statics database. createTable issues
 * the CREATE statement and, on the same command, has ObjectDatabaseConfig.populateTable empty the
 * table and load it from the CSV text asset through InsertStaticBoard. Each query method opens its
 * own connection from ObjectDatabaseStatics, runs one SELECT with the difficulty code bound as a
 * parameter, and in its finally block closes reader, command and connection in that order,
 * swallowing any error while doing so. Query failures are reported to the game manager and give a
 * default result instead of an exception.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

public class ObjectStaticBoardDefDAO
{
    /// <summary>
    /// Row key; the insert class leaves it out so SQLite assigns it.
    /// </summary>
    internal const string FIELD_ID = "_id";
    internal const string FIELD_BOARD_ID = "board_id";
    /// <summary>
    /// Queries bind diffType.diffCode against this column, while readBoardFromRs reads it back
    /// through ObjectDifficultyType.fromName.
    /// </summary>
    internal const string FIELD_DIFF_TYPE = "diff_type";
    internal const string FIELD_TARGET_ELEM = "target_elements";
    internal const string FIELD_WORLD_ELEMS = "world_elements";
    internal const string FIELD_WORLD_ROT = "elements_rotation_deg";
    internal const string FIELD_WORLD_SIZES = "elements_size_factor";
    internal const string FIELD_WORLD_X_POS = "elements_x_pos";
    internal const string FIELD_WORLD_Y_POS = "elements_y_pos";
    internal const string FIELD_WORLD_FLIP = "elements_flip";

    private readonly gameManagerScript objectGame;
    private readonly ObjectDatabaseStatics databaseStatics;

    private static readonly ObjectDatabaseTableType TABLE_TYPE = ObjectDatabaseTableType.STATIC_BOARD_DEF;

    public ObjectStaticBoardDefDAO(gameManagerScript objectGame, ObjectDatabaseStatics databaseStatics)
    {
        this.objectGame = objectGame;
        this.databaseStatics = databaseStatics;
    }

    public void createTable(IDbConnection conn)
    {
        // Every layout column besides the ids is TEXT, holding the raw CSV field string that is
        // later passed unchanged to ObjectStaticBoardRawData.buildBoardRawFromDAOData.
        string createStatement = "CREATE TABLE " + TABLE_TYPE.tableName + " ("
                                 + FIELD_ID + " INTEGER PRIMARY KEY, "
                                 + FIELD_BOARD_ID + " INTEGER, "
                                 + FIELD_DIFF_TYPE + " TEXT, "
                                 + FIELD_TARGET_ELEM + " TEXT, "
                                 + FIELD_WORLD_ELEMS + " TEXT, " 
                                 + FIELD_WORLD_ROT + " TEXT, " 
                                 + FIELD_WORLD_SIZES + " TEXT, " 
                                 + FIELD_WORLD_X_POS + " TEXT, " 
                                 + FIELD_WORLD_Y_POS + " TEXT, " 
                                 + FIELD_WORLD_FLIP + " TEXT " 
                                 + ")";

        IDbCommand statement = conn.CreateCommand();
        statement.CommandText = createStatement;
        statement.ExecuteNonQuery();

        // The same command object that ran the CREATE is reused for the DELETE and every INSERT,
        // and is disposed only after the table is filled.
        ObjectDatabaseConfig.populateTable(statement, TABLE_TYPE, new InsertStaticBoard());
        statement.Dispose();
        statement = null;
    }

    /// <summary>
    /// Column positions follow the SELECT in getBoardData: 0 is the board id, 1 the difficulty, 2
    /// to 8 the seven layout strings. GetString throws on a NULL column, which getBoardData
    /// catches.
    /// </summary>
    private ObjectStaticBoardRawData readBoardFromRs(IDataReader rs)
    {
        int boardId = rs.GetInt32(0);
        ObjectDifficultyType diffType = ObjectDifficultyType.fromName(rs.GetString(1));
        
        string targetElemIds = rs.GetString(2);
        string worldElemIds = rs.GetString(3);
        string worldElemRot = rs.GetString(4);
        string worldElemSizes = rs.GetString(5);
        string worldElemXPos = rs.GetString(6);
        string worldElemYPos = rs.GetString(7);
        string worldElemFlip = rs.GetString(8);
        return ObjectStaticBoardRawData.buildBoardRawFromDAOData(boardId, diffType, targetElemIds, worldElemIds,
            worldElemRot, worldElemSizes, worldElemXPos, worldElemYPos, worldElemFlip);
        
    }
    
    public ObjectStaticBoardRawData getBoardData(int boardId, ObjectDifficultyType diffType)
    {
        IDbConnection connection = null;
        IDbCommand statement = null;
        IDataReader rs = null;
        ObjectStaticBoardRawData returnData = null;
        try
        {
            connection = databaseStatics.openConnection(true);
            statement = connection.CreateCommand();

            // The board id is an int concatenated into the text, while the difficulty is bound as
            // @diffCode.
            string queryWordsData = "SELECT " + FIELD_BOARD_ID + ", " + FIELD_DIFF_TYPE + ", " + FIELD_TARGET_ELEM + 
                                    ", " + FIELD_WORLD_ELEMS + ", " + FIELD_WORLD_ROT + ", " + FIELD_WORLD_SIZES + ", " + FIELD_WORLD_X_POS + ", " 
                                    + FIELD_WORLD_Y_POS + ", " + FIELD_WORLD_FLIP 
                                    + " " + " FROM " + TABLE_TYPE.tableName
                                    + " WHERE " + FIELD_BOARD_ID + " = " + boardId + " AND diff_type = @diffCode" + " ;";
            
            statement.CommandText = queryWordsData;
            IDbDataParameter diffParam = statement.CreateParameter();
            diffParam.ParameterName = "@diffCode";
            diffParam.Value = diffType.diffCode;
            statement.Parameters.Add(diffParam);
            
            rs = statement.ExecuteReader();
            // Only the first matching row is read; with no match returnData stays null.
            if (rs.Read())
            {
                returnData = readBoardFromRs(rs);
            }
        }
        catch (Exception e)
        {
            objectGame.ReportError("DB_STATICS_GET_BOARD_DATA_FROM_ID", e);
            Debug.Log(GetType().Name + " DB_STATICS_GET_BOARD_DATA_FROM_ID DrawingId:" + boardId + "Error:" + e);
        }
        finally
        {	            
            // Each cleanup step has its own try so a failing close does not skip the later ones;
            // closing the connection also clears the statics object's lastConnection.
            try { if (rs != null) { rs.Close(); rs = null; } } catch (Exception) { }
            try { if (statement != null) { statement.Dispose(); statement = null; } } catch (Exception) { }
            try { databaseStatics.closeConnection(connection); } catch (Exception) { }
        }
        return returnData;
    }


    /// <summary>
    /// Counts the boards stored for one difficulty; it returns 0 on error as well as when there are
    /// none, so callers cannot tell the two apart.
    /// </summary>
    public int getBoardCount(ObjectDifficultyType diffType)
    {
        IDbConnection connection = null;
        IDbCommand statement = null;
        IDataReader rs = null;
        int returnCount = 0;
        try
        {
            connection = databaseStatics.openConnection(true);
            statement = connection.CreateCommand();
            
            string queryWordsData = "SELECT COUNT(*) FROM " + TABLE_TYPE.tableName
                + " WHERE diff_type = @diffCode ;";            
            statement.CommandText = queryWordsData;
            IDbDataParameter diffParam = statement.CreateParameter();
            diffParam.ParameterName = "@diffCode";
            diffParam.Value = diffType.diffCode;
            statement.Parameters.Add(diffParam);
            
            rs = statement.ExecuteReader();
            if (rs.Read())
            {
                returnCount = rs.GetInt32(0);
            }
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + " DB_STATICS_GET_BOARD_COUNT_OF_THEME - Error:" + e);
            objectGame.ReportError("DB_STATICS_GET_BOARD_COUNT_OF_THEME", e);
        }
        finally
        {	            
            try { if (rs != null) { rs.Close(); rs = null; } } catch (Exception) { }
            try { if (statement != null) { statement.Dispose(); statement = null; } } catch (Exception) { }
            try { databaseStatics.closeConnection(connection); } catch (Exception) { }
        }
        return returnCount;
    }
}
