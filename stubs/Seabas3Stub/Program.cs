// Seabas3Stub: a plain stand-in for the SEABAS3 readout board, not the device and no model of it.
// It does only what the program asks of the board, on 127.0.0.1:
//  - registers over SiTCP RBCP on UDP (default port 4660): a read returns what was last written,
//    0 where nothing was; a write stores the bytes and echoes them. 0xFFFFFF00-03 hold a version,
//    0xFFFFFF04-07 an identifier, 0x22 the sub-board's ASIC type (chosen by --subboard);
//  - events over TCP (default port 24): one connection after another; while the DAQ flag at
//    address 0 is non-zero, frames of the chosen sub-board at the rate register 28 names.
// Every register write is printed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SubBoardInterface;

namespace Seabas3Stub
{
    /// <summary>
    /// The register space: sparse bytes, 0 where nothing was written.
    /// </summary>
    public class Registers
    {
        private readonly Dictionary<uint, byte> _bytes = new Dictionary<uint, byte>();
        private readonly object _lock = new object();

        public byte Get(uint address)
        {
            lock (_lock)
            {
                return _bytes.TryGetValue(address, out byte value) ? value : (byte)0;
            }
        }

        public byte[] Read(uint address, int length)
        {
            var data = new byte[length];
            lock (_lock)
            {
                for (int i = 0; i < length; i++)
                {
                    _bytes.TryGetValue(unchecked(address + (uint)i), out data[i]);
                }
            }
            return data;
        }

        public void Write(uint address, byte[] data)
        {
            lock (_lock)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    _bytes[unchecked(address + (uint)i)] = data[i];
                }
            }
        }
    }

    public static class Program
    {
        public const uint DaqFlagAddress = 0;
        public const uint IntervalModeAddress = 28;

        private static readonly byte[] Version = { 0x00, 0x00, 0x00, 0x01 };
        private static readonly byte[] Identifier = { 0x53, 0x54, 0x55, 0x42 }; // "STUB"

        // IntervalTriggerClockMode: continuous, 100 Hz, 75 Hz, 50 Hz, 25 Hz, 10 Hz, 5 Hz.
        private static readonly double[] IntervalHz = { 0, 100, 75, 50, 25, 10, 5 };

        private static readonly object ConsoleLock = new object();

        public static int Main(string[] args)
        {
            string subBoardName = "INTPIX4NUHT";
            int udpPort = 4660;
            int tcpPort = 24;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--subboard": subBoardName = args[++i].ToUpperInvariant(); break;
                        case "--udp-port": udpPort = int.Parse(args[++i]); break;
                        case "--tcp-port": tcpPort = int.Parse(args[++i]); break;
                        default: throw new ArgumentException("unknown option " + args[i]);
                    }
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is IndexOutOfRangeException)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine("usage: Seabas3Stub.exe [--subboard INTPIX4NUHT|SEMTEG2] [--udp-port 4660] [--tcp-port 24]");
                return 2;
            }

            ISubBoradInterface subBoard;
            if (subBoardName == "INTPIX4NUHT")
                subBoard = new INTPIX4NUHT.INTPIX4NUHT();
            else if (subBoardName == "SEMTEG2")
                subBoard = new SEMTEG2.SEMTEG2();
            else
            {
                Console.Error.WriteLine("--subboard must be INTPIX4NUHT or SEMTEG2");
                return 2;
            }

            var registers = new Registers();
            registers.Write(0xFFFFFF00, Version);
            registers.Write(0xFFFFFF04, Identifier);
            registers.Write((uint)subBoard.AsicTypeRegisterAddress, new[] { (byte)subBoard.AsicTypeValue });

            var listener = new TcpListener(IPAddress.Loopback, tcpPort);
            listener.Start();
            var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, udpPort));

            Print($"SEABAS3 stand-in (not the device): sub-board {subBoard.Name}, ASIC type 0x{subBoard.AsicTypeValue:X2} at 0x{subBoard.AsicTypeRegisterAddress:X2}");
            Print($"  RBCP on udp 127.0.0.1:{udpPort}, events on tcp 127.0.0.1:{tcpPort}");

            var events = new EventSource(subBoard);
            var tcpThread = new Thread(() => ServeEvents(listener, registers, events)) { IsBackground = true };
            tcpThread.Start();
            ServeRbcp(udp, registers);
            return 0;
        }

        public static void Print(string line)
        {
            lock (ConsoleLock)
            {
                Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {line}");
            }
        }

        /// <summary>
        /// Answers each RBCP request with the 8-byte header (0xFF, the command with the acknowledge
        /// bit, the packet id, the length, the address) followed by the data.
        /// </summary>
        private static void ServeRbcp(UdpClient udp, Registers registers)
        {
            while (true)
            {
                IPEndPoint remote = null;
                byte[] request;
                try
                {
                    request = udp.Receive(ref remote);
                }
                catch (SocketException)
                {
                    // A reply to a closed client port comes back as an error on the next receive.
                    continue;
                }
                if (request.Length < 8 || request[0] != 0xFF)
                    continue;

                byte command = (byte)(request[1] & 0xF0);
                byte length = request[3];
                uint address = (uint)(request[4] << 24 | request[5] << 16 | request[6] << 8 | request[7]);
                byte[] data;
                bool busError = false;
                if (command == 0xC0)
                {
                    data = registers.Read(address, length);
                }
                else if (command == 0x80 && request.Length - 8 == length)
                {
                    data = new byte[length];
                    Buffer.BlockCopy(request, 8, data, 0, length);
                    registers.Write(address, data);
                    PrintWrite(address, data);
                }
                else
                {
                    data = new byte[0];
                    busError = true;
                    Print($"rbcp: bad request (command 0x{request[1]:X2}, length {length}, {request.Length - 8} data bytes)");
                }

                var reply = new byte[8 + data.Length];
                Buffer.BlockCopy(request, 0, reply, 0, 8);
                reply[1] = (byte)(command | 0x08 | (busError ? 0x01 : 0x00));
                Buffer.BlockCopy(data, 0, reply, 8, data.Length);
                try
                {
                    udp.Send(reply, reply.Length, remote);
                }
                catch (SocketException ex)
                {
                    Print("rbcp: reply not sent: " + ex.Message);
                }
            }
        }

        private static void PrintWrite(uint address, byte[] data)
        {
            string text = $"write 0x{address:X8} = {BitConverter.ToString(data)}";
            if (address == DaqFlagAddress && data.Length > 0)
                text += data[0] != 0 ? "  (DAQ flag: start)" : "  (DAQ flag: stop)";
            else if (address == IntervalModeAddress && data.Length > 0)
                text += data[0] < IntervalHz.Length
                    ? $"  (interval trigger clock: {(data[0] == 0 ? "continuous" : IntervalHz[data[0]] + " Hz")})"
                    : "  (interval trigger clock: unknown mode, sent as continuous)";
            Print(text);
        }

        /// <summary>
        /// Accepts one connection after another. While the DAQ flag is non-zero, whole frames are
        /// sent to the connected client at the interval rate; a closed client ends the connection.
        /// </summary>
        private static void ServeEvents(TcpListener listener, Registers registers, EventSource events)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Print($"tcp: client connected from {client.Client.RemoteEndPoint}");
                long sent = 0;
                try
                {
                    Socket socket = client.Client;
                    NetworkStream stream = client.GetStream();
                    var clock = Stopwatch.StartNew();
                    double nextMs = 0;
                    bool sending = false;
                    while (true)
                    {
                        if (registers.Get(DaqFlagAddress) == 0)
                        {
                            if (sending)
                                Print($"tcp: DAQ stopped, {sent} events sent on this connection");
                            sending = false;
                            // Nothing is expected from the client: readable with no data means closed.
                            if (socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0)
                                break;
                            Thread.Sleep(10);
                            continue;
                        }
                        if (!sending)
                        {
                            sending = true;
                            nextMs = clock.Elapsed.TotalMilliseconds;
                        }

                        byte mode = registers.Get(IntervalModeAddress);
                        double hz = mode < IntervalHz.Length ? IntervalHz[mode] : 0;
                        double nowMs = clock.Elapsed.TotalMilliseconds;
                        if (nowMs < nextMs)
                        {
                            Thread.Sleep(Math.Max(1, Math.Min(10, (int)(nextMs - nowMs))));
                            continue;
                        }
                        nextMs = hz > 0 ? Math.Max(nextMs + 1000.0 / hz, nowMs - 1000.0 / hz) : nowMs;

                        byte[] frame = events.NextFrame(registers, out int length);
                        stream.Write(frame, 0, length);
                        sent++;
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
                {
                    // The client went away while a frame was being sent (Pause, Stop).
                }
                client.Close();
                Print($"tcp: client gone, {sent} events sent on this connection");
            }
        }
    }
}
