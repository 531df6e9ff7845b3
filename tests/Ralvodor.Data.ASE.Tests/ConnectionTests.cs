using Borland.Data.Common;
using Xunit;
using static Ralvodor.Data.ASE.Tests.ServerFixture;

namespace Ralvodor.Data.ASE.Tests;

[Collection("server")]
public class ConnectionTests(ServerFixture server)
{
    [Fact]
    public void ConnectSwitchesToTheDatabaseAndDisconnects()
    {
        var connection = server.NewDatabase();
        Assert.StartsWith("db", Utils.GetStringProperty(connection, "select db_name()"));
        Assert.Equal(BdpErrorCode.Success, connection.Disconnect());
    }

    [Fact]
    public void WrongPasswordFailsWithTheServersMessage()
    {
        var connection = new ASEConnection();
        Assert.Equal(ASEErrorCode.Fail, connection.Connect("master", Login, "wrong", server.Address));
        Assert.Contains("Login failed.", ErrorMessage(connection));
        connection.Disconnect();
    }

    [Fact]
    public void UnknownDatabaseFailsWithTheServersMessage()
    {
        var connection = new ASEConnection();
        Assert.Equal(ASEErrorCode.Fail, connection.Connect("nowhere", Login, Password, server.Address));
        // The error text names the database that could not be used.
        Assert.Contains("'nowhere'", ErrorMessage(connection));
        connection.Disconnect();
    }

    [Fact]
    public void RollbackLeavesNoRowAndCommitKeepsIt()
    {
        var connection = server.NewDatabase();
        Exec(connection, "create table t (id int)");

        Assert.Equal(BdpErrorCode.Success, connection.BeginTransaction());
        Exec(connection, "insert into t values (1)");
        Assert.Equal(BdpErrorCode.Success, connection.Rollback());
        Assert.Equal("0", Query(connection, "select count(*) from t")[0][0]);

        connection.BeginTransaction();
        Exec(connection, "insert into t values (2)");
        Assert.Equal(BdpErrorCode.Success, connection.Commit());
        // Row 1 went with the rollback, so the only row left is the committed 2.
        Assert.Equal("2", Query(connection, "select id from t")[0][0]);
        connection.Disconnect();
    }
}
