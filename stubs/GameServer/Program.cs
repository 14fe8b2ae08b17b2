// Stand-in for the game's server: `dotnet run --project stubs/GameServer -- PORT` serves both of
// the game's hosts on 127.0.0.1:PORT, reached through http_proxy.
using System;
using System.IO;

static class Program
{
    public static void Main(string[] args)
    {
        var server = new GameServer(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "players.txt")));
        server.Listen(int.Parse(args[0]));
        Console.WriteLine("Game server on 127.0.0.1:" + server.Port);
        server.Serve();
    }
}
