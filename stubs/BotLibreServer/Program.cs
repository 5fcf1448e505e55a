// Stands in for the Bot Libre web server: starts StandInServer on the port given (default 8080) until killed.
using System;
using System.IO;
using System.Threading;

namespace BotLibreServer;

static class Program
{
    static void Main(string[] args)
    {
        var server = new StandInServer(Path.Combine(AppContext.BaseDirectory, "seed.xml"));
        Console.WriteLine(server.Start(args.Length > 0 ? int.Parse(args[0]) : 8080));
        Thread.Sleep(Timeout.Infinite);
    }
}
