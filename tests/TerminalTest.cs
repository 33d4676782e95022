using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AlraTo.UMXTerminal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlraTo.UMXClient.Tests
{
    /// <summary>
    /// Hosts a fresh terminal stand-in on a free port for each test, with short polling periods.
    /// </summary>
    public abstract class TerminalTest : IDisposable
    {
        protected const string Serial = "UMX-0001";
        protected readonly Terminal _terminal;
        protected readonly string _address;
        protected readonly string _cameraFolder = Path.Combine(Path.GetTempPath(), "umx-camera-" + Guid.NewGuid().ToString("N"));
        protected readonly Client _client;

        static TerminalTest()
        {
            WriteSetting("door_polling_period", "100");
            WriteSetting("match_polling_period", "100");
            WriteSetting("heart_beat_period", "200");
        }

        protected TerminalTest()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Directory.CreateDirectory(_cameraFolder);
            _terminal = new Terminal(port, Serial, _cameraFolder);
            _terminal.Start();
            _address = "127.0.0.1:" + port;
            _client = new Client(_address, Serial, true);
        }

        /// <summary>
        /// The settings files sit beside the library, at the path it builds itself.
        /// </summary>
        protected static void WriteSetting(string name, string value)
        {
            File.WriteAllText(Path.GetDirectoryName(typeof(Client).Assembly.Location) + "\\" + name, value);
        }

        /// <summary>
        /// Connects with the test's synchronization context cleared: xunit waits for every
        /// operation started under its context before Dispose, and the client's background
        /// workers run until Disconnect.
        /// </summary>
        protected bool Connect(bool matchPolling = false, bool doorPolling = false, bool heartBeatOn = false)
        {
            SynchronizationContext.SetSynchronizationContext(null);
            return _client.Connect(matchPolling, doorPolling, heartBeatOn);
        }

        protected static void WaitUntil(Func<bool> condition, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end) Thread.Sleep(20);
        }

        public void Dispose()
        {
            if (_terminal.IsListening && _client.IsConnected()) _client.Disconnect();
            _terminal.Stop();
            Directory.Delete(_cameraFolder, true);
        }
    }
}
