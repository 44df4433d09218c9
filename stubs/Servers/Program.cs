// Starts the stand-in back ends on a loopback address: the first argument, else http://127.0.0.1:5080.
using var server = Servers.StandInServer.Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080", ownsConsole: true);
Console.WriteLine($"Stand-in server listening on {server.BaseAddress} (Ctrl+C stops it)");
await server.WaitForShutdownAsync();
