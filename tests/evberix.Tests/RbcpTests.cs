/*
 * Stands a fake SiTCP device on a loopback UDP socket: a long-running loop receives each request,
 * records it for the test, and sends back whatever the current _reply function builds, or nothing
 * when it returns null. The tests check how Rbcp encodes read and write requests, that each faulty
 * reply raises the matching RbcpError, and that a silent device ends Rbcp and SockConnection calls
 * within a bounded time.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using evberix.util;
using Xunit;

namespace evberix.Tests
{
    /// <summary>
    /// SiTCP RBCP: 8-byte header Ver/Type 0xFF, CMD/Flag (0xC0 read, 0x80 write; reply sets ACK 0x08,
    /// bus error 0x01), packet id, length, 4-byte big-endian address, then data.
    /// </summary>
    public class RbcpTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port; Client reads the chosen one back from the socket.
        /// </summary>
        readonly UdpClient _device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        readonly BlockingCollection<byte[]> _requests = new BlockingCollection<byte[]>();
        /// <summary>
        /// By default the device stays silent, which the timeout test relies on.
        /// </summary>
        Func<byte[], byte[]> _reply = req => null;

        public RbcpTests()
        {
            // Its own thread: on the pool, a busy test run could start it after the client's timeout.
            Task.Factory.StartNew(() =>
            {
                // Dispose closes the socket, Receive then throws, and the catch ends the loop.
                try
                {
                    while (true)
                    {
                        IPEndPoint from = null;
                        byte[] req = _device.Receive(ref from);
                        // Each request is recorded before any reply, so a test can Take requests
                        // in the order they were sent.
                        _requests.Add(req);
                        byte[] rep = _reply(req);
                        if (rep != null) _device.Send(rep, rep.Length, from);
                    }
                }
                catch (Exception) { } // socket closed
            }, TaskCreationOptions.LongRunning);
        }

        public void Dispose() => _device.Close();

        Rbcp Client(int timeoutMs = 1000) => new Rbcp("127.0.0.1", ((IPEndPoint)_device.Client.LocalEndPoint).Port, timeoutMs);

        /// <summary>
        /// Copies request bytes 2 to 7 (packet id, length, address) and sets the ACK bit in the CMD
        /// byte.
        /// </summary>
        static byte[] Ack(byte[] req, byte[] data) =>
            new byte[] { 0xFF, (byte)(req[1] | 0x08) }.Concat(req.Skip(2).Take(6)).Concat(data).ToArray();

        [Fact]
        public void ReadAndWriteSendRbcpRequestsAndReturnReplyPayload()
        {
            _reply = req => req[1] == 0xC0 ? Ack(req, new byte[] { 0x12, 0x34, 0x56 }) : Ack(req, req.Skip(8).ToArray());
            using var rbcp = Client();

            byte[] read = rbcp.Read(0x01020304, 3);
            byte[] written = rbcp.Write(0xA0B0C0D0, new byte[] { 0x55, 0x66 });

            Assert.Equal(new byte[] { 0x12, 0x34, 0x56 }, read);
            Assert.Equal(new byte[] { 0x55, 0x66 }, written);
            Assert.Equal(new byte[] { 0xFF, 0xC0, 0, 3, 0x01, 0x02, 0x03, 0x04 }, _requests.Take());
            // The packet id rises from 0 to 1 with the second request on the same client.
            Assert.Equal(new byte[] { 0xFF, 0x80, 1, 2, 0xA0, 0xB0, 0xC0, 0xD0, 0x55, 0x66 }, _requests.Take());
        }

        [Theory]
        [InlineData("bus error", typeof(RbcpBusError), "Bus Error")]
        [InlineData("id mismatch", typeof(RbcpError), "Packet ID Mismatch")]
        [InlineData("version", typeof(RbcpError), "Version Mismatch")]
        [InlineData("short", typeof(RbcpError), "too short")]
        public void FaultyReplyRaisesRbcpError(string fault, Type expected, string message)
        {
            _reply = req =>
            {
                var rep = Ack(req, new byte[] { 0 });
                switch (fault)
                {
                    case "bus error": rep[1] |= 0x01; break;
                    case "id mismatch": rep[2]++; break;
                    case "version": rep[0] = 0xFE; break;
                    // Seven bytes are shorter than the 8-byte header.
                    case "short": return rep.Take(7).ToArray();
                }
                return rep;
            };
            using var rbcp = Client();

            // ThrowsAny accepts RbcpBusError as an RbcpError; IsType then requires the exact type.
            var ex = Assert.ThrowsAny<RbcpError>(() => rbcp.Read(0x22, 1));

            Assert.IsType(expected, ex);
            Assert.Contains(message, ex.Message);
        }

        [Fact]
        public void SilentDeviceRaisesTimeoutAfterConfiguredTime()
        {
            using var rbcp = Client(timeoutMs: 200);
            var watch = Stopwatch.StartNew();

            Assert.Throws<RbcpTimeout>(() => rbcp.Write(0x10, new byte[] { 1 }));

            // The upper bound leaves room for a slow test machine.
            Assert.InRange(watch.ElapsedMilliseconds, 150, 2000);

            // SockConnection's request and reply ends the same way.
            var sock = new SockConnection();
            sock.UdpConnect("127.0.0.1", ((IPEndPoint)_device.Client.LocalEndPoint).Port);
            var read = Task.Run(() => sock.UdpSendRead(new byte[] { 1 }, 1));
            // Waiting on the handle, unlike Task.Wait, does not throw when the task has faulted.
            bool ended = ((IAsyncResult)read).AsyncWaitHandle.WaitOne(5000);
            sock.UdpDisconnect();
            Assert.True(ended, "UdpSendRead waits for ever");
            // The task's exception is an AggregateException wrapping the SocketException.
            Assert.IsType<SocketException>(read.Exception.InnerException);
        }
    }
}
