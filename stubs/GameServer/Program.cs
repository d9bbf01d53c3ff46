// Stand-in for the game's API server: the console program. `dotnet run --project stubs/GameServer -- --port 51028`
// listens on 127.0.0.1 only and answers each POST /<Protocol> through GameServer.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = 51028;
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--port")
                port = int.Parse(args[i + 1]);
        }
        var server = new GameServer(port);
        Console.WriteLine("GameServer stand-in listening on " + server.address);
        server.Run();
    }
}
