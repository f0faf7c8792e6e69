/*
 * Stores named preferences in the dynamic database, with each name holding an integer value and a
 * text value side by side. setPrefValue writes both values at once by deleting any rows with that
 * name and inserting one new row, so a name normally has a single row. getPrefValueInt and
 * getPrefValueText each read one column back. They fall back to the caller's default when the name
 * is missing or an error occurs. Names and values are bound as command parameters rather than
 * placed in the SQL text.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

public class ObjectDynamicPrefsDAO
{
    private static readonly ObjectDatabaseTableType TABLE_TYPE = ObjectDatabaseTableType.DYN_PREFERENCES;

    private readonly gameManagerScript objectGame;
    private readonly ObjectDatabaseDynamics databaseDynamics;

    public ObjectDynamicPrefsDAO(gameManagerScript objectGame, ObjectDatabaseDynamics databaseDynamics)
    {
        this.objectGame = objectGame;
        this.databaseDynamics = databaseDynamics;
    }

    /// <summary>
    /// No catch: a failing CREATE TABLE reaches the caller, and the caller keeps ownership of the
    /// connection.
    /// </summary>
    public void createTable(IDbConnection conn)
    {
        String sqlQry = "CREATE TABLE " + TABLE_TYPE.tableName + 
            " (_id INTEGER PRIMARY KEY, pref_name TEXT, pref_value_int INTEGER, pref_value_text TEXT ) ";
        IDbCommand statement = conn.CreateCommand();
        statement.CommandText = sqlQry;
        statement.ExecuteNonQuery();
        statement.Dispose();
    }

    /// <summary>
    /// A null value is bound as an empty string. So setPrefValue("x", 3, null) stores "" in
    /// pref_value_text, and getPrefValueText("x", "d") later returns "" rather than "d".
    /// </summary>
    private static void addParameter(IDbCommand command, String name, object value)
    {
        IDbDataParameter parameter = command.CreateParameter();
        parameter.ParameterName = name;
        parameter.Value = value ?? "";
        command.Parameters.Add(parameter);
    }

    /// <summary>
    /// Both columns are always overwritten. Updating only the integer still replaces the stored
    /// text with prefValText, or with "" if that is null.
    /// </summary>
    public void setPrefValue(String prefName, System.Int64 prefValInt, String prefValText)
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;

        try
        {
            dbConnection = databaseDynamics.openConnection(true);
            dbCommand = dbConnection.CreateCommand();
            dbCommand.CommandText = "DELETE FROM " + TABLE_TYPE.tableName +
                " WHERE pref_name = @prefName ; ";
            // @prefName stays in the command's Parameters collection and is reused by the INSERT
            // below, which is why it is added only once.
            addParameter(dbCommand, "@prefName", prefName);
            dbCommand.ExecuteNonQuery();

            // If the DELETE succeeded and this INSERT fails, the name has no row left, and both
            // getters return their defaults.
            dbCommand.CommandText = "INSERT INTO " + TABLE_TYPE.tableName +
                " ( pref_name, pref_value_int, pref_value_text ) " +
                "VALUES ( @prefName, @prefValInt, @prefValText ); ";
            addParameter(dbCommand, "@prefValInt", prefValInt);
            addParameter(dbCommand, "@prefValText", prefValText);
            dbCommand.ExecuteNonQuery();
        }
        catch (Exception e)
        {   
            Debug.Log("DB_PREFS_SET_VALUE_EXCEPT " + e);
            objectGame.ReportError("DB_PREFS_SET_VALUE_EXCEPT", e);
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
    /// Returns defaultVal when no row matches or any exception occurs. If several rows share the
    /// name, only the first one read is used.
    /// </summary>
    public System.Int64 getPrefValueInt(String prefName, System.Int64 defaultVal)
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;
        IDataReader dataReader = null;
        System.Int64 val = defaultVal;
        try
        {
            dbConnection = databaseDynamics.openConnection(true);
            dbCommand = dbConnection.CreateCommand();
            dbCommand.CommandText =
                "SELECT pref_value_int " +
                " FROM " + TABLE_TYPE.tableName +
                " WHERE pref_name = @prefName ; ";
            addParameter(dbCommand, "@prefName", prefName);
            dataReader = dbCommand.ExecuteReader();
            if (dataReader.Read())
            {
                // GetInt64 matches the Int64 that setPrefValue binds for pref_value_int.
                val = dataReader.GetInt64(0);
            }
        }
        catch (Exception e)
        {
            Debug.Log("DB_PREFS_GET_INT_EXCEPT " + e);
            objectGame.ReportError("DB_PREFS_GET_INT_EXCEPT", e);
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
        return val;
    }

    /// <summary>
    /// Returns defaultVal only when the name is missing or an error occurs; a row whose text was
    /// written from null yields "".
    /// </summary>
    public String getPrefValueText(String prefName, String defaultVal)
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;
        IDataReader dataReader = null;
        String val = defaultVal;
        try
        {
            dbConnection = databaseDynamics.openConnection(true);
            dbCommand = dbConnection.CreateCommand();
            dbCommand.CommandText =
                "SELECT pref_value_text " +
                " FROM " + TABLE_TYPE.tableName +
                " WHERE pref_name = @prefName ; ";
            addParameter(dbCommand, "@prefName", prefName);
            dataReader = dbCommand.ExecuteReader();
            if (dataReader.Read())
            {
                // GetString would throw on a NULL column. setPrefValue never stores NULL text,
                // because addParameter replaces null with "".
                val = dataReader.GetString(0);
            }
        }
        catch (Exception e)
        {
            Debug.Log("DB_PREFS_GET_TEXT_EXCEPT " + e);
            objectGame.ReportError("DB_PREFS_GET_TEXT_EXCEPT", e);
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
        return val;
    }
}
