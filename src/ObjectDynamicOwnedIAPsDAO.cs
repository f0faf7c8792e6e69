/*
 * Keeps the set of owned in-app purchase items in the dynamic database as one item name per row.
 * setOwnedIaps replaces the whole set, resetOwnedIaps empties it, and getOwnedIaps reads it back
 * by mapping each name to an item type. isFeaturePurchased and isItemPurchased answer ownership
 * questions from a fresh getOwnedIaps read on each call. A debug switch can make ad removal count
 * as owned. Each data method opens and closes its own connection; createTable uses the caller's.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

public class ObjectDynamicOwnedIAPsDAO
{
    private readonly gameManagerScript objectGame;
    private readonly ObjectDatabaseDynamics databaseDynamics;

    public ObjectDynamicOwnedIAPsDAO(gameManagerScript objectGame, ObjectDatabaseDynamics databaseDynamics)
    {
        this.objectGame = objectGame;
        this.databaseDynamics = databaseDynamics;
    }

    /// <summary>
    /// No catch: a failing CREATE TABLE reaches the caller, and the connection stays open for the
    /// caller to close.
    /// </summary>
    public void createTable(IDbConnection conn)
    {
        String sqlQry = "CREATE TABLE " + ObjectDatabaseTableType.DYN_OWNED_IAPS.tableName + 
            " ( _id INTEGER PRIMARY KEY, iap_sku TEXT )";
        IDbCommand statement = conn.CreateCommand();
        statement.CommandText = sqlQry;
        statement.ExecuteNonQuery();
        statement.Dispose();
        statement = null;
    }

    /// <summary>
    /// Returns an empty list when the table is empty or a SQLite error occurs, never null.
    /// </summary>
    public List<ObjectIapPurchasableItemType> getOwnedIaps()
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;
        IDataReader dataReader = null;

        List<ObjectIapPurchasableItemType> ownedIaps =  new List<ObjectIapPurchasableItemType>();
        try
        {
            dbConnection = databaseDynamics.openConnection(true);
            dbCommand = dbConnection.CreateCommand();
            dbCommand.CommandText =
                "SELECT iap_sku FROM " + ObjectDatabaseTableType.DYN_OWNED_IAPS.tableName + " ; ";
            dataReader = dbCommand.ExecuteReader();
            while (dataReader.Read())
            {
                ObjectIapPurchasableItemType iapPurchItem = readFromRs(dataReader);
                // readFromRs yields null when the column cannot be read as a string, or when
                // fromName returns null; such rows are logged and skipped.
                if (iapPurchItem != null)
                {
                    ownedIaps.Add(iapPurchItem);
                } else
                {
                    Debug.Log("DB_OWNED_IAPS_NULL_ELEM");
                }
            }
        }
        catch (SqliteException e)
        {
            Debug.Log("DB_OWNED_IAPS_EXCEPT - " + e);
            objectGame.ReportError("DB_OWNED_IAPS_EXCEPT", e);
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
        return ownedIaps;
    }

    private ObjectIapPurchasableItemType readFromRs(IDataReader rs)
    {
        String iapSku;
        try
        {
            // The catch-all turns one unreadable row into null, so the loop in getOwnedIaps
            // continues with the next row.
            iapSku = rs.GetString(0);
        }
        catch
        {
            return null;
        }
        return ObjectIapPurchasableItemType.fromName(iapSku);
    }

    /// <summary>
    /// Deletes all rows, then inserts one row per non-null item. An empty list leaves the table
    /// empty, like resetOwnedIaps, and a repeated item becomes a repeated row. A null list throws
    /// in the foreach after the DELETE has already run, and that exception is caught and reported.
    /// </summary>
    public void setOwnedIaps(List<ObjectIapPurchasableItemType> purchasedItems)
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;
        
        try
        {
            dbConnection = databaseDynamics.openConnection(true);
            dbCommand = dbConnection.CreateCommand();

            dbCommand.CommandText = "DELETE FROM " + ObjectDatabaseTableType.DYN_OWNED_IAPS.tableName + " ; ";
            dbCommand.ExecuteNonQuery();

            foreach(ObjectIapPurchasableItemType itemType in  purchasedItems)
            {
                if (itemType == null)
                {
                    continue;
                }
                ValuePairs valuePairs = new ValuePairs();
                // The item's name is stored, and getOwnedIaps maps it back with fromName, so the
                // round trip depends on fromName accepting that name.
                valuePairs.put("iap_sku", itemType.name);
                // The single command is reused; each iteration replaces its CommandText before
                // executing.
                dbCommand.CommandText = "INSERT INTO " + ObjectDatabaseTableType.DYN_OWNED_IAPS.tableName +
                    " (" + valuePairs.getColumns() + ") " +
                    "VALUES (" + valuePairs.getValues() + ") ";
                dbCommand.ExecuteNonQuery();
            }
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + "DB_ERR_SET_OWNED_IAPS - " + e);
            objectGame.ReportError("DB_ERR_SET_OWNED_IAPS", e);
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

    public void resetOwnedIaps()
    {
        IDbConnection dbConnection = null;
        IDbCommand dbCommand = null;

        try
        {
            dbConnection = databaseDynamics.openConnection(true);
            dbCommand = dbConnection.CreateCommand();

            dbCommand.CommandText = "DELETE FROM " + ObjectDatabaseTableType.DYN_OWNED_IAPS.tableName + " ; ";
            dbCommand.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            Debug.Log(GetType().Name + "DYN_RESET_OWNED_IAPS_EXCEPT - " + e);
            objectGame.ReportError("DYN_RESET_OWNED_IAPS_EXCEPT", e);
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
    /// Owned items are checked first through containsFeature. The debug override only applies when
    /// the searched feature is REMOVE_ADS.
    /// </summary>
    public bool isFeaturePurchased(ObjectIapUnlockableFeatureType searchedFeatureType)
    {
        List<ObjectIapPurchasableItemType> ownedIaps = getOwnedIaps();
        foreach (ObjectIapPurchasableItemType itemType in ownedIaps)
        {
            if (itemType.containsFeature(searchedFeatureType))
            {
                return true;
            }
        }

        if (searchedFeatureType == ObjectIapUnlockableFeatureType.REMOVE_ADS && ObjectConfigDebug.is_FORCE_REMOVE_ADS())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The debug override is checked before reading the database, so a forced ad removal costs no
    /// query.
    /// </summary>
    public bool isItemPurchased(ObjectIapPurchasableItemType searchedItemType)
    {
        if (searchedItemType == ObjectIapPurchasableItemType.object_remove_ads_v1 && ObjectConfigDebug.is_FORCE_REMOVE_ADS())
        {
            return true;
        }
        
        List<ObjectIapPurchasableItemType> ownedIaps = getOwnedIaps();
        foreach (ObjectIapPurchasableItemType itemType in ownedIaps)
        {
            if (itemType == searchedItemType)
            {
                return true;
            }
        }

        return false;
    }
}
