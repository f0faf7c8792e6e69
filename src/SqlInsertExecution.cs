/*
 * Defines how an insert runs for a table, given fields and a command.
 */
using System.Data;

public interface SqlInsertExecution {
    void execInsert(ObjectDatabaseTableType tableType, string[] fields, IDbCommand statement);
}
