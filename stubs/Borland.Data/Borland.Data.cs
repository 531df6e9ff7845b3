// Stand-in for the Borland Data Provider (BDP) host, which cannot be had here. It holds only the
// types and members that the provider in src/, the example and the tests use; the host itself
// (its connection, adapter and designer classes) is not rebuilt.
using System;
using System.Data;
using System.Text;
using Borland.Data.Schema;

namespace Borland.Data
{
    // The ProviderType codes of a schema table; 14 is a blob (text or image) column.
    public enum BdpType
    {
        Text = 14,
    }

    public enum BdpUpdateMode
    {
    }

    // The host's command as the resolver fills it and GetSchemaTable reads it: its text and its
    // parameters. Running it is the host's part, which is not rebuilt here.
    public class BdpCommand : IDbCommand
    {
        private readonly BdpParameterCollection parameters = new BdpParameterCollection();

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public IDataParameterCollection Parameters => parameters;
        public IDbDataParameter CreateParameter() => new BdpParameter();

        public IDbConnection Connection { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IDbTransaction Transaction { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int CommandTimeout { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public UpdateRowSource UpdatedRowSource { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public void Cancel() => throw new NotSupportedException();
        public void Prepare() => throw new NotSupportedException();
        public int ExecuteNonQuery() => throw new NotSupportedException();
        public IDataReader ExecuteReader() => throw new NotSupportedException();
        public IDataReader ExecuteReader(CommandBehavior behavior) => throw new NotSupportedException();
        public object ExecuteScalar() => throw new NotSupportedException();
        public void Dispose() { }
    }

    public class BdpParameter : IDbDataParameter
    {
        public string ParameterName { get; set; }
        public string SourceColumn { get; set; }
        public DataRowVersion SourceVersion { get; set; }
        public object Value { get; set; }
        public int Size { get; set; }
        public byte Precision { get; set; }
        public byte Scale { get; set; }

        /// <summary>
        /// DbType, Direction and IsNullable throw NotSupportedException in this stub, while an
        /// ADO.NET parameter of the host returns them like its other properties.
        /// </summary>
        public DbType DbType { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public ParameterDirection Direction { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public bool IsNullable => throw new NotSupportedException();
    }

    public class BdpParameterCollection : System.Collections.ArrayList, IDataParameterCollection
    {
        /// <summary>
        /// Lookups by parameter name throw in this stub, while an ADO.NET parameter collection
        /// finds the parameter of that name; only positional ArrayList access works here.
        /// </summary>
        public object this[string parameterName] { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public bool Contains(string parameterName) => throw new NotSupportedException();
        public int IndexOf(string parameterName) => throw new NotSupportedException();
        public void RemoveAt(string parameterName) => throw new NotSupportedException();
    }
}

namespace Borland.Data.Common
{
    public class BdpErrorCode
    {
        public const int Success = 0;
    }

    public enum CommandResultType
    {
        Success = 0,
    }

    public enum PrepareOptions
    {
        ForwardOnly = 0,
    }

    // Data type codes shared with the catalog SQL of the provider's metadata.
    public enum BdpDataType
    {
        Unknown = 0,
        AnsiString = 1,
        Boolean = 2,
        Int16 = 3,
        Int32 = 4,
        Double = 7,
        BDPDecimal = 8,
        Date = 9,
        Time = 10,
        DateTime = 11,
        Binary = 12,
        BDPBlob = 14,
    }

    public enum BdpSubType
    {
        None = 0,
    }

    public enum BdpBlobType
    {
        Image = 52,
        Text = 53,
    }

    public enum BdpIsolation
    {
        biReadCommitted = 1,
    }

    public interface ISQLConnection
    {
        int Connect(string database, string user, string password, string server);
        int Disconnect();
        ISQLCommand GetSQLCommand();
        ISQLMetaData GetMetaData();
        ISQLResolver GetResolver();
        int BeginTransaction();
        int Commit();
        int Rollback();
        int GetErrorMessage(ref StringBuilder message);
    }

    public interface ISQLCommand
    {
        int Prepare(string sql, short options);
        int SetParameter(int index, object value);
        int Execute(out ISQLCursor cursor, ref short columnCount);
        int GetRowsAffected(ref int rows);
        int GetErrorMessage(ref StringBuilder message);
        int Release();
    }

    public interface ISQLCursor
    {
        int Next();
        int GetColumnCount(ref short count);
        int GetColumnName(int ordinal, ref StringBuilder name);
        int GetColumnType(int ordinal, ref short type, ref short subType);
        int GetColumnTypeName(int ordinal, ref StringBuilder name);
        int GetColumnLength(int ordinal, ref int length);
        int GetIsNull(int ordinal, ref bool isNull);
        int GetString(int ordinal, ref StringBuilder value, ref int length);
        int GetShort(int ordinal, ref short value, ref int length);
        int GetLong(int ordinal, ref int value, ref int length);
        int GetDouble(int ordinal, ref double value, ref int length);
        int GetDecimalAsString(int ordinal, ref StringBuilder value, ref int length);
        int GetTimeStamp(int ordinal, ref DateTime value, ref int length);
        int GetBlobSize(int ordinal, ref long size);
        int GetBlob(int ordinal, ref byte[] value, ref int length);
        int Release();
    }
}

namespace Borland.Data.Schema
{
    public enum ColumnType
    {
        ctTable = 1,
    }

    [Flags]
    public enum IndexType
    {
        itPrimary = 1,
        itUnique = 2,
        itSecondary = 4,
    }

    public enum ObjectType
    {
        otCatalog,
        otDataType,
        otProcedure,
        otSchema,
        otTable,
        otUserdefinedType,
        otUser,
        otView,
    }

    public enum ProcedureType
    {
        ptProcedure = 1,
    }

    [Flags]
    public enum TableType
    {
        ttTable = 1,
        ttView = 2,
        ttSynonym = 4,
    }

    public enum MetaDataProps
    {
        mpUrlOptions,
        mpCatalogName,
        mpDBMSVersion,
        mpMaxBlobSize,
        mpMaxColumnInIndex,
        mpMaxCursorName,
        mpMaxHeight,
        mpMaxRows,
        mpObjectName,
        mpTableName,
        mpPostfixTableName,
        mpQuoteChar,
        mpQuotedTableName,
        mpSpecialTables,
        mpSupportedStmts,
        mpQuotedObjectName,
        mpQuoteObjects,
        mpSchemaName,
        mpSearchPattern,
        mpServerName,
        mpServerVersion,
        mpSupportedIsolation,
    }

    public interface ISQLMetaData
    {
        DataTable GetColumns(string tableName, string columnName, ColumnType columnType);
        DataTable GetIndices(string tableName, IndexType indexType);
        DataTable GetObjectList(ObjectType objectType);
        DataTable GetProcedureParams(string procName, string paramName);
        DataTable GetProcedures(string procName, ProcedureType procType);
        void GetProperty(MetaDataProps property, out object value);
        DataTable GetTables(string tableName, TableType tableType);
        void SetProperty(MetaDataProps property, object value);
        DataTable GetSchemaTable(IDataReader reader, IDbCommand schemaCommand);
    }

    public interface ISQLResolver
    {
        string GetDeleteSQL(IDbConnection conn, IDbCommand command, DataRowCollection columns, string tableName, BdpUpdateMode updateMode);
        string GetInsertSQL(IDbConnection conn, IDbCommand command, DataRowCollection columns, string tableName);
        string GetSelectSQL(IDbConnection conn, DataRowCollection columns, string tableName);
        string GetUpdateSQL(IDbConnection conn, IDbCommand command, DataRowCollection columns, string tableName, BdpUpdateMode updateMode);
        string[] ExcludeFilter { get; set; }
        string QuotePrefix { get; set; }
        string QuoteSuffix { get; set; }
        string[] ReadOnly { get; set; }
        DataRow Row { get; set; }
    }

    // Builds the empty tables that the metadata calls fill, with the columns and types they store.
    public static class BdpMetaDataHelper
    {
        private static DataTable Create(string name, params (string Name, Type Type)[] columns)
        {
            DataTable table = new DataTable(name);
            foreach (var column in columns)
                table.Columns.Add(column.Name, column.Type);
            return table;
        }

        public static DataTable CreateTableTable()
        {
            return Create("Tables", ("RecNo", typeof(int)), ("CatalogName", typeof(string)), ("SchemaName", typeof(string)),
                ("TableName", typeof(string)), ("TableType", typeof(int)));
        }

        public static DataTable CreateColumnTable()
        {
            return Create("Columns", ("RecNo", typeof(int)), ("CatalogName", typeof(string)), ("SchemaName", typeof(string)),
                ("TableName", typeof(string)), ("ColumnName", typeof(string)), ("ColumnPosition", typeof(short)),
                ("ColumnType", typeof(int)), ("ColumnDataType", typeof(short)), ("ColumnTypeName", typeof(string)),
                ("ColumnSubtype", typeof(short)), ("ColumnLength", typeof(int)), ("ColumnPrecision", typeof(int)),
                ("ColumnScale", typeof(short)), ("ColumnNullable", typeof(short)));
        }

        public static DataTable CreateIndexTable()
        {
            return Create("Indices", ("RecNo", typeof(int)), ("CatalogName", typeof(string)), ("SchemaName", typeof(string)),
                ("TableName", typeof(string)), ("IndexName", typeof(string)), ("ColumnName", typeof(string)),
                ("ColumnPosition", typeof(short)), ("PKeyName", typeof(string)), ("IndexType", typeof(short)),
                ("SortOrder", typeof(string)), ("Filter", typeof(string)));
        }

        public static DataTable CreateObjectTable()
        {
            return Create("Objects", ("RecNo", typeof(int)), ("SchemaName", typeof(string)), ("Category", typeof(string)),
                ("ObjectName", typeof(string)));
        }

        public static DataTable CreateProcedureTable()
        {
            return Create("Procedures", ("RecNo", typeof(int)), ("CatalogName", typeof(string)), ("SchemaName", typeof(string)),
                ("ProcName", typeof(string)), ("ProcType", typeof(int)), ("InParams", typeof(short)), ("OutParams", typeof(short)));
        }

        public static DataTable CreateProcedureParamsTable()
        {
            return Create("ProcedureParams", ("RecNo", typeof(int)), ("CatalogName", typeof(string)), ("SchemaName", typeof(string)),
                ("ProcName", typeof(string)), ("ParamName", typeof(string)), ("ParamPosition", typeof(short)),
                ("ParamType", typeof(short)), ("ParamDataType", typeof(short)), ("ParamSubtype", typeof(short)),
                ("ParamTypeName", typeof(string)), ("ParamPrecision", typeof(int)), ("ParamScale", typeof(short)),
                ("ParamLength", typeof(int)), ("ParamNullable", typeof(short)));
        }

        public static DataTable CreateSchemaTable()
        {
            return Create("SchemaTable", ("ColumnName", typeof(string)), ("ColumnOrdinal", typeof(int)), ("ColumnSize", typeof(int)),
                ("NumericPrecision", typeof(short)), ("NumericScale", typeof(short)), ("DataType", typeof(Type)),
                ("ProviderType", typeof(int)), ("IsLong", typeof(bool)), ("AllowDBNull", typeof(bool)),
                ("IsAutoIncrement", typeof(bool)), ("IsReadOnly", typeof(bool)), ("IsRowVersion", typeof(bool)),
                ("IsUnique", typeof(bool)), ("IsKeyColumn", typeof(bool)), ("BaseSchemaName", typeof(string)),
                ("BaseCatalogName", typeof(string)), ("BaseTableName", typeof(string)), ("BaseColumnName", typeof(string)),
                ("ProviderSubType", typeof(int)));
        }

        // The table a select reads: the first name after "from".
        public static string GetTableName(string commandText, CommandType commandType)
        {
            var match = System.Text.RegularExpressions.Regex.Match(commandText, @"\bfrom\s+([\w.""]+)",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return match.Success ? match.Groups[1].Value.Split('.')[^1].Trim('"') : commandText;
        }

        public static bool IsProjectedColumn(IDataReader reader, string columnName)
        {
            for (int i = 0; i < reader.FieldCount; i++)
                if (string.Equals(reader.GetName(i), columnName, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }
    }
}
