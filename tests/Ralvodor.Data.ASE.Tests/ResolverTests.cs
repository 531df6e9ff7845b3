/*
 * Tests the SQL command path and the resolver, which turns a schema table and a changed DataRow
 * into INSERT, UPDATE and DELETE text with ? markers plus BdpCommand parameters. Most tests take a
 * fresh database from the shared fixture, create a table and run statements through ISQLCommand.
 * For schema tests, Reader prepares the select only to learn its column names and hands back an
 * empty DataTableReader, which GetSchemaTable combines with the command text. Run then executes a
 * resolver statement with the parameter values the resolver took from its Row. The last test
 * builds its schema table by hand and needs no server.
 */
using System.Data;
using System.Text;
using Borland.Data;
using Borland.Data.Common;
using Borland.Data.Schema;
using Xunit;
using static Ralvodor.Data.ASE.Tests.ServerFixture;

namespace Ralvodor.Data.ASE.Tests;

[Collection("server")]
public class ResolverTests(ServerFixture server)
{
    // Runs the resolver's statement with its parameters' values, as the host does.
    private static int Run(ASEConnection connection, string sql, IDbCommand command) =>
        Exec(connection, sql, command.Parameters.Cast<IDataParameter>().Select(p => p.Value).ToArray());

    // The result of a select, read through the cursor, as the reader the host hands GetSchemaTable.
    private static IDataReader Reader(ASEConnection connection, string sql)
    {
        // The table gets columns but no rows; GetSchemaTable must work from the names and the
        // command text alone.
        var table = new DataTable();
        ISQLCommand command = connection.GetSQLCommand();
        ISQLCursor cursor;
        short columns = 0;
        // No Next is called: executing only exposes the result's shape, and cursor and command are
        // released before the reader is returned.
        command.Prepare(sql, 0);
        command.Execute(out cursor, ref columns);
        for (int i = 0; i < columns; i++)
        {
            var name = new StringBuilder();
            cursor.GetColumnName(i, ref name);
            table.Columns.Add(name.ToString());
        }
        cursor.Release();
        command.Release();
        return new DataTableReader(table);
    }

    [Fact]
    public void ParametersCarryValuesAndNulls()
    {
        var connection = server.NewDatabase();
        Exec(connection, "create table t (id int, name varchar(20) null, price numeric(10,2) null, d datetime null, " +
            "f float null, b varbinary(4) null)");
        var stamp = new DateTime(2024, 1, 31, 10, 11, 12);
        // Covers int, a string with an embedded quote, decimal, DateTime, double and a byte array;
        // each insert must affect one row.
        Assert.Equal(1, Exec(connection, "insert into t values (?, ?, ?, ?, ?, ?)", 1, "it's", 12.34m, stamp, 1.5, new byte[] { 1, 2 }));
        // Both null and DBNull.Value must arrive as SQL NULL.
        Assert.Equal(1, Exec(connection, "insert into t values (?, ?, ?, ?, ?, ?)", 2, null, DBNull.Value, null, null, null));

        var rows = Query(connection, "select id, name, price, f, b from t order by id");
        // Read through GetString, the varbinary comes back as hex "0102" and the numeric keeps
        // both decimal places.
        Assert.Equal(new[] { "1", "it's", "12.34", "1.5", "0102" }, rows[0]);
        Assert.Equal(new[] { "2", null, null, null, null }, rows[1]);
        // The datetime is read with GetTimeStamp rather than as text, so the exact value must
        // round-trip.
        ISQLCommand select = connection.GetSQLCommand();
        ISQLCursor cursor;
        short columns = 0;
        int length = 0;
        DateTime read = default;
        select.Prepare("select d from t where id = 1", 0);
        select.Execute(out cursor, ref columns);
        cursor.Next();
        cursor.GetTimeStamp(0, ref read, ref length);
        Assert.Equal(stamp, read);
        cursor.Release();
        select.Release();
        // The row matches only if the quote in "it's" survives as a parameter value.
        Assert.Equal(1, Exec(connection, "delete from t where name = ? and id = ?", "it's", 1));
        // A ? inside quotes is text, not a marker.
        Assert.Equal("why?", Query(connection, "select 'why?'")[0][0]);
        connection.Disconnect();
    }

    [Fact]
    public void SchemaTableDescribesTheColumnsOfASelect()
    {
        var connection = server.NewDatabase();
        Exec(connection, "create table item (id int identity, name varchar(20), note text null, price numeric(10,2) null)");
        // The command is never run; it only carries the text GetSchemaTable reads.
        var command = new BdpCommand { CommandText = "select id, name, note, price from item" };
        DataTable schema = connection.GetMetaData().GetSchemaTable(Reader(connection, command.CommandText), command);

        // Per column: size, precision, scale, .NET type, provider type code, long flag,
        // nullability and identity. Text maps to byte[] and is long, and the identity column is
        // not nullable.
        var expected = new (string Name, int Size, short Precision, short Scale, Type Type, int ProviderType, bool Long, bool Null, bool Identity)[]
        {
            ("id", 4, 0, 0, typeof(int), 4, false, false, true),
            ("name", 20, 20, 0, typeof(string), 1, false, false, false),
            ("note", 16, 0, 0, typeof(byte[]), 14, true, true, false),
            ("price", 10, 10, 2, typeof(decimal), 8, false, true, false),
        };
        Assert.Equal(expected, schema.Rows.Cast<DataRow>().Select(r => ((string)r["ColumnName"], (int)r["ColumnSize"],
            (short)r["NumericPrecision"], (short)r["NumericScale"], (Type)r["DataType"], (int)r["ProviderType"],
            (bool)r["IsLong"], (bool)r["AllowDBNull"], (bool)r["IsAutoIncrement"])).ToArray());
        // The text column also names its base schema and table and repeats subtype 53, as
        // GetColumns reports it.
        Assert.Equal(("dbo", "item", 53), ((string)schema.Rows[2]["BaseSchemaName"], (string)schema.Rows[2]["BaseTableName"],
            (int)schema.Rows[2]["ProviderSubType"]));

        // Only the columns of the select are described.
        var some = new BdpCommand { CommandText = "select name from item" };
        Assert.Single(connection.GetMetaData().GetSchemaTable(Reader(connection, some.CommandText), some).Rows);
        connection.Disconnect();
    }

    [Fact]
    public void ResolverStatementsApplyRowChanges()
    {
        var connection = server.NewDatabase();
        Exec(connection, "create table item (id int identity, name varchar(20), note text null, price numeric(10,2) null)");
        var select = new BdpCommand { CommandText = "select id, name, note, price from item" };
        DataTable schema = connection.GetMetaData().GetSchemaTable(Reader(connection, select.CommandText), select);
        ISQLResolver resolver = connection.GetResolver();
        // Identifiers are double-quoted and columns follow schema-table order.
        Assert.Equal("SELECT \"id\", \"name\", \"note\", \"price\" FROM \"item\"", resolver.GetSelectSQL(null, schema.Rows, "item"));

        var data = new DataTable();
        data.Columns.Add("id", typeof(int));
        data.Columns.Add("name", typeof(string));
        data.Columns.Add("note", typeof(string));
        data.Columns.Add("price", typeof(decimal));
        // id is left DBNull because the server assigns it.
        DataRow row = data.Rows.Add(DBNull.Value, "pen", "blue ink", 1.25m);
        // The resolver draws parameter values from Row, so it must be set before the statements
        // are generated.
        resolver.Row = row;
        var insert = new BdpCommand();
        string sql = resolver.GetInsertSQL(null, insert, schema.Rows, "item");
        // The insert leaves out the identity column, and the server assigns 1.
        Assert.Equal(1, Run(connection, sql, insert));
        Assert.Equal(new[] { "1", "pen", "blue ink", "1.25" }, Query(connection, "select * from item")[0]);

        // Copying the generated id into the row and accepting the changes makes it an original
        // value, so the update's WHERE clause can find the stored row.
        row["id"] = 1;
        row.AcceptChanges();
        row["name"] = "pencil";
        row["price"] = DBNull.Value;
        var update = new BdpCommand();
        // SET carries the new name and the NULL price, while WHERE compares the original id, name
        // and price; the text column is left out of the search.
        sql = resolver.GetUpdateSQL(null, update, schema.Rows, "item", default);
        Assert.Equal(1, Run(connection, sql, update));
        Assert.Equal(new[] { "1", "pencil", "blue ink", null }, Query(connection, "select * from item")[0]);

        // Accepting first makes pencil and the NULL price the original values the delete searches
        // on.
        row.AcceptChanges();
        row.Delete();
        var delete = new BdpCommand();
        sql = resolver.GetDeleteSQL(null, delete, schema.Rows, "item", default);
        Assert.Equal(1, Run(connection, sql, delete));
        Assert.Empty(Query(connection, "select * from item"));
        connection.Disconnect();
    }

    [Fact]
    public void TextIsNotSearchedAndGeneratedOrReadOnlyColumnsAreNotWritten()
    {
        // Rows are added by position, so the values must follow the column order CreateSchemaTable
        // defines. Each tuple supplies the name, the provider type, and the identity, read-only
        // and version flags.
        DataTable schema = BdpMetaDataHelper.CreateSchemaTable();
        foreach (var (name, type, identity, readOnly, version) in new[]
        {
            ("id", 4, true, false, false), ("name", 1, false, false, false), ("note", 14, false, false, false),
            ("total", 8, false, true, false), ("stamp", 12, false, false, true),
        })
            schema.Rows.Add(name, 0, 10, (short)0, (short)0, null, type, false, true, identity, readOnly, version, false, false,
                "dbo", null, "t", name, 0);
        // No connection is given because only SQL text is generated here.
        ISQLResolver resolver = new ASEResolver(null);

        var update = new BdpCommand();
        // SET skips the identity id, the read-only total and the version stamp. WHERE compares
        // every column except the text column note.
        Assert.Equal("UPDATE \"t\" SET \"name\" = ?, \"note\" = ? WHERE \"id\" = ? AND \"name\" = ? AND \"total\" = ? AND \"stamp\" = ?",
            resolver.GetUpdateSQL(null, update, schema.Rows, "t", default));
        var parameters = update.Parameters.Cast<IDbDataParameter>().ToList();
        // SET parameters are named @pU and search parameters @pS, each numbered from 0 in marker
        // order.
        Assert.Equal(new[] { "@pU0", "@pU1", "@pS0", "@pS1", "@pS2", "@pS3" }, parameters.Select(p => p.ParameterName));
        // SET parameters take the row's current values and search parameters its original ones.
        Assert.Equal(DataRowVersion.Current, parameters[0].SourceVersion);
        Assert.Equal(DataRowVersion.Original, parameters[2].SourceVersion);

        // The insert writes the same two columns as SET, and the delete searches the same columns
        // as the update.
        Assert.Equal("INSERT INTO \"t\" (\"name\", \"note\") VALUES (?, ?)", resolver.GetInsertSQL(null, new BdpCommand(), schema.Rows, "t"));
        Assert.Equal("DELETE FROM \"t\" WHERE \"id\" = ? AND \"name\" = ? AND \"total\" = ? AND \"stamp\" = ?",
            resolver.GetDeleteSQL(null, new BdpCommand(), schema.Rows, "t", default));
    }
}
