// The host's part, as a short console program: connect, run one SQL text, print what it gives.
// Usage: Example <host:port> <login> <password> <database> <sql>
using System;
using System.Text;
using Borland.Data.Common;
using Ralvodor.Data.ASE;

class Program
{
    /// <summary>
    /// Exit codes are 2 for a wrong argument count, 1 when connecting, preparing or executing
    /// fails, and 0 once the result is printed.
    /// </summary>
    static int Main(string[] args)
    {
        if (args.Length != 5)
        {
            Console.Error.WriteLine("usage: Example <host:port> <login> <password> <database> <sql>");
            return 2;
        }

        var connection = new ASEConnection();
        // Connect takes database, login, password and server in that order, so the arguments are
        // passed as 3, 1, 2, 0.
        if (connection.Connect(args[3], args[1], args[2], args[0]) != BdpErrorCode.Success)
            return Fail(connection);

        ISQLCommand command = connection.GetSQLCommand();
        ISQLCursor cursor;
        short columns = 0;
        // A text with no ? markers is only stored by Prepare and then sent by Execute as a
        // language command. The || skips Execute once Prepare fails.
        if (command.Prepare(args[4], (short)PrepareOptions.ForwardOnly) != BdpErrorCode.Success ||
            command.Execute(out cursor, ref columns) != BdpErrorCode.Success)
            return Fail(connection);

        // No cursor means no row result came back. The count is that of the last finished
        // statement that reported one, or -1 when none did, which prints "done".
        if (cursor == null)
        {
            int rows = 0;
            command.GetRowsAffected(ref rows);
            Console.WriteLine(rows >= 0 ? rows + " row(s) affected" : "done");
        }
        else
        {
            var names = new string[columns];
            for (int i = 0; i < columns; i++)
            {
                var name = new StringBuilder();
                cursor.GetColumnName(i, ref name);
                names[i] = name.ToString();
            }
            Console.WriteLine(string.Join(" | ", names));
            // Any code other than Success ends the loop, whether the rows ran out or the fetch
            // failed.
            while (cursor.Next() == BdpErrorCode.Success)
            {
                var values = new string[columns];
                for (int i = 0; i < columns; i++)
                    values[i] = Read(cursor, i);
                Console.WriteLine(string.Join(" | ", values));
            }
            // The cursor is released first. This cancels unread results and frees the bound column
            // memory, and only then does the command drop its handle.
            cursor.Release();
        }

        command.Release();
        connection.Disconnect();
        return 0;
    }

    // Reads a column with the getter of its type.
    static string Read(ISQLCursor cursor, int ordinal)
    {
        bool isNull = false;
        // Checked first because the typed getters report a null only as length 0 and leave their
        // value at its default.
        cursor.GetIsNull(ordinal, ref isNull);
        if (isNull)
            return "NULL";

        short type = 0, subType = 0;
        int length = 0;
        cursor.GetColumnType(ordinal, ref type, ref subType);
        switch ((BdpDataType)type)
        {
            case BdpDataType.Int16:
                short small = 0;
                cursor.GetShort(ordinal, ref small, ref length);
                return small.ToString();
            case BdpDataType.Int32:
                int integer = 0;
                cursor.GetLong(ordinal, ref integer, ref length);
                return integer.ToString();
            case BdpDataType.Double:
                double real = 0;
                cursor.GetDouble(ordinal, ref real, ref length);
                return real.ToString(System.Globalization.CultureInfo.InvariantCulture);
            case BdpDataType.Date:
            case BdpDataType.Time:
            case BdpDataType.DateTime:
                DateTime stamp = DateTime.MinValue;
                cursor.GetTimeStamp(ordinal, ref stamp, ref length);
                // One getter serves all three kinds, and the pattern keeps only what the kind
                // holds. For example, a Time column prints as 13:05:00.
                return stamp.ToString((BdpDataType)type == BdpDataType.Date ? "yyyy-MM-dd" :
                    (BdpDataType)type == BdpDataType.Time ? "HH:mm:ss" : "yyyy-MM-dd HH:mm:ss");
            case BdpDataType.Binary:
                byte[] bytes = null;
                cursor.GetBlob(ordinal, ref bytes, ref length);
                // GetBlob always returns an array, so ToHexString never sees null. Bytes 0A FF
                // print as 0x0AFF.
                return "0x" + Convert.ToHexString(bytes);
            case BdpDataType.BDPBlob:
                // Only image blobs take the binary path; other subtypes fall through to the string
                // getter.
                if (subType == (short)BdpBlobType.Image)
                    goto case BdpDataType.Binary;
                goto default;
            case BdpDataType.BDPDecimal:
                var number = new StringBuilder();
                cursor.GetDecimalAsString(ordinal, ref number, ref length);
                return number.ToString();
            default:
                var text = new StringBuilder();
                cursor.GetString(ordinal, ref text, ref length);
                return text.ToString();
        }
    }

    static int Fail(ASEConnection connection)
    {
        var message = new StringBuilder();
        connection.GetErrorMessage(ref message);
        // Prints the kept client messages and the server messages above severity 10, on standard
        // output.
        Console.WriteLine("Failed: {0}", message);
        connection.Disconnect();
        return 1;
    }
}
