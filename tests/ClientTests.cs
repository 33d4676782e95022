/*
 * Checks the Client behaviour that needs no terminal: turning raw 8-bit and 24-bit BMP pixel data
 * into Bitmaps, failing to connect where nothing listens, and refusing device calls before
 * Connect. The shared client points at port 1 on loopback and is never connected.
 */
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace AlraTo.UMXClient.Tests
{
    /// <summary>
    /// What Client does without a terminal: bitmaps, no device, no connection.
    /// </summary>
    public class ClientTests
    {
        private readonly Client _client = new Client("127.0.0.1:1", "UMX-0001", true);

        [Fact]
        public void EightBitRowsAreReadBottomUpAfterThePalette()
        {
            // Rows of four pixels, so that the bitmap's stride has no padding.
            byte[] bmp = new byte[1078 + 8];
            // Pixel data starts after the 54-byte header and the 1024-byte palette. Rows are
            // stored bottom-up, so 10 to 40 form the bottom row (y 1) and 50 to 80 the top row (y
            // 0). Each expected colour is a gray whose channels all equal the pixel byte.
            new byte[] { 10, 20, 30, 40, 50, 60, 70, 80 }.CopyTo(bmp, 1078);

            Bitmap bitmap = _client.CreateBitmapFrom8bppBmpImage(4, 2, bmp);

            Assert.Equal(Color.FromArgb(50, 50, 50).ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.FromArgb(80, 80, 80).ToArgb(), bitmap.GetPixel(3, 0).ToArgb());
            Assert.Equal(Color.FromArgb(10, 10, 10).ToArgb(), bitmap.GetPixel(0, 1).ToArgb());
            // An array one byte short of width times height after the palette makes the call
            // return null instead of a bitmap.
            Assert.Null(_client.CreateBitmapFrom8bppBmpImage(4, 2, new byte[1078 + 7]));
        }

        [Fact]
        public void TwentyFourBitRowsAreReadBottomUpAfterTheHeader()
        {
            // Rows of four pixels (12 bytes, BGR order): bottom row blue, green, black, black;
            // top row red, white, black, black.
            byte[] bmp = new byte[54 + 24];
            // In BGR order, 255,0,0 is blue and 0,255,0 is full green, which matches Color.Lime
            // rather than Color.Green. The second row, 0,0,255 then 255,255,255, is red and white
            // at the top.
            new byte[] { 255, 0, 0, 0, 255, 0 }.CopyTo(bmp, 54);
            new byte[] { 0, 0, 255, 255, 255, 255 }.CopyTo(bmp, 54 + 12);

            Bitmap bitmap = _client.CreateBitmapFrom24bppBmpImage(4, 2, bmp);

            Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(1, 0).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(0, 1).ToArgb());
            Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
            // 23 pixel bytes for a 24-byte image also yields null.
            Assert.Null(_client.CreateBitmapFrom24bppBmpImage(4, 2, new byte[54 + 23]));
        }

        [Fact]
        public void ConnectWhereNothingListensThrowsDeviceNotFound()
        {
            // Binding port 0 gets a free port from the system. Stopping the listener leaves
            // nothing listening on that port when the client tries to connect.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Client client = new Client("127.0.0.1:" + port, "UMX-0001", true);

            Assert.Throws<DeviceNotFoundException>(() => client.Connect(false, false));
            // The failed Connect leaves the client reporting that it is not connected.
            Assert.False(client.IsConnected());
        }

        [Fact]
        public void OperationsBeforeConnectThrowInvalidOperation()
        {
            Assert.Throws<InvalidOperationException>(() => _client.GetVersion());
            Assert.Throws<InvalidOperationException>(() => _client.GetAllUserInfo());
        }
    }
}
