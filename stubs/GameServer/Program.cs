// Plain stand-in for the game server: the console program. Usage: GameServer [--port N]
// (default 4567). Each line typed on standard input, "NAME {json}", goes to every client.
using System;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 4567;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
            }
            StandInServer server = new StandInServer(port) { Output = line => Console.WriteLine(line) };
            server.Start();
            Console.WriteLine("Game server stand-in listening on port " + port);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                int space = line.IndexOf(' ');
                server.Send(space < 0 ? line : line.Substring(0, space), space < 0 ? "" : line.Substring(space + 1));
            }
            server.Stop();
        }
    }
}
