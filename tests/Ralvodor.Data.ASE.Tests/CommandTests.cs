using System.Text;
using Borland.Data.Common;
using Xunit;
using static Ralvodor.Data.ASE.Tests.ServerFixture;

namespace Ralvodor.Data.ASE.Tests;

[Collection("server")]
public class CommandTests(ServerFixture server)
{
    [Fact]
    public void StatementsReportTheRowsTheyAffect()
    {
        var connection = server.NewDatabase();
        Assert.Equal(BdpErrorCode.Success, Utils.ExecuteImmediate(connection, "create table t (id int, name varchar(10))"));
        Assert.Equal(1, Exec(connection, "insert into t values (1, 'a')"));
        Assert.Equal(1, Exec(connection, "insert into t values (2, 'b')"));
        // Both rows match the update, so the count is 2 and the first row by id reads (1, c).
        Assert.Equal(2, Exec(connection, "update t set name = 'c'"));
        Assert.Equal(new[] { "1", "c" }, Query(connection, "select id, name from t order by id")[0]);
        connection.Disconnect();
    }

    [Fact]
    public void SyntaxErrorFailsWithTheServersMessage()
    {
        var connection = server.NewDatabase();
        ISQLCommand command = connection.GetSQLCommand();
        ISQLCursor cursor;
        short columns = 0;
        command.Prepare("selec 1", 0);
        Assert.Equal(ASEErrorCode.Fail, command.Execute(out cursor, ref columns));
        var message = new StringBuilder();
        command.GetErrorMessage(ref message);
        Assert.Contains("syntax error", message.ToString());
        Assert.Equal(ASEErrorCode.Fail, Utils.ExecuteImmediate(connection, "selec 1"));
        // A statement that fails gives an empty string from GetStringProperty instead of a failure
        // code.
        Assert.Equal("", Utils.GetStringProperty(connection, "selec 1"));
        command.Release();

        // The connection goes on working after the failure.
        Assert.Equal("1", Query(connection, "select 1")[0][0]);
        connection.Disconnect();
    }
}
