/*
 * Creates, fills and queries the static element definition table, whose rows are keyed by element
 * id and language and carry a name key and three words. createTable runs the CREATE and then loads
 * the CSV asset through ObjectDatabaseConfig.populateTable and InsertStaticElements on the same
 * command. The two lookups each open a connection on ObjectDatabaseStatics, read with a data
 * reader and close reader, command and connection in a finally block; errors are reported to the
 * game manager and the lookups return an empty list or null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

public class ObjectStaticElementDefDAO
{
    internal const string FIELD_ID = "_id";
    internal const string FIELD_ELEM_ID = "elem_id";
    internal const string FIELD_ELEM_NAME_KEY = "elem_name_key";
    internal const string FIELD_LANG_TYPE = "lang_type";
    internal const string FIELD_WORD1 = "word_1";
    internal const string FIELD_WORD2 = "word_2";
    internal const string FIELD_WORD3 = "word_3";

    private readonly gameManagerScript objectGame;
    private readonly ObjectDatabaseStatics databaseStatics;
    
    private static readonly ObjectDatabaseTableType TABLE_TYPE = ObjectDatabaseTableType.STATIC_ELEMENT_DEF;
    
    public ObjectStaticElementDefDAO(gameManagerScript objectGame, ObjectDatabaseStatics databaseStatics)
    {
        this.objectGame = objectGame;
        this.databaseStatics = databaseStatics;
    }

    public void createTable(IDbConnection conn)
    {
        string createStatement = "CREATE TABLE " + TABLE_TYPE.tableName + " ("
                                 + FIELD_ID + " INTEGER PRIMARY KEY, "
                                 + FIELD_ELEM_ID + " INTEGER NOT NULL , "
                                 + FIELD_ELEM_NAME_KEY + " TEXT, "
                                 + FIELD_LANG_TYPE + " TEXT, "
                                 + FIELD_WORD1 + " TEXT, " 
                                 + FIELD_WORD2 + " TEXT, "
                                 + FIELD_WORD3 + " TEXT " 
                                 + ")";

        IDbCommand statement = conn.CreateCommand();
        statement.CommandText = createStatement;
        statement.ExecuteNonQuery();

        ObjectDatabaseConfig.populateTable(statement, TABLE_TYPE, new InsertStaticElements());
        statement.Dispose();
        statement = null;
    }

    /// <summary>
    /// Consumes the whole reader. The first row fixes the element id and name key of the result,
    /// and every row, including the first, adds one ObjectLanguageElemStrings for its language.
    /// With no rows it returns null. Columns follow getElementData's SELECT order.
    /// </summary>
    private ObjectStaticElementRawData readLangElementFromRs(IDataReader rs)
    {
        ObjectStaticElementRawData loadedData = null;

        while (rs.Read())
        {
            int elemIdColumn = rs.GetInt32(0);
            string elemStingKey = rs.GetString(1);
            if (loadedData == null)
            {
                loadedData = new ObjectStaticElementRawData(elemIdColumn, elemStingKey);
            }
            ObjectLanguageType langType = ObjectLanguageType.fromName(rs.GetString(2));
            string word1 = rs.GetString(3);
            string word2 = rs.GetString(4);
            string word3 = rs.GetString(5);

            ObjectLanguageElemStrings elemString = new ObjectLanguageElemStrings(elemIdColumn, langType, word1, word2, word3);
            loadedData.elemStrings.Add(elemString);
        }
        return loadedData;
    }

    
    /// <summary>
    /// Builds a list of element names for one language in which the list index is the element id
    /// minus one.
    /// </summary>
    public List<string> getElementNameList(ObjectLanguageType lang_type)
    {
        IDbConnection connection = null;
        IDbCommand statement = null;
        IDataReader rs = null;
        List<string> returnListWords = new List<string>();
        try
        {
            connection = databaseStatics.openConnection(true);
            statement = connection.CreateCommand();

            string queryWordsData = "SELECT " + FIELD_ELEM_ID + ", " + FIELD_WORD1 
                                              + " FROM " + TABLE_TYPE.tableName
                                              + " WHERE " + FIELD_LANG_TYPE + " = @langCode" 
                                              + " ORDER BY "     + FIELD_ELEM_ID + ";";
            statement.CommandText = queryWordsData;
            IDbDataParameter langParam = statement.CreateParameter();
            langParam.ParameterName = "@langCode";
            langParam.Value = lang_type.langCode;
            statement.Parameters.Add(langParam);
            rs = statement.ExecuteReader();
            
            string elementName = string.Empty;
            while (rs.Read())
            {
                int loadElemId = rs.GetInt32(0);
                // Rows arrive sorted by element id, and a row is kept only when its id equals the
                // current count plus one: ids 1, 2, 2, 3 give three names, while a gap such as 1,
                // 3 stops the list at one entry since no later id can match.
                if (returnListWords.Count == loadElemId - 1)
                {
                    elementName = rs.GetString(1);
                    // Keeps the text after the first space of word_1, so "a cat" gives "cat"; with
                    // no space IndexOf returns -1 and the whole word is kept.
                    elementName = elementName.Substring(elementName.IndexOf(" ") +1);
                    returnListWords.Add(elementName);
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + " DB_STATICS_GET_ELEMENT_DATA_FROM_ID lang: " + lang_type.langCode + " Error:" + e);
            objectGame.ReportError("DB_STATICS_GET_ELEMENT_DATA_FROM_ID", e);
        }
        finally
        {	            
            // Each close has its own try so one failure does not skip the rest.
            try { if (rs != null) { rs.Close(); rs = null; } } catch (Exception) { }
            try { if (statement != null) { statement.Dispose(); statement = null; } } catch (Exception) { }
            try { databaseStatics.closeConnection(connection); } catch (Exception) { }
        }
        return returnListWords;
    }


    /// <summary>
    /// Returns all language rows of one element, or null when the id is unknown or the query fails.
    /// </summary>
    public ObjectStaticElementRawData getElementData(int elemId)
    {
        IDbConnection connection = null;
        IDbCommand statement = null;
        IDataReader rs = null;
        ObjectStaticElementRawData returnLoadedText = null;
        try
        {
            connection = databaseStatics.openConnection(true);
            statement = connection.CreateCommand();
            
            
            // Column order here must match the positions readLangElementFromRs reads.
            string queryWordsData = "SELECT " + FIELD_ELEM_ID + ", " + FIELD_ELEM_NAME_KEY + ", " + FIELD_LANG_TYPE + ", " + FIELD_WORD1 + ", " 
                                    + FIELD_WORD2 + ", " + FIELD_WORD3
                                    + " " + " FROM " + TABLE_TYPE.tableName
                                    + " WHERE " + FIELD_ELEM_ID + " = " + elemId + " ;";
            statement.CommandText = queryWordsData;
            rs = statement.ExecuteReader();
            // The reader is handed over whole; readLangElementFromRs advances it itself, so no
            // Read call is made here.
            returnLoadedText = readLangElementFromRs(rs);
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + " DB_STATICS_GET_ELEMENT_DATA_FROM_ID ElemId: " + elemId + " Error:" + e);
            objectGame.ReportError("DB_STATICS_GET_ELEMENT_DATA_FROM_ID", e);
        }
        finally
        {	            
            try { if (rs != null) { rs.Close(); rs = null; } } catch (Exception) { }
            try { if (statement != null) { statement.Dispose(); statement = null; } } catch (Exception) { }
            try { databaseStatics.closeConnection(connection); } catch (Exception) { }
        }
        return returnLoadedText;
    }
}
