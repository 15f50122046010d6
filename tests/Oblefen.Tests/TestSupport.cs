using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using TELRELIN.Debug.Loggers;
using TELRELIN.GameData;
using Xunit.Abstractions;
using Xunit.Sdk;

// The tests' own framework: it gives them a data folder of their own before any test runs.
[assembly: Xunit.TestFramework("Oblefen.Tests.TestDataFolder", "Oblefen.Tests")]
// The game-data tables are static: the library's tests, which load small tables of their own, run apart
// from the client's, which read the setting pack's (collections one after another).
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Oblefen.Tests
{
    // What several test classes share: free loopback ports, a table loaded from an XML string,
    // and a log target that keeps nothing.
    static class TestSupport
    {
        // The first of count free ports in a row on 127.0.0.1, below the ephemeral range (32768 and
        // up) that connects take their own ports from: a client that retries a stopped server's port
        // in that range is now and then given that very port, and connects to itself.
        public static int FreePort(int count = 1)
        {
            for (int tries = 0; ; tries++)
            {
                int port = Random.Shared.Next(20000, 32768 - count);
                bool free = true;
                for (int i = 0; i < count && free; i++)
                {
                    try
                    {
                        TcpListener next = new TcpListener(IPAddress.Loopback, port + i);
                        next.Start();
                        next.Stop();
                    }
                    catch (SocketException)
                    {
                        free = false;
                    }
                }
                if (free || tries > 20)
                {
                    return port;
                }
            }
        }

        // Every row of the front page's connection list (the title's servers) at this run's agent
        // server; the title's chosen row is one of them, whenever it chooses.
        public static void PointConnectionsAt(int port)
        {
            foreach (_CONNECTION_ row in _GAMEDATA_<uint, _CONNECTION_>.GetDataList())
                row.wPort = (ushort)port;
        }

        public static void LoadTable(string xml, Action<List<System.Collections.Hashtable>> load)
        {
            load(_GAMEDATA_.LoadData(new XmlTextReader(new StringReader(xml))));
        }

        public class TestLog : ILogTarget
        {
            public void Notice(string message) { }
            public void Warning(string message) { }
            public void Error(string message) { }
        }
    }

    // The Unity stand-in keeps PlayerPrefs and the download cache in the user's data folder
    // (XDG_DATA_HOME, else ~/.local/share): the tests' is a folder of the test build's, emptied at
    // the start of each run, so that no test reads or writes the user's own.
    public class TestDataFolder : XunitTestFramework
    {
        public TestDataFolder(IMessageSink sink) : base(sink)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "data");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        }
    }
}
