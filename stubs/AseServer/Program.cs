// Stand-in for an ASE server: a small TDS 5.0 server on 127.0.0.1 that hands SQL to SQLite.
// Usage: AseServer <port> <login> <password> <data folder>
using AseServer;

if (args.Length != 4)
{
    Console.Error.WriteLine("usage: AseServer <port> <login> <password> <data folder>");
    return 2;
}

var server = new TdsServer(int.Parse(args[0]), args[1], args[2], args[3]);
server.Start();
Console.WriteLine($"stand-in ASE server listening on 127.0.0.1:{server.Port}, data in {args[3]}");
Thread.Sleep(Timeout.Infinite);
return 0;
