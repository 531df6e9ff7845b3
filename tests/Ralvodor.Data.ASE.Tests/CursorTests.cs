/*
 * Checks the ISQLCursor returned by Execute: its column count, names, BDP type codes, sub-types,
 * type names and lengths, then each typed getter on one row of ten columns. It also checks that
 * releasing a cursor after its first row leaves the connection able to run further queries. The
 * Select helper hands back the command as well, because the caller has to release it after the
 * cursor.
 */
using System.Text;
using Borland.Data.Common;
using Ralvodor.Data.ASE.OCSLibrary;
using Xunit;
using static Ralvodor.Data.ASE.Tests.ServerFixture;

namespace Ralvodor.Data.ASE.Tests;

[Collection("server")]
public class CursorTests(ServerFixture server)
{
    private ISQLCursor Select(ASEConnection connection, string sql, out ISQLCommand command)
    {
        command = connection.GetSQLCommand();
        ISQLCursor cursor;
        short columns = 0;
        command.Prepare(sql, 0);
        Assert.Equal(BdpErrorCode.Success, command.Execute(out cursor, ref columns));
        return cursor;
    }

    [Fact]
    public void TypedGettersAndColumnDescription()
    {
        var connection = server.NewDatabase();
        Exec(connection, "create table t (i int, s smallint, v varchar(20), n numeric(10,2), d datetime, f float, " +
            "tx text null, im image null, b varbinary(4), z int null)");
        Exec(connection, "insert into t values (42, 7, 'hello', 12.34, '2024-01-31 10:11:12', 1.5, 'long text', 0xABCDEF, 0x0102, null)");

        var cursor = Select(connection, "select * from t", out var command);
        short count = 0, type = 0, subType = 0;
        int length = 0, size = 0;
        var text = new StringBuilder();
        cursor.GetColumnCount(ref count);
        Assert.Equal(10, count);
        cursor.GetColumnName(2, ref text);
        Assert.Equal("v", text.ToString());

        // There are nine entries for the ten columns, so the nullable int z is left out, and a
        // length of -1 skips the length check for the text and image columns. The numeric(10,2)
        // column reports its precision 10 as its length and the datetime reports 8 bytes. The
        // varbinary(4) column comes back as Binary, named BINARY, with length 4.
        var expected = new (BdpDataType Type, short SubType, string Name, int Length)[]
        {
            (BdpDataType.Int32, 0, "INT", 4), (BdpDataType.Int16, 0, "SMALLINT", 2), (BdpDataType.AnsiString, 0, "VARCHAR", 20),
            (BdpDataType.BDPDecimal, 0, "NUMERIC", 10), (BdpDataType.DateTime, 0, "DATETIME", sizeof(long)),
            (BdpDataType.Double, 0, "FLOAT", 8), (BdpDataType.BDPBlob, (short)BdpBlobType.Text, "TEXT", -1),
            (BdpDataType.BDPBlob, (short)BdpBlobType.Image, "IMAGE", -1), (BdpDataType.Binary, 0, "BINARY", 4),
        };
        for (int i = 0; i < expected.Length; i++)
        {
            cursor.GetColumnType(i, ref type, ref subType);
            cursor.GetColumnTypeName(i, ref text);
            cursor.GetColumnLength(i, ref size);
            Assert.Equal(((short)expected[i].Type, expected[i].SubType, expected[i].Name), (type, subType, text.ToString()));
            if (expected[i].Length >= 0)
                Assert.Equal(expected[i].Length, size);
        }

        // Next must be called once before the getters read the single inserted row.
        Assert.Equal(BdpErrorCode.Success, cursor.Next());
        int integer = 0;
        short small = 0;
        double real = 0;
        DateTime stamp = default;
        bool isNull = true;
        cursor.GetLong(0, ref integer, ref length);
        Assert.Equal(42, integer);
        // A getter converts the column to the type it returns.
        cursor.GetShort(0, ref small, ref length);
        Assert.Equal(42, small);
        cursor.GetShort(1, ref small, ref length);
        Assert.Equal(7, small);
        cursor.GetString(2, ref text, ref length);
        Assert.Equal(("hello", 5), (text.ToString(), length));
        cursor.GetDecimalAsString(3, ref text, ref length);
        Assert.Equal("12.34", text.ToString());
        cursor.GetDouble(3, ref real, ref length);
        Assert.Equal(12.34, real, 6);
        cursor.GetTimeStamp(4, ref stamp, ref length);
        Assert.Equal(new DateTime(2024, 1, 31, 10, 11, 12), stamp);
        cursor.GetDouble(5, ref real, ref length);
        Assert.Equal(1.5, real);
        cursor.GetString(6, ref text, ref length);
        Assert.Equal("long text", text.ToString());
        long blobSize = 0;
        byte[] blob = null;
        cursor.GetBlobSize(7, ref blobSize);
        cursor.GetBlob(7, ref blob, ref length);
        Assert.Equal(3L, blobSize);
        Assert.Equal(new byte[] { 0xAB, 0xCD, 0xEF }, blob);
        // The image column's I/O descriptor passes to and from ct-lib.
        var io = new OCSLibrary.CS_IODESC();
        // ct-lib numbers items from 1, so item 8 is the image column im at cursor ordinal 7; its
        // descriptor reports the 3 bytes of 0xABCDEF and a 16-byte text pointer.
        Assert.Equal(OCS.CS_SUCCEED, OCS.ct_data_info(((ASECommand)command).command, OCS.CS_GET, 8, ref io));
        Assert.Equal((3, 16), (io.total_txtlen, io.textptrlen));
        // The varbinary column b at ordinal 8 is read with GetBlob too and yields its two bytes.
        cursor.GetBlob(8, ref blob, ref length);
        Assert.Equal(new byte[] { 1, 2 }, blob);
        cursor.GetIsNull(9, ref isNull);
        Assert.True(isNull);
        cursor.GetIsNull(0, ref isNull);
        Assert.False(isNull);

        // Only one row was inserted, so the second Next reports that no row is left with a code
        // other than success.
        Assert.NotEqual(BdpErrorCode.Success, cursor.Next());
        cursor.Release();
        command.Release();
        connection.Disconnect();
    }

    [Fact]
    public void ReleasingACursorEarlyLeavesTheConnectionUsable()
    {
        var connection = server.NewDatabase();
        Exec(connection, "create table t (id int)");
        // Both inserts go in one batch, so the table holds two rows while only the first is
        // fetched below.
        Exec(connection, "insert into t values (1); insert into t values (2)");
        var cursor = Select(connection, "select id from t", out var command);
        Assert.Equal(BdpErrorCode.Success, cursor.Next());
        cursor.Release();
        command.Release();
        // A query that matches no row gives an empty string, and the count of 2 shows that the
        // connection answers again after the early release.
        Assert.Equal("", Utils.GetStringProperty(connection, "select id from t where id > 5"));
        Assert.Equal("2", Utils.GetStringProperty(connection, "select count(*) from t"));
        connection.Disconnect();
    }
}
