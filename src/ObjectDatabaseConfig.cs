/*
 * Static helpers shared by the database classes: splitting a semicolon-separated line, refilling a
 * static table from a text asset, deleting a database file and building its SQLite connection
 * string. populateTable empties the table, loads the asset named by the table type from
 * Resources/Configs, and hands each line with the expected field count to the given
 * SqlInsertExecution, which runs its insert on the same command.
 */
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

public class ObjectDatabaseConfig
{
    public ObjectDatabaseConfig()
    {
    }

    public static string[] splitCSV(string line)
    {
        if (line == null) 
        {
            return null;
        }
        return line.Split(';');
    }

    /************************** Populate Statics only ***************************/
    public static void populateTable(IDbCommand statement, ObjectDatabaseTableType tableType, SqlInsertExecution dbInsert)
    {
        // delete any data in the tables
        string deleteDataTable = "DELETE FROM " + tableType.tableName + " ; ";
        statement.CommandText = deleteDataTable;
        statement.ExecuteNonQuery();
        
        TextAsset textAsset = (TextAsset)Resources.Load("Configs/" + tableType.sourceFilename, typeof(TextAsset));

        // Splits on newline only; empty lines are skipped but still counted, so logged line
        // numbers stay zero-based positions in the asset.
        string[] allLines = textAsset.text.Split("\n"[0]);
        Debug.Log("Line Num: " + allLines.Length); 
        
        int line = 0;
        foreach (string current in allLines)
        {
            if (current.Length <= 0)
            {
                line++;
                continue;
            }

            string[] currFields = splitCSV(current);
            // A line whose field count differs from the table type's csvNumFields is only logged,
            // so it is dropped without stopping the load.
            if (currFields == null || currFields.Length != tableType.csvNumFields)
            {
                Debug.Log("ObjectDatabaseConfig.populateTable POPULATE_STATIC_FIELDS_ERROR populateTable["+ tableType +"] - Invalid number of fields! Line: " + line + " Expected[" + tableType.csvNumFields + "] Found[" + currFields.Length + "]");
            }
            else
            {
                dbInsert.execInsert(tableType, currFields, statement);
            }
            line++;
        }
    }
    public static void deleteDatabase(string databaseName)
    {
        try
        {
            string filename = Application.persistentDataPath + "/" + databaseName;
            // see if we have to delete first
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
        }
        catch (Exception e)
        {
            Debug.Log("ObjectDatabaseConfig.deleteDatabase ERROR_DELETING_DB - Db: " + databaseName + " Error:" + e);
        }
    }

    public static string getDatabasePath(string database)
    {
        return "URI=file:" + Application.persistentDataPath + "/" + database;
    }
}
