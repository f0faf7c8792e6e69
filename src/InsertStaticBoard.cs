/*
 * Turns one parsed CSV line of the static board definitions into an INSERT on the table named by
 * the given table type, using the command object the caller passes in. The nine fields are read by
 * position and collected as column and value pairs in a ValuePairs, whose column and value lists
 * form the statement text. SQLite errors are logged and passed to the game manager's error
 * reporting rather than thrown.
 */
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

internal class InsertStaticBoard : SqlInsertExecution
{
    void SqlInsertExecution.execInsert(ObjectDatabaseTableType tableType, string[] fields, IDbCommand statement)
    {
        gameManagerScript objectGame = gameManagerScript.objectGame;
        ValuePairs vp = new ValuePairs();

        // Field 0 must be an integer; int.Parse throws here, outside the try, so a bad board id is
        // not caught by the SqliteException handler below and reaches the caller.
        int boardIdVal = int.Parse(fields[0]);
        string diffTypeId = fields[1];
        string targetElementsVal = fields[2];
        string worldElementsVal = fields[3];
        string worldRotationsVal = fields[4];
        string worldSizesVal = fields[5];
        string worldXposVal = fields[6];
        string worldYposVal = fields[7];
        string worldFlipVal = fields[8];

        vp.put(ObjectStaticBoardDefDAO.FIELD_BOARD_ID, boardIdVal);
        vp.put(ObjectStaticBoardDefDAO.FIELD_DIFF_TYPE, diffTypeId);
        vp.put(ObjectStaticBoardDefDAO.FIELD_TARGET_ELEM, targetElementsVal);
        vp.put(ObjectStaticBoardDefDAO.FIELD_WORLD_ELEMS, worldElementsVal);
        vp.put(ObjectStaticBoardDefDAO.FIELD_WORLD_ROT, worldRotationsVal);
        vp.put(ObjectStaticBoardDefDAO.FIELD_WORLD_SIZES, worldSizesVal);
        vp.put(ObjectStaticBoardDefDAO.FIELD_WORLD_X_POS, worldXposVal);
        vp.put(ObjectStaticBoardDefDAO.FIELD_WORLD_Y_POS, worldYposVal);
        vp.put(ObjectStaticBoardDefDAO.FIELD_WORLD_FLIP, worldFlipVal);
        try
        {
            // do not specify index field because sqlite does it for us and crashes if 
            // we add it on BINDING...
            statement.CommandText = "INSERT INTO " + tableType.tableName 
                                                    + " (" + vp.getColumns() + ") "
                                                    + "VALUES (" + vp.getValues() +") ";
            statement.ExecuteNonQuery();
            
        }
        catch (SqliteException e)
        {
            Debug.Log(GetType().Name + " DB_ERR_POPULATE_STATIC_TABLE  - DB:" + tableType.tableName + " Error:" + e);
            objectGame.ReportError("DB_ERR_POPULATE_STATIC_TABLE", e);
        }
    }
}
