using evberix.util;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace evberix.model
{
    /// <summary>
    /// Receives data from TCP and sends it to the next queue
    /// </summary>
    public class TcpReceiverStage : IPipelineStage
    {
        /// <summary>
        /// Output Queue
        /// </summary>
        private IEnumerable<BlockingCollection<RefCountedBuffer>> _outputs;

        /// <summary>
        /// Buffer size
        /// </summary>
        private int _bufferSize;

        /// <summary>
        /// IP address for TCP connection
        /// </summary>
        private string _ipAddress;

        /// <summary>
        /// Port number for TCP connection
        /// </summary>
        private int _port;

        /// <summary>
        /// Timeout period for TCP socket in milliseconds
        /// </summary>
        private int _tcpSocketTimeoutMsec;

        /// <summary>
        /// Flag indicating whether the reception thread is running
        /// </summary>
        private volatile bool _running;

        /// <summary>
        /// Thread that executes the TCP receiving process
        /// </summary>
        private Thread _thread;

        /// <summary>
        /// Total number of bytes received
        /// </summary>
        private long _count;

        /// <summary>
        /// Start time of receiving process
        /// </summary>
        private DateTime _start;

        /// <summary>
        /// End time of receiving process
        /// </summary>
        private DateTime _stop;

        /// <summary>
        /// Flag to explicitly stop trying to receive
        /// </summary>
        private bool _pauseFlg;

        /// <summary>
        /// Flag indicating whether or not to stop (flag set before sending stop)
        /// </summary>
        private bool _stopSignal;

        /// <summary>
        /// Occurs when an error occurs in the receiving process.
        /// </summary>
        protected Action<Exception> _onProcessErrorOccured;
        public void SetOnProcessErrorOccured(Action<Exception> onProcessErrorOccured)
        {
            _onProcessErrorOccured = onProcessErrorOccured;
        }

        /// <summary>
        /// Triggered when a TCP disconnection occurs.
        /// </summary>
        protected Action _onProcessDisconnectOccured;
        public void SetOnProcessDisconnectOccured(Action onProcessDisconnectOccured)
        {
            _onProcessDisconnectOccured = onProcessDisconnectOccured;
        }

        protected bool _errorStopFlg;


        private SockConnection _connect = new SockConnection();

        /// <summary>
        /// Constructor
        /// </summary>
        public TcpReceiverStage()
        {
            _bufferSize = Params.BufferSize;
            _count = 0;
        }

        public void SetBufferSize(int bufferSize)
        {
            _bufferSize = bufferSize;
        }

        public void SetConnectionInfo(string ipAddress, int port, int tcpSocketTimeoutMsec)
        {
            _ipAddress = ipAddress;
            _port = port;
            _tcpSocketTimeoutMsec = tcpSocketTimeoutMsec;
        }

        public void SetOutputQueueCollection(params BlockingCollection<RefCountedBuffer>[] outputs)
        {
            _outputs = outputs;
        }

        /// <summary>
        /// Start the task
        /// </summary>
        public void Start(Measurement measurement)
        {
            _errorStopFlg = false;

            if (_outputs == null)
            {
                return;
            }
            _running = true;
            _pauseFlg = false;
            _stopSignal = false;
            string tcpErrorMes = string.Empty;
            ElapsedTimer timer = new ElapsedTimer(-1000);
            // Runs on its own thread because Add blocks while a bounded output queue is full.
            _thread = new Thread(() =>
            {
                // Data receiving is done in another thread in case the queue becomes full.

                _connect = new SockConnection();
                _connect.TcpConnect(_ipAddress, _port);
                _connect.CreateStream(_tcpSocketTimeoutMsec);

                _count = 0;
                _start = DateTime.Now;
                _stop = DateTime.Now;
                bool errorStopFlg = false;

                while (_running)
                {
                    // Each rented buffer is filled to _bufferSize before it is forwarded; only a
                    // pause forwards a shorter buffer.
                    var buffer = RefCountedBuffer.Rent(_bufferSize);
                    byte[] chunk = buffer.Buffer;
                    int totalRead = 0;
                    try
                    {
                        while (_running && totalRead < _bufferSize)
                        {
                            if (_pauseFlg)
                            {
                                // Wait while the reception is paused
                                Thread.Sleep(50);
                                continue;
                            }
                            // A return of -1 signals an error described in tcpErrorMes; 0 is
                            // treated as the connection having ended.
                            int bytesRead = _connect.TcpGet(ref chunk, totalRead, _bufferSize - totalRead, out tcpErrorMes);
                            // A pause during the read forwards the partial buffer, with Length set
                            // to the bytes actually received.
                            if (_pauseFlg)
                            {
                                // The reception has been interrupted, but the data is processed as it is since it has been able to receive.

                                if (!buffer.Timestamp.HasValue)
                                {
                                    buffer.Timestamp = DateTime.UtcNow;
                                }
                                // A read cut off by the pause's disconnect returns -1, which adds nothing.
                                totalRead += Math.Max(bytesRead, 0);
                                _count += Math.Max(bytesRead, 0);
                                break;
                            }
                            if (bytesRead <= 0)
                            {
                                if (_pauseFlg)
                                {
                                    // Paused: keep waiting until the reception is resumed
                                    continue;
                                }

                                // After PrepareStop, the disconnect caused by the stop itself is
                                // not logged as an error.
                                if (!_stopSignal)
                                {
                                    if (bytesRead == -1)
                                    {
                                        measurement.Error($"TcpGet Error:{tcpErrorMes}");
                                    }
                                    else
                                    {
                                        measurement.Error($"TcpGet returns {bytesRead}");
                                    }
                                }

                                // Session disconnected
                                errorStopFlg = true;
                                // Both zero and negative results end the loop through
                                // errorStopFlg; only a negative result clears _running here.
                                if (bytesRead < 0)
                                {
                                    _running = false;
                                }
                                break;
                            }

                            // fix timestamp
                            if (!buffer.Timestamp.HasValue)
                            {
                                buffer.Timestamp = DateTime.UtcNow;
                            }

                            totalRead += bytesRead;
                            _count += bytesRead;
                        }

                        if (errorStopFlg)
                        {
                            // The disconnect callback fires only once, and not after an error or
                            // an errorStop request has already been flagged.
                            if (!_errorStopFlg)
                            {
                                _errorStopFlg = true;
                                _running = false;
                                _connect.TcpDisconnect();
                                _onProcessDisconnectOccured?.Invoke();
                            }
                            measurement.Debug("Data Receive end");
                            break;
                        }

                        buffer.Length = totalRead;

                        _stop = DateTime.Now;
                        // 成功したらBufferSize分のデータを全Node向けQueueへ送信
                        foreach (var input in _outputs)
                        {
                            if (!input.IsAddingCompleted)
                            {
                                buffer.AddRef();
                                try
                                {
                                    // The queue-full warning is limited to one per second. Add
                                    // blocks while Count equals BoundedCapacity.
                                    if (timer.GetMsec(false) > 1000 && input.Count == input.BoundedCapacity)
                                    {
                                        timer.Reset();
                                        measurement.Warning("TCP receive buffer queue is full.");
                                    }
                                    input.Add(buffer);
                                }
                                catch (InvalidOperationException ex)
                                {
                                    buffer.Release();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!_errorStopFlg)
                        {
                            _errorStopFlg = true;
                            _running = false;
                            _connect.TcpDisconnect();
                            _onProcessErrorOccured?.Invoke(ex);
                        }
                    }
                    finally
                    {
                        // Drops the receiver's own reference; the queues still hold the ones added
                        // for them.
                        buffer.Release();
                    }
                }

                _running = false;
                _connect.TcpDisconnect();
            });
            _thread.Start();
        }

        /// <summary>
        /// Stop the task
        /// </summary>
        public void Stop(bool errorStopFlg = false)
        {
            try
            {
                _errorStopFlg = errorStopFlg;
                _pauseFlg = false;
                // The outputs are completed before the join, so a thread blocked in Add gets
                // InvalidOperationException and can exit.
                foreach (var output in _outputs)
                {
                    output.CompleteAdding();
                }
                _running = false;
                // Disconnecting ends a read that may be blocked, so the join can return.
                _connect.TcpDisconnect();
                if (Thread.CurrentThread != _thread)
                {
                    // If the Join method is called for the own thread, 
                    // it will stop forever, so it is necessary to judge it.
                    _thread.Join();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex.ToString());
            }
        }

        public void Pause()
        {
            if (_pauseFlg)
            {
                return;
            }
            // The reading thread sees the flag and sleeps instead of reading the closed
            // connection.
            _pauseFlg = true;
            _connect.TcpDisconnect();
        }

        public void Resume()
        {
            if (!_pauseFlg)
            {
                return;
            }
            // The connection is reopened before the flag is cleared, so the reader never resumes
            // on a closed stream.
            _connect.TcpConnect(_ipAddress, _port);
            _connect.CreateStream(_tcpSocketTimeoutMsec);
            _pauseFlg = false;
        }

        /// <summary>
        /// Marks that a stop is about to be requested, so that the following disconnection is not reported as an error.
        /// </summary>
        public void PrepareStop()
        {
            _stopSignal = true;
        }

        public long GetCount()
        {
            return _count;
        }

        public DateTime GetStart()
        {
            return _start;
        }

        public DateTime GetStop()
        {
            return _stop;
        }

        public bool GetRunning()
        {
            return _running;
        }
    }
}
