/*
 * Talks the SiTCP RBCP register protocol over UDP. Read and Write each build an 8-byte header with
 * the next packet id and send one datagram. They then block for one reply, and ProcessResponse
 * checks that reply before returning the bytes after its header. All calls share one socket and
 * one id counter, which runs from 0 to 255 and wraps. Send failures, receive failures and bad
 * replies become RbcpError, with subclasses for a bus error and a timeout.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace evberix.util;

public class RbcpError : Exception
{
    public RbcpError(string? message = null) :
        base(message ?? "SiTCP RBCP Error.")
    {
    }
}

/// <summary>
/// Derives from RbcpError, so catching RbcpError also covers bus errors and timeouts.
/// </summary>
public class RbcpBusError : RbcpError
{
    public RbcpBusError(string? message = null) :
        base(message ?? "SiTCP RBCP Bus Error. Check Device Address and Length for read/write")
    {
    }
}

public class RbcpTimeout : RbcpError
{
    public RbcpTimeout(string? message = null) :
        base(message ?? "SiTCP RBCP Timeout. Check Device IP and UDP Port.")
    {
    }
}

public class Rbcp : IDisposable
{
    const int HEADER_SIZE = 8;
    const byte HEADER_READ = 0b00000000;
    const byte HEADER_WRITE = 0b00000001;
    /// <summary>
    /// The first header byte, both sent and expected in every reply.
    /// </summary>
    const byte HEADER_VERTYPE = 0b11111111;
    private readonly UdpClient _udp;
    private readonly IPEndPoint _remote;
    private int _packetId;
    private readonly int _timeoutMs;

    public Rbcp(string deviceIp = "192.168.10.16", int udpPort = 4660, int timeoutMs = 3000)
    {
        _remote = new IPEndPoint(IPAddress.Parse(deviceIp), udpPort);
        _udp = new UdpClient();
        // When no reply arrives within this time, Receive throws a SocketException with TimedOut,
        // which SendRecv turns into RbcpTimeout.
        _udp.Client.ReceiveTimeout = timeoutMs;
        _timeoutMs = timeoutMs;
    }

    private byte[] MakeHeader(byte readWrite, uint address, byte length, byte packetId)
    {
        if (address > 0xFFFFFFFF || length > 0xFF)
            throw new ArgumentOutOfRangeException();

        // HEADER_READ gives command 0b11000000; any other value gives the write command
        // 0b10000000.
        byte rW = (readWrite == HEADER_READ) ? (byte)0b11000000 : (byte)0b10000000;
        // Layout is version/type, command, packet id, length, then the address big-endian; address
        // 0x12345678 gives bytes 0x12, 0x34, 0x56, 0x78.
        return new byte[]
        {
            HEADER_VERTYPE,
            rW,
            packetId,
            length,
            (byte)((address >> 24) & 0xFF),
            (byte)((address >> 16) & 0xFF),
            (byte)((address >> 8) & 0xFF),
            (byte)(address & 0xFF)
        };
    }

    /// <summary>
    /// Reads from RBCP registers over UDP.
    /// </summary>
    /// <param name="registerAddress">The register address to read from. Must be <= 0xFFFFFFFF.</param>
    /// <param name="length">Number of bytes to read. Must be <= 0xFF.</param>
    /// <returns>Byte array containing the read data.</returns>
    public byte[] Read(uint registerAddress, byte length)
    {
        // The id is taken before IncrementPacketId so that the reply is checked against the id
        // actually sent.
        byte sendPacketId = (byte)_packetId;
        byte waitPacketId = (byte)_packetId;
        byte[] header = MakeHeader(HEADER_READ, registerAddress, length, sendPacketId);
        IncrementPacketId();
        return SendRecv(header, waitPacketId);
    }

    /// <summary>
    /// Writes data to RBCP registers over UDP.
    /// </summary>
    /// <param name="registerAddress">The register address to write to. Must be <= 0xFFFFFFFF.</param>
    /// <param name="packetData">Data to write. Length must be <= 0xFF.</param>
    /// <returns>Response bytes from the device.</returns>
    public byte[] Write(uint registerAddress, byte[] packetData)
    {
        // The length has to fit the single length byte of the header.
        if (packetData.Length > 0xFF)
            throw new ArgumentOutOfRangeException(nameof(packetData));

        byte sendPacketId = (byte)_packetId;
        byte waitPacketId = (byte)_packetId;
        byte[] header = MakeHeader(HEADER_WRITE, registerAddress, (byte)packetData.Length, sendPacketId);
        IncrementPacketId();

        // The datagram is the header followed by the data, so 4 data bytes give a 12-byte packet.
        byte[] packet = new byte[header.Length + packetData.Length];
        Buffer.BlockCopy(header, 0, packet, 0, header.Length);
        Buffer.BlockCopy(packetData, 0, packet, header.Length, packetData.Length);

        return SendRecv(packet, waitPacketId);
    }

    private void IncrementPacketId()
    {
        _packetId++;
        // Keeps the counter in 0 to 255, matching the byte cast; after 255 the next id is 0.
        if (_packetId >= 256) _packetId = 0;
    }

    private byte[] SendRecv(byte[] packet, byte waitId)
    {
        // send packet
        try
        {
            _udp.Send(packet, packet.Length, _remote);
        }
        catch (Exception e)
        {
            throw new RbcpError("RBCP Socket Error on send: " + e.Message);
        }

        // receive packet
        IPEndPoint remote = null;
        byte[] received;
        try
        {
            received = _udp.Receive(ref remote);
        }
        catch (SocketException ex) when (ex.SocketErrorCode == SocketError.TimedOut)
        {
            throw new RbcpTimeout();
        }
        catch (Exception e)
        {
            throw new RbcpError("RBCP: Exception when receiving packet: " + e.Message);
        }

        return ProcessResponse(received, waitId);
    }

    private byte[] ProcessResponse(byte[] packet, byte waitId)
    {
        // check packet validity
        if (packet.Length < HEADER_SIZE)
            throw new RbcpError($"RBCP header too short ({packet.Length}/{HEADER_SIZE})");
        if (packet[0] != HEADER_VERTYPE)
            throw new RbcpError("RBCP Header Version Mismatch");
        // bus error? return bits: 0 (LSB):bus error, 7 (MSB): packet ID mismatch
        if ((packet[1] & 0b1) != 0)
            throw new RbcpBusError();
        // A reply carrying another id, such as a late answer to an earlier request that timed out,
        // is rejected.
        if (packet[2] != waitId)
            throw new RbcpError("RBCP Packet ID Mismatch");

        // Returns everything after the 8-byte header; a 12-byte reply gives 4 bytes.
        byte[] retPacket = new byte[packet.Length - HEADER_SIZE];
        Buffer.BlockCopy(packet, HEADER_SIZE, retPacket, 0, retPacket.Length);
        return retPacket;
    }

    public void Dispose()
    {
        _udp?.Close();
    }
}
