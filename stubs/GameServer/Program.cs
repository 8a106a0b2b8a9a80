// Console start of the game-server stand-in: listens on 127.0.0.1:9100 (or the port given as the first argument).
using System;

namespace GameServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            var server = new Server(args.Length > 0 ? int.Parse(args[0]) : 9100);
            server.Start();
            Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + server.Port + " (Ctrl+C to stop)");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
