using System;
using Xunit;

namespace AlraTo.UMXClient.Tests
{
    public class SessionTests : TerminalTest
    {
        [Fact]
        public void ConnectLocksTheTerminalUntilDisconnect()
        {
            Assert.True(_client.Connect(false, false));
            Assert.True(_client.IsConnected());
            Assert.Equal("UMX stand-in 1.0", _client.GetVersion());
            _client.SetConfigString("a.b", "hello");
            Assert.Equal("hello", _client.GetConfigString("a.b"));
            Assert.Equal(Client.UMXMode.Recog, _client.GetMode());
            _client.SetMode(Client.UMXMode.Slave);
            Assert.Equal(Client.UMXMode.Slave, _client.GetMode());

            Client other = new Client(_address, Serial, true);
            Assert.False(other.Connect(false, false));
            Assert.True(other.StealConnect(false, false));
            Assert.True(other.Disconnect());
        }
    }
}
