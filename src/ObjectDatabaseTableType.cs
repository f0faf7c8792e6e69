/// <summary>
/// Describes the database tables as a fixed set of static instances, each with a table name and,
/// for some, a source file name and an expected CSV field count. The private constructors mean no
/// other instances exist. The one-argument constructor leaves sourceFilename null and the field
/// count zero. isStatic is true only when a source file name is set. So DYN_ELEMENT_AVAILABLE
/// counts as static despite its prefix, with 4 fields, while the other DYN_ entries do not.
/// </summary>
public class ObjectDatabaseTableType
{
    public readonly string tableName;
    public readonly string sourceFilename;
    public readonly int csvNumFields;
    
    public static readonly ObjectDatabaseTableType STATIC_DB_VERSION = new ObjectDatabaseTableType("static_db_ver", "static_version", 1);
    public static readonly ObjectDatabaseTableType STATIC_BOARD_DEF = new ObjectDatabaseTableType("static_board_def", "boardsraw", 9);
    public static readonly ObjectDatabaseTableType STATIC_ELEMENT_DEF = new ObjectDatabaseTableType("static_element_def", "elementsraw", 6);

    public static readonly ObjectDatabaseTableType DYN_SAVE_HEADER = new ObjectDatabaseTableType("save_header");
    public static readonly ObjectDatabaseTableType DYN_SAVE_ELEMENT = new ObjectDatabaseTableType("save_element");

    public static readonly ObjectDatabaseTableType DYN_OWNED_IAPS = new ObjectDatabaseTableType("owned_iap");

    public static readonly ObjectDatabaseTableType DYN_DB_VERSION = new ObjectDatabaseTableType("dynamic_db_ver");

    public static readonly ObjectDatabaseTableType DYN_PREFERENCES = new ObjectDatabaseTableType("preferences");

    public static readonly ObjectDatabaseTableType DYN_ELEMENT_AVAILABLE = new ObjectDatabaseTableType("save_element_available", "base_element_availability", 4);

    private ObjectDatabaseTableType(string tableName, string sourceFilename, int csvNumFields)
    {
        this.tableName = tableName;
        this.sourceFilename = sourceFilename;
        this.csvNumFields = csvNumFields;
    }

    private ObjectDatabaseTableType(string tableName)
    {
        this.tableName = tableName;
        this.sourceFilename = null;
        this.csvNumFields = 0;
    }

    public bool isStatic()
    {
        return sourceFilename != null;
    }
}
