/*
 * Opens the objectstatics.db SQLite file under the application's data folder, reads three text
 * columns of every row of static_element_def and logs each row, then closes the reader, the
 * command and the connection in that order.
 */
using UnityEngine;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Mono.Data.Sqlite;

public class DataBaseManager
{
    public DataBaseManager()
	{
	}



    void TestConnection()
    {
        string conn ="URI=file:" + Application.dataPath + "/config/objectstatics.db"; //Path to database.
        IDbConnection dbconn = new SqliteConnection(conn);
        dbconn.Open();

        IDbCommand dbcmd = dbconn.CreateCommand();
        string sql = "SELECT elem_name_key,lang_type, word_1 FROM static_element_def";
        dbcmd.CommandText = sql;
        IDataReader reader = dbcmd.ExecuteReader();

        // Each row becomes one log line; an empty table logs nothing.
        while(reader.Read())
        {
            string  elem_name_key= reader.GetString(0);
            string lang_type = reader.GetString(1);
            string word_1 = reader.GetString(2);
            Debug.Log("elem_name_key= " + elem_name_key +  "  lang_type =" + lang_type + "  word_1 ="+ word_1);
        }
        reader.Close();
        reader = null;
        dbcmd.Dispose();
        dbcmd = null;
        dbconn.Close();
        dbconn = null;
    }
	
}
