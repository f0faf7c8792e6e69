/*
 * Turns one parsed CSV line of the static element definitions (id, name key, language and three
 * words) into an INSERT on the table named by the given table type, through the command object the
 * caller passes in. The values go through a ValuePairs to form the column and value lists, and
 * only a SqliteException is caught, logged and reported to the game manager.
 */
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

internal class InsertStaticElements : SqlInsertExecution
{
    void SqlInsertExecution.execInsert(ObjectDatabaseTableType tableType, string[] fields, IDbCommand statement)
    {
        gameManagerScript objectGame = gameManagerScript.objectGame;
        ValuePairs vp = new ValuePairs();

        // Only this first field is converted; a non-numeric id throws before the try block and
        // reaches the caller.
        int elemIdVal = int.Parse(fields[0]);
        string elemNameVal = fields[1];
        string langTypeVal = fields[2];
        string word1Val = fields[3];
        string word2Val = fields[4];
        string word3Val = fields[5];

        vp.put(ObjectStaticElementDefDAO.FIELD_ELEM_ID, elemIdVal);
        vp.put(ObjectStaticElementDefDAO.FIELD_ELEM_NAME_KEY, elemNameVal);
        vp.put(ObjectStaticElementDefDAO.FIELD_LANG_TYPE, langTypeVal);
        vp.put(ObjectStaticElementDefDAO.FIELD_WORD1, word1Val);
        vp.put(ObjectStaticElementDefDAO.FIELD_WORD2, word2Val);
        vp.put(ObjectStaticElementDefDAO.FIELD_WORD3, word3Val);
        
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
            Debug.Log(GetType().Name + " DB_ERR_POPULATE_STATIC_TABLE - DB:" + tableType.tableName + " Error:" + e);
            objectGame.ReportError("DB_ERR_POPULATE_STATIC_TABLE", e);
        }
    }
}
