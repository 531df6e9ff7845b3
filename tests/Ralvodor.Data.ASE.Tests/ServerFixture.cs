/*
 * Runs a TDS server in process for the tests, keeping its data under a temp folder that Dispose
 * deletes. NewDatabase gives each caller a connection to a newly created, uniquely numbered
 * database. Exec and Query wrap the prepare, execute and release steps of ISQLCommand and assert
 * Success at each step. The "server" collection definition makes xUnit build one fixture and share
 * it across every class in that collection.
 */
using System.Text;
using AseServer;
using Borland.Data.Common;
using Xunit;

namespace Ralvodor.Data.ASE.Tests;

// Starts the stand-in server in-process on a free loopback port, with a new data folder.
public class ServerFixture : IDisposable
{
    public const string Login = "sa", Password = "secret";
    /// <summary>
    /// The Guid keeps folders of separate runs apart.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "ase-tests-" + Guid.NewGuid().ToString("N"));
    private readonly TdsServer server;
    private int databases;

    public ServerFixture()
    {
        // Port 0 lets the server choose, and Address reads back the actual port.
        server = new TdsServer(0, Login, Password, folder);
        server.Start();
    }

    public string Address => "127.0.0.1:" + server.Port;

    // A connection to a new, empty database of its own.
    public ASEConnection NewDatabase()
    {
        // Interlocked keeps names unique even under concurrent calls: db1, db2 and so on.
        string name = "db" + Interlocked.Increment(ref databases);
        var connection = new ASEConnection();
        // Connects to master first because the new database does not exist yet.
        Assert.Equal(BdpErrorCode.Success, connection.Connect("master", Login, Password, Address));
        Exec(connection, "create database " + name);
        Exec(connection, "use " + name);
        return connection;
    }

    // Runs a statement, with the values of its ? markers; returns the rows it affected.
    public static int Exec(ASEConnection connection, string sql, params object[] values)
    {
        ISQLCommand command = connection.GetSQLCommand();
        ISQLCursor cursor;
        short columns = 0;
        int rows = 0;
        Assert.Equal(BdpErrorCode.Success, command.Prepare(sql, 0));
        for (int i = 0; i < values.Length; i++)
            command.SetParameter(i, values[i]);
        Assert.Equal(BdpErrorCode.Success, command.Execute(out cursor, ref columns));
        command.GetRowsAffected(ref rows);
        command.Release();
        return rows;
    }

    // The rows of a select, each value read as a string (null as null).
    public static List<string[]> Query(ASEConnection connection, string sql)
    {
        ISQLCommand command = connection.GetSQLCommand();
        ISQLCursor cursor;
        short columns = 0;
        Assert.Equal(BdpErrorCode.Success, command.Prepare(sql, 0));
        Assert.Equal(BdpErrorCode.Success, command.Execute(out cursor, ref columns));
        var rows = new List<string[]>();
        // Reading stops at the first Next that does not return Success.
        while (cursor.Next() == BdpErrorCode.Success)
        {
            var row = new string[columns];
            for (int i = 0; i < columns; i++)
            {
                bool isNull = false;
                var value = new StringBuilder();
                int length = 0;
                // Nullness comes from GetIsNull, not from the string read.
                cursor.GetIsNull(i, ref isNull);
                cursor.GetString(i, ref value, ref length);
                row[i] = isNull ? null : value.ToString();
            }
            rows.Add(row);
        }
        cursor.Release();
        command.Release();
        return rows;
    }

    public static string ErrorMessage(ASEConnection connection)
    {
        var message = new StringBuilder();
        connection.GetErrorMessage(ref message);
        return message.ToString();
    }

    public void Dispose()
    {
        // IOException is swallowed so a file still in use does not fail disposal.
        try { Directory.Delete(folder, true); } catch (IOException) { }
    }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture>
{
}
