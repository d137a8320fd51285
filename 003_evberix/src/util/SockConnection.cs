/*
 * Wraps one TCP client for streamed reads and one UDP client for request-and-reply exchanges. For
 * TCP, TcpConnect comes first, then CreateStream, and only then TcpGet, which reports no
 * connection, a read error or a byte count. For UDP, UdpConnect fixes the peer and the receive
 * timeout, and UdpSendRead sends one datagram and blocks for one reply.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace evberix.util;

public class SockConnection
{
    private UdpClient udpClient;
    private TcpClient tcpClient;
    private Stream _stream;

    public SockConnection()
    {
        tcpClient = new TcpClient();
        udpClient = new UdpClient();
    }

    public bool TcpConnect(string addr, int port)
    {
        // Any earlier connection and its stream are closed before a new client replaces it.
        if (tcpClient != null)
            TcpDisconnect();

        tcpClient = new TcpClient();
        // A failed connect throws from here, so the method returns only true.
        tcpClient.Connect(addr, port);
        tcpClient.ReceiveBufferSize = 104_857_600; // Set max buffer size to 100 MB
        return true;
    }

    public void CreateStream(int timeoutMsec = 1000)
    {
        // When the client is not connected, the stream stays null and TcpGet returns 0.
        if (tcpClient.Connected)
        {
            _stream = tcpClient.GetStream();
            // A read that waits longer than this throws IOException, which TcpGet reports as -1.
            _stream.ReadTimeout = timeoutMsec;
        }
        else
        {
            _stream = null;
        }
    }

    public bool TcpDisconnect()
    {
        _stream?.Close();
        _stream = null;

        tcpClient?.Close();
        tcpClient = null;
        return true;
    }

    public bool UdpConnect(string addr, int port, int timeoutMsec = 1000)
    {
        UdpDisconnect();
        udpClient = new UdpClient();
        udpClient.Connect(addr, port);
        // A reply that does not come within this time makes UdpSendRead throw a SocketException.
        udpClient.Client.ReceiveTimeout = timeoutMsec;
        return true;
    }

    public bool UdpDisconnect()
    {
        // UdpConnect calls this before creating a new client, so the previous socket is always
        // closed first.
        udpClient.Close();
        return true;
    }

    /// <summary>
    /// Reads data from the TCP stream.
    /// Returns:
    ///  - 0: No connection
    ///  - -1: Read error (see errMes)
    ///  - otherwise: Number of bytes read
    /// </summary>
    public int TcpGet(ref byte[] data, int offset, int length, out string errMes)
    {
        errMes = string.Empty;
        // Stream.Read also returns 0 when the peer has closed the connection, so a 0 can come from
        // the read itself.
        if (tcpClient == null || _stream == null)
        {
            Logger.Instance.Debug("NO Connection Instance");
            return 0;
        }

        if (!tcpClient.Connected)
        {
            Logger.Instance.Debug("NO Connected");
            return 0;
        }

        try
        {
            int numbytes = _stream.Read(data, offset, length);
            return numbytes;
        }
        catch (IOException ex)
        {
            errMes = "TCP Read IO Exception: " + ex.Message;
            Logger.Instance.Debug(errMes);
            return -1;
        }
        catch (ObjectDisposedException ex)
        {
            errMes = "Stream already disposed: " + ex.Message;
            Logger.Instance.Debug(errMes);
            return -1;
        }
        catch (Exception ex)
        {
            errMes = "TCP Get Unexcepted Error: " + ex.Message;
            Logger.Instance.Debug(errMes);
            return -1;
        }
    }

    public void SetTcpBuffer(int size)
    {
        // Needs a client, so it has to be called while a TCP connection is open.
        tcpClient.ReceiveBufferSize = size;
    }


    public int UdpSend(byte[] send, int address)
    {
        // UdpClient.Send reads its int argument as the count of bytes from send to transmit, to
        // the peer set in UdpConnect.
        return udpClient.Send(send, address);
    }

    public byte[] UdpSendRead(byte[] send, int address)
    {
        UdpSend(send, address);
        IPEndPoint? remote = null;
        // Blocks until the next datagram arrives or the receive timeout makes Receive throw a
        // SocketException.
        var receive = udpClient.Receive(ref remote);
        return receive;
    }
}
