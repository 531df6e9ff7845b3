// Stand-in for an ASE server: accepts TDS 5.0 logins on the loopback address and answers
// language commands through a SqlEngine over SQLite. A login of any other protocol is dropped,
// so that a client trying TDS 7 first falls back to 5.0.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace AseServer;

public class TdsServer
{
    private readonly TcpListener listener;
    private readonly string login, password, dataFolder;

    public TdsServer(int port, string login, string password, string dataFolder)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        this.login = login;
        this.password = password;
        this.dataFolder = dataFolder;
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    public void Start()
    {
        Directory.CreateDirectory(dataFolder);
        SqlEngine.CreateDatabaseFile(dataFolder, "master");
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => new TdsSession(client, login, password, dataFolder).Run()) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }
}

internal class TdsSession
{
    private const int PacketSize = 512;
    private const byte ReplyPacket = 0x04;

    private const byte EnvChangeToken = 0xE3, LoginAckToken = 0xAD, DoneToken = 0xFD, EedToken = 0xE5;
    private const byte RowFormatToken = 0xEE, RowToken = 0xD1, DynamicToken = 0xE7, LanguageToken = 0x21;

    private const ushort DoneMore = 0x01, DoneError = 0x02, DoneInTransaction = 0x04, DoneCount = 0x10, DoneAttention = 0x20;

    private readonly TcpClient client;
    private readonly NetworkStream stream;
    private readonly string login, password, dataFolder;
    private readonly MemoryStream reply = new();
    private SqlEngine engine;

    public TdsSession(TcpClient client, string login, string password, string dataFolder)
    {
        this.client = client;
        stream = client.GetStream();
        this.login = login;
        this.password = password;
        this.dataFolder = dataFolder;
    }

    public void Run()
    {
        try
        {
            var (type, data) = ReadMessage();
            if (type != 0x02 || !Login(data))
                return;
            while (true)
            {
                (type, data) = ReadMessage();
                // An attention is only acknowledged, with a DONE carrying the attention bit, and
                // nothing is cancelled, whereas ASE stops the running command before it
                // acknowledges.
                if (type == 0x06)
                    Done(DoneAttention, 0);
                else if (type == 0x01)
                    Language(Encoding.UTF8.GetString(data));
                else if (type == 0x0F)
                    Tokens(data);
                Flush();
            }
        }
        catch (EndOfStreamException) { }
        catch (IOException) { }
        finally
        {
            engine?.Dispose();
            client.Close();
        }
    }

    private (byte, byte[]) ReadMessage()
    {
        var message = new MemoryStream();
        byte type;
        byte status;
        do
        {
            byte[] header = ReadExactly(8);
            type = header[0];
            status = header[1];
            int length = (header[2] << 8) | header[3];
            message.Write(ReadExactly(length - 8));
        } while ((status & 0x01) == 0);
        return (type, message.ToArray());
    }

    private byte[] ReadExactly(int count)
    {
        byte[] buffer = new byte[count];
        stream.ReadExactly(buffer);
        return buffer;
    }

    private static string LoginString(byte[] data, int offset, int size)
    {
        int length = Math.Min(data[offset + size], (byte)size);
        return Encoding.UTF8.GetString(data, offset, length);
    }

    // The TDS 4.2/5.0 login record: fixed fields of 30 bytes, each followed by its length.
    private bool Login(byte[] data)
    {
        if (data.Length < 462 || data[458] != 5)
            return false;

        // Only the single login and password given to TdsServer are accepted, and every session
        // starts in master, whereas ASE checks its own logins and starts a session in the login's
        // default database.
        string user = LoginString(data, 31, 30);
        string pass = LoginString(data, 62, 30);
        if (user != login || pass != password)
        {
            Message(4002, 14, "Login failed.");
            LoginAck(6);
            Done(DoneError, 0);
            Flush();
            return false;
        }

        engine = new SqlEngine(dataFolder);
        EnvChange(1, "master", "");
        LoginAck(5);
        Done(0, 0);
        Flush();
        return true;
    }

    private void Tokens(byte[] data)
    {
        var reader = new BinaryReader(new MemoryStream(data));
        switch (reader.ReadByte())
        {
            case LanguageToken:
                int length = reader.ReadInt32();
                reader.ReadByte();
                Language(Encoding.UTF8.GetString(reader.ReadBytes(length - 1)));
                break;
            case DynamicToken:
                reader.ReadUInt16();
                byte operation = reader.ReadByte();
                reader.ReadByte();
                string id = Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadByte()));
                // Acknowledged; a prepare is answered with message 2782 so that the client puts
                // the parameter values into the statement text itself.
                DynamicAck(id);
                if (operation == 0x01)
                    Message(2782, 16, "The stand-in server does not prepare statements; the client is to send them whole.");
                Done(0, 0);
                break;
            // Any other token, such as a remote procedure call, is refused with error 102, whereas
            // ASE runs remote procedure calls; only the first token of the packet is read.
            default:
                Message(102, 15, "The stand-in server takes language commands only.");
                Done(DoneError, 0);
                break;
        }
    }

    private void Language(string sql)
    {
        try
        {
            var results = engine.Execute(sql);
            for (int i = 0; i < results.Count; i++)
            {
                var result = results[i];
                if (result.NewDatabase != null)
                    EnvChange(1, result.NewDatabase, result.OldDatabase);
                if (result.Columns != null)
                    Rows(result);
                ushort status = (ushort)((i < results.Count - 1 ? DoneMore : 0) | (result.Count >= 0 ? DoneCount : 0) |
                    (engine.InTransaction ? DoneInTransaction : 0));
                Done(status, Math.Max(result.Count, 0));
            }
        }
        catch (SqlError error)
        {
            foreach (var result in error.Before)
            {
                if (result.Columns != null)
                    Rows(result);
                Done((ushort)(DoneMore | (result.Count >= 0 ? DoneCount : 0)), Math.Max(result.Count, 0));
            }
            Message(error.Number, error.Severity, error.Message);
            Done(DoneError, 0);
        }
    }

    private void Rows(Result result)
    {
        var format = new MemoryStream();
        var w = new BinaryWriter(format);
        w.Write((ushort)result.Columns.Count);
        foreach (var column in result.Columns)
        {
            byte[] name = Encoding.UTF8.GetBytes(column.Name);
            w.Write((byte)name.Length);
            w.Write(name);
            w.Write((byte)0x20);
            w.Write(0);
            w.Write(column.Type);
            column.WriteInfo(w);
            w.Write((byte)0);
        }
        w.Flush();
        Token(RowFormatToken, format.ToArray());

        var row = new BinaryWriter(reply);
        foreach (var values in result.Rows)
        {
            reply.WriteByte(RowToken);
            for (int i = 0; i < values.Length; i++)
                result.Columns[i].WriteValue(row, values[i]);
        }
        row.Flush();
    }

    private void Token(byte token, byte[] body)
    {
        reply.WriteByte(token);
        var w = new BinaryWriter(reply);
        w.Write((ushort)body.Length);
        w.Write(body);
        w.Flush();
    }

    private void EnvChange(byte type, string newValue, string oldValue)
    {
        var body = new MemoryStream();
        body.WriteByte(type);
        foreach (var value in new[] { newValue, oldValue })
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            body.WriteByte((byte)bytes.Length);
            body.Write(bytes);
        }
        Token(EnvChangeToken, body.ToArray());
    }

    private void LoginAck(byte status)
    {
        var body = new MemoryStream();
        body.WriteByte(status);
        body.Write([5, 0, 0, 0]);
        byte[] name = Encoding.UTF8.GetBytes("sql server");
        body.WriteByte((byte)name.Length);
        body.Write(name);
        body.Write([15, 0, 0, 0]);
        Token(LoginAckToken, body.ToArray());
    }

    private void DynamicAck(string id)
    {
        var body = new MemoryStream();
        body.WriteByte(0x20);
        body.WriteByte(0);
        byte[] bytes = Encoding.UTF8.GetBytes(id);
        body.WriteByte((byte)bytes.Length);
        body.Write(bytes);
        Token(DynamicToken, body.ToArray());
    }

    private void Message(int number, byte severity, string text)
    {
        // State is always 1, the procedure name empty, the line number always 1, the transaction
        // state 0 and the SQL state chosen by severity alone, whereas ASE fills these from the
        // statement that raised the message.
        var body = new MemoryStream();
        var w = new BinaryWriter(body);
        w.Write(number);
        w.Write((byte)1);
        w.Write(severity);
        w.Write((byte)5);
        w.Write(Encoding.ASCII.GetBytes(severity > 10 ? "ZZZZZ" : "00000"));
        w.Write((byte)0);
        w.Write((ushort)0);
        byte[] message = Encoding.UTF8.GetBytes(text);
        w.Write((ushort)message.Length);
        w.Write(message);
        byte[] server = Encoding.UTF8.GetBytes("ASE_STANDIN");
        w.Write((byte)server.Length);
        w.Write(server);
        w.Write((byte)0);
        w.Write((ushort)1);
        w.Flush();
        Token(EedToken, body.ToArray());
    }

    private void Done(ushort status, int count)
    {
        var w = new BinaryWriter(reply);
        w.Write(DoneToken);
        w.Write(status);
        w.Write((ushort)0);
        w.Write(count);
        w.Flush();
    }

    // Sends the reply in packets of the size that the login asked for.
    private void Flush()
    {
        byte[] data = reply.ToArray();
        reply.SetLength(0);
        int offset = 0;
        do
        {
            int size = Math.Min(PacketSize - 8, data.Length - offset);
            bool last = offset + size >= data.Length;
            byte[] packet = new byte[size + 8];
            packet[0] = ReplyPacket;
            packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)(packet.Length >> 8);
            packet[3] = (byte)packet.Length;
            Array.Copy(data, offset, packet, 8, size);
            stream.Write(packet);
            offset += size;
        } while (offset < data.Length);
    }
}
