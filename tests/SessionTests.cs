/*
 * Exercises the session side of Client against the Terminal that TerminalTest starts on a free
 * port for each test: the connection lock, the serial check, heartbeats against the slave-mode
 * timeout, mode switching, device info, clock, reboot and power-off, and typed config values.
 * WriteSetting writes files beside the library, and the base static constructor writes its
 * defaults only once per run. A test that changes a setting must therefore put it back, as the
 * heartbeat test does in its finally block.
 */
using System;
using System.Threading;
using Xunit;

namespace AlraTo.UMXClient.Tests
{
    /// <summary>
    /// Session, heartbeat, mode, device and config values.
    /// </summary>
    public class SessionTests : TerminalTest
    {
        [Fact]
        public void ConnectTakesTheLockUntilDisconnect()
        {
            // Both polling flags are on here, so the helper sleeps one second before it returns.
            Assert.True(Connect(true, true));
            Assert.True(_client.IsConnected());

            Client other = new Client(_address, Serial, true);
            // A plain Connect fails while _client holds the terminal, and StealConnect then takes
            // the session over anyway.
            Assert.False(other.Connect(false, false));
            Assert.False(other.IsConnected());
            Assert.True(other.StealConnect(false, false));
            Assert.True(other.IsConnected());
            Assert.True(other.Disconnect());
            Assert.False(other.IsConnected());

            // Disconnect and Close must both release the lock, since a new client connects after
            // each one.
            Client third = new Client(_address, Serial, true);
            Assert.True(third.Connect(false, false));
            third.Close();
            Assert.False(third.IsConnected());
            Assert.True(new Client(_address, Serial, true).Connect(false, false));
        }

        [Fact]
        public void WrongSerialThrowsAndLeavesTheTerminalUnlocked()
        {
            // The serial differs from the Serial the terminal was started with.
            Client wrong = new Client(_address, "UMX-9999", true);

            Assert.Throws<InvalidSerialNumberException>(() => wrong.Connect(false, false));
            Assert.False(wrong.IsConnected());
            // With the third constructor argument false, the same wrong serial connects, and the
            // failed attempt left no lock behind.
            Assert.True(new Client(_address, "UMX-9999", false).Connect(false, false));
        }

        [Fact]
        public void HeartBeatsKeepSlaveModePastTheTimeout()
        {
            // A 1000 ms timeout against the 200 ms default heartbeat period gives several beats
            // per timeout, and the 2000 ms sleep is twice the timeout.
            WriteSetting("slave_mode_timeout", "1000");
            Assert.True(Connect(false, false, true));
            _client.SetMode(Client.UMXMode.Slave);
            Thread.Sleep(2000);
            Assert.Equal(Client.UMXMode.Slave, _client.GetMode());
            _client.Disconnect();

            // Heartbeats further apart than the timeout: the terminal falls back and frees the lock.
            WriteSetting("heart_beat_period", "4000");
            // The finally block restores the 200 ms default, because the static constructor will
            // not write it again for later tests.
            try
            {
                Assert.True(Connect(false, false, true));
                _client.SetMode(Client.UMXMode.Slave);
                // 1500 ms is past the 1000 ms timeout and short of the 4000 ms heartbeat period.
                Thread.Sleep(1500);
                Client other = new Client(_address, Serial, true);
                Assert.True(other.Connect(false, false));
                // Recog is the mode the terminal falls back to once slave mode times out.
                Assert.Equal(Client.UMXMode.Recog, other.GetMode());
                other.Disconnect();
            }
            finally
            {
                WriteSetting("heart_beat_period", "200");
            }
        }

        [Fact]
        public void SetModeThenGetMode()
        {
            Assert.True(Connect());
            // Each mode is set and read back in turn, so a stale value from the previous step
            // would fail.
            foreach (Client.UMXMode mode in new[] { Client.UMXMode.Slave, Client.UMXMode.Enrol, Client.UMXMode.Recog })
            {
                Assert.True(_client.SetMode(mode));
                Assert.Equal(mode, _client.GetMode());
            }
        }

        [Fact]
        public void DeviceVersionClockRebootAndPowerOff()
        {
            Assert.True(Connect());
            Assert.Equal("UMX stand-in 1.0", _client.GetVersion());
            // A fresh terminal reports record version 0.
            Assert.Equal(0, _client.GetRecordVersion());

            _client.SetDeviceTime("2030-01-02 03:04:05");
            // The one-minute range allows for the terminal clock ticking between the set and the
            // read.
            Assert.InRange(_terminal.Now, new DateTime(2030, 1, 2, 3, 4, 5), new DateTime(2030, 1, 2, 3, 5, 5));

            // After Reboot, a second client connects without stealing, so rebooting releases
            // _client's lock.
            _client.Reboot();
            Client other = new Client(_address, Serial, true);
            Assert.True(other.Connect(false, false));

            other.PowerOff();
            // WaitUntil returns silently on timeout, so the throws asserted next are what fail if
            // power-off never happens.
            WaitUntil(() => !_terminal.IsListening);
            Assert.Throws<DeviceNotFoundException>(() => other.GetVersion());
            Assert.False(other.IsConnected());
            Assert.Throws<DeviceNotFoundException>(() => new Client(_address, Serial, true).Connect(false, false));
        }

        [Fact]
        public void ConfigValuesOfEachType()
        {
            Assert.True(Connect());

            _client.SetConfigString("test.string", "text");
            _client.SetConfigInt("test.int", 42);
            _client.SetConfigFloat("test.float", 1.5f);
            _client.SetConfigBool("test.bool", true);

            Assert.Equal("text", _client.GetConfigString("test.string"));
            Assert.Equal(42, _client.GetConfigInt("test.int"));
            Assert.Equal(1.5f, _client.GetConfigFloat("test.float"));
            Assert.True(_client.GetConfigBool("test.bool"));
            // A missing key throws ArgumentException whose message names the key.
            ArgumentException e = Assert.Throws<ArgumentException>(() => _client.GetConfigInt("test.missing"));
            Assert.Contains("test.missing", e.Message);
        }
    }
}
