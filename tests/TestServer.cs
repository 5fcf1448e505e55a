/*
 * Starts one server from seed.xml for the whole run, on a port found by briefly binding port 0 on
 * loopback. Tests run one at a time.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BotLibreServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The stand-in server, started once on a free port of 127.0.0.1 for all tests.
public static class TestServer {
    /// <summary>
    /// Lazy starts the server on the first read of Root, and only once.
    /// </summary>
    private static readonly Lazy<string> root = new Lazy<string>(() => {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return new StandInServer(Path.Combine(AppContext.BaseDirectory, "seed.xml")).Start(port);
    });

    public static string Root { get { return root.Value; } }
    public static string Api { get { return Root + "/rest/api"; } }
}
