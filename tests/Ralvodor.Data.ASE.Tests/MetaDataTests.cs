/*
 * Tests the provider's schema queries against one shared database. Catalog builds user types,
 * groups, users, two tables with indexes, two views and two procedures through plain statements,
 * and MetaDataTests checks what ISQLMetaData returns for each kind of object. The catalog sits in
 * a static field, so it is built by whichever test constructor runs first and reused by every
 * later test instance. Each test takes a metadata object and clears its schema filter. Names and
 * Row read one column of a result table as strings, or pick the single row holding a value.
 */
using System.Data;
using Borland.Data.Schema;
using Xunit;
using static Ralvodor.Data.ASE.Tests.ServerFixture;

namespace Ralvodor.Data.ASE.Tests;

// One database with two or more objects of each kind, created through the provider.
public class Catalog
{
    /// <summary>
    /// Stays open for the whole run; every metadata query goes through it, so the database it
    /// switched to is the one described.
    /// </summary>
    public readonly ASEConnection Connection;
    public readonly string Database;

    public Catalog(ServerFixture server)
    {
        Connection = server.NewDatabase();
        // Read back from the server so PropertiesAndSchemaFilter can compare it with
        // mpCatalogName.
        Database = Utils.GetStringProperty(Connection, "select db_name()");
        // Order matters: the types must exist before customer uses amount and ssn, the groups
        // before a user is added to one, and the tables before the views and procedures that
        // select from them.
        foreach (string sql in new[]
        {
            "sp_addtype ssn, 'varchar(11)'",
            "sp_addtype amount, 'numeric(12,2)'",
            "sp_addgroup staff",
            "sp_addgroup guests",
            "sp_adduser alice, alice, staff",
            "sp_adduser bob",
            "create table customer (id int identity, name varchar(30), born date null, balance amount null, " +
                "code ssn null, note text null, primary key (id))",
            "create unique index customer_name on customer (name)",
            "create index customer_born on customer (born desc)",
            "create table orders (id int, customer_id int, total numeric(10,2), constraint orders_pk primary key (id))",
            "create index orders_customer on orders (customer_id)",
            "create view big_orders as select * from orders where total > 100",
            "create view customer_names as select name from customer",
            "create procedure add_order @customer int, @total numeric(10,2), @id int output as insert into orders values (@id, @customer, @total)",
            "create procedure count_orders (@customer int) as select count(*) from orders where customer_id = @customer",
        })
            Exec(Connection, sql);
    }
}

[Collection("server")]
public class MetaDataTests
{
    /// <summary>
    /// Filled lazily with ??=, so the catalog and its database are created once per test process
    /// rather than once per test; this leans on the "server" collection running its tests one at a
    /// time.
    /// </summary>
    private static Catalog catalog;
    private readonly ISQLMetaData metaData;

    public MetaDataTests(ServerFixture server)
    {
        catalog ??= new Catalog(server);
        metaData = catalog.Connection.GetMetaData();
        // Clears any schema filter an earlier test set, in case GetMetaData hands back the same
        // object.
        metaData.SetProperty(MetaDataProps.mpSchemaName, null);
    }

    /// <summary>
    /// The `as string` cast yields null for DBNull instead of throwing.
    /// </summary>
    private static string[] Names(DataTable table, string column) =>
        table.Rows.Cast<DataRow>().Select(r => r[column] as string).ToArray();

    /// <summary>
    /// Single throws unless exactly one row matches, so a missing or duplicated name fails the
    /// test.
    /// </summary>
    private static DataRow Row(DataTable table, string column, string value) =>
        table.Rows.Cast<DataRow>().Single(r => (string)r[column] == value);

    [Fact]
    public void GetTablesListsByTypeAndPattern()
    {
        // Results are compared as ordered arrays, so these checks also require name order.
        Assert.Equal(new[] { "customer", "orders" }, Names(metaData.GetTables("%", TableType.ttTable), "TableName"));
        Assert.Equal(new[] { "big_orders", "customer_names" }, Names(metaData.GetTables("%", TableType.ttView), "TableName"));
        // Type flags combine as a mask: "cust%" over tables and views matches one of each.
        Assert.Equal(new[] { "customer", "customer_names" },
            Names(metaData.GetTables("cust%", TableType.ttTable | TableType.ttView), "TableName"));
        // An empty pattern with the synonym type must still include the system table sysobjects.
        Assert.Contains("sysobjects", Names(metaData.GetTables("", TableType.ttSynonym), "TableName"));
        // Tables created by the connecting login report dbo as their schema.
        Assert.Equal("dbo", metaData.GetTables("orders", TableType.ttTable).Rows[0]["SchemaName"]);
    }

    [Fact]
    public void GetTablesRejectsTypesOutsideTheMask()
    {
        // Both an empty mask and one carrying an unknown bit must throw rather than return an
        // empty table.
        Assert.Throws<NotSupportedException>(() => metaData.GetTables("%", 0));
        Assert.Throws<NotSupportedException>(() => metaData.GetTables("%", TableType.ttTable | (TableType)8));
    }

    [Fact]
    public void GetColumnsDescribesEachColumn()
    {
        DataTable columns = metaData.GetColumns("customer", null, ColumnType.ctTable);
        Assert.Equal(new[] { "id", "name", "born", "balance", "code", "note" }, Names(columns, "ColumnName"));
        // Each tuple is type code, declared type name, length, precision, scale, nullable as 0 or
        // 1, and subtype. User types keep their own names, so balance reports amount with the
        // numeric(12,2) figures of length 12, precision 12 and scale 2. The text column reports
        // length 16 and subtype 53.
        var expected = new (string Name, short Type, string TypeName, int Length, int Precision, short Scale, short Nullable, short SubType)[]
        {
            ("id", 4, "int", 4, 0, 0, 0, 0),
            ("name", 1, "varchar", 30, 30, 0, 0, 0),
            ("born", 9, "date", 8, 0, 0, 1, 0),
            ("balance", 8, "amount", 12, 12, 2, 1, 0),
            ("code", 1, "ssn", 11, 11, 0, 1, 0),
            ("note", 14, "text", 16, 0, 0, 1, 53),
        };
        foreach (var column in expected)
        {
            DataRow row = Row(columns, "ColumnName", column.Name);
            // Comparing whole tuples puts every mismatched field in one failure message.
            Assert.Equal(column, (column.Name, (short)row["ColumnDataType"], (string)row["ColumnTypeName"], (int)row["ColumnLength"],
                (int)row["ColumnPrecision"], (short)row["ColumnScale"], (short)row["ColumnNullable"], (short)row["ColumnSubtype"]));
        }
        // The second argument filters column names within the table by pattern.
        Assert.Equal(new[] { "total" }, Names(metaData.GetColumns("orders", "tot%", ColumnType.ctTable), "ColumnName"));
    }

    [Fact]
    public void GetIndicesSelectsByIndexType()
    {
        DataTable primary = metaData.GetIndices("%", IndexType.itPrimary);
        // One row per index column: each table has a one-column primary key on id, and for those
        // rows IndexName equals PKeyName.
        Assert.Equal(new[] { "id", "id" }, Names(primary, "ColumnName"));
        Assert.All(primary.Rows.Cast<DataRow>(), r => Assert.Equal(r["IndexName"], r["PKeyName"]));

        DataTable unique = metaData.GetIndices("customer", IndexType.itUnique);
        Assert.Contains("customer_name", Names(unique, "IndexName"));
        Assert.DoesNotContain("customer_born", Names(unique, "IndexName"));

        // Of customer's indexes only customer_born is neither primary nor unique; its descending
        // order shows as "D", and its PKeyName is blank padding that trims to empty.
        DataTable secondary = metaData.GetIndices("customer", IndexType.itSecondary);
        Assert.Equal(new[] { "customer_born" }, Names(secondary, "IndexName"));
        Assert.Equal(("born", "D", ""), ((string)secondary.Rows[0]["ColumnName"], (string)secondary.Rows[0]["SortOrder"],
            ((string)secondary.Rows[0]["PKeyName"]).Trim()));

        // The two primary keys count as unique, so the mask yields them plus customer_name,
        // customer_born and orders_customer: 5 rows.
        Assert.Equal(5, metaData.GetIndices("%", IndexType.itUnique | IndexType.itSecondary).Rows.Count);
    }

    [Fact]
    public void GetObjectListListsEachKind()
    {
        Assert.Contains("master", Names(metaData.GetObjectList(ObjectType.otCatalog), "ObjectName"));
        Assert.Contains("varchar", Names(metaData.GetObjectList(ObjectType.otDataType), "ObjectName"));
        Assert.Equal(new[] { "add_order", "count_orders" }, Names(metaData.GetObjectList(ObjectType.otProcedure), "ObjectName"));
        // Schemas are the groups, including the built-in public, not the users.
        Assert.Equal(new[] { "guests", "public", "staff" }, Names(metaData.GetObjectList(ObjectType.otSchema), "ObjectName"));
        // Tables are listed with the system tables.
        Assert.Equal(new[] { "customer", "orders", "syscolumns" }, Names(metaData.GetObjectList(ObjectType.otTable), "ObjectName")[..3]);
        // Only the types added with sp_addtype are listed as user-defined.
        Assert.Equal(new[] { "amount", "ssn" }, Names(metaData.GetObjectList(ObjectType.otUserdefinedType), "ObjectName"));
        // The owner dbo is listed alongside the two added users.
        Assert.Equal(new[] { "alice", "bob", "dbo" }, Names(metaData.GetObjectList(ObjectType.otUser), "ObjectName"));
        Assert.Equal(new[] { "big_orders", "customer_names" }, Names(metaData.GetObjectList(ObjectType.otView), "ObjectName"));
        // Schema rows carry no SchemaName; DBNull reads as null through the cast.
        Assert.Null(metaData.GetObjectList(ObjectType.otSchema).Rows[0]["SchemaName"] as string);
        // An enum value the provider does not know must throw.
        Assert.Throws<NotSupportedException>(() => metaData.GetObjectList((ObjectType)99));
    }

    [Fact]
    public void GetProceduresCountsParameters()
    {
        DataTable procedures = metaData.GetProcedures("%", ProcedureType.ptProcedure);
        Assert.Equal(new[] { "add_order", "count_orders" }, Names(procedures, "ProcName"));
        // Rows follow name order, so Rows[0] is add_order. It counts 3 inputs although one of its
        // three parameters is output, so the output parameter is counted in both.
        Assert.Equal(((short)3, (short)1), ((short)procedures.Rows[0]["InParams"], (short)procedures.Rows[0]["OutParams"]));
        Assert.Equal(((short)1, (short)0), ((short)procedures.Rows[1]["InParams"], (short)procedures.Rows[1]["OutParams"]));
        // A procedure type value the provider does not handle must throw.
        Assert.Throws<NotSupportedException>(() => metaData.GetProcedures("%", (ProcedureType)2));
    }

    [Fact]
    public void GetProcedureParamsGivesInputAndOutput()
    {
        // A null second argument lists every parameter, in declaration order.
        DataTable parameters = metaData.GetProcedureParams("add_order", null);
        Assert.Equal(new[] { "@customer", "@total", "@id" }, Names(parameters, "ParamName"));
        DataRow total = Row(parameters, "ParamName", "@total");
        // The input @total gives ParamType 1, with precision and scale taken from numeric(10,2).
        Assert.Equal(((short)1, (short)8, "numeric", 10, (short)2), ((short)total["ParamType"], (short)total["ParamDataType"],
            (string)total["ParamTypeName"], (int)total["ParamPrecision"], (short)total["ParamScale"]));
        Assert.Equal((short)3, Row(parameters, "ParamName", "@id")["ParamType"]);
    }

    [Fact]
    public void PropertiesAndSchemaFilter()
    {
        object value;
        metaData.GetProperty(MetaDataProps.mpCatalogName, out value);
        // mpCatalogName must equal the db_name() the server reported.
        Assert.Equal(catalog.Database, value);
        metaData.GetProperty(MetaDataProps.mpDBMSVersion, out value);
        Assert.Contains("Adaptive Server", (string)value);

        // Filtering by a user who owns nothing empties both the table and procedure lists;
        // switching to dbo brings back both tables.
        metaData.SetProperty(MetaDataProps.mpSchemaName, "alice");
        Assert.Empty(metaData.GetTables("%", TableType.ttTable).Rows);
        Assert.Empty(metaData.GetObjectList(ObjectType.otProcedure).Rows);
        metaData.SetProperty(MetaDataProps.mpSchemaName, "dbo");
        Assert.Equal(2, metaData.GetTables("%", TableType.ttTable).Rows.Count);
        // A name that is no user falls back to the objects of the current user.
        metaData.SetProperty(MetaDataProps.mpSchemaName, "nobody");
        // orders has three columns, id, customer_id and total, so Count is 3 and the check
        // compares 3 - 1 with 2.
        Assert.Equal(2, metaData.GetColumns("orders", "%", ColumnType.ctTable).Rows.Count - 1);
    }
}
