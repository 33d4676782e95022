using System;
using System.Drawing;
using System.Drawing.Imaging;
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
            bool connected = _client.Connect(matchPolling, doorPolling, heartBeatOn);
            // The match monitor first takes the newest log as its baseline and clears old match
            // data; what the terminal records before that is never reported.
            if (matchPolling) Thread.Sleep(1000);
            return connected;
        }

        /// <summary>
        /// Puts eye and face images in the stand-in's camera folder.
        /// </summary>
        protected void WriteCameraImages()
        {
            string[] names = { "left_eye.bmp", "right_eye.bmp", "face.bmp" };
            for (int i = 0; i < names.Length; i++)
            {
                using (Bitmap bitmap = new Bitmap(16, 8))
                {
                    for (int x = 0; x < 16; x++) bitmap.SetPixel(x, i, Color.FromArgb(40 * i + 60, 8 * x, 100));
                    bitmap.Save(Path.Combine(_cameraFolder, names[i]), ImageFormat.Bmp);
                }
            }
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
