/*
 * Runs a worker thread that takes reference-counted buffers from one input queue, passes each
 * through the subclass's Process, and adds each yielded buffer to every open output queue. Start
 * launches the thread and Stop joins it, then completes the outputs and drains the input.
 * _errorStopFlg is shared by the worker and Stop. Once it is set, queued buffers are released
 * instead of processed. The first failure in a run completes and empties the input and reports the
 * exception through the error callback.
 */
using evberix.util;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace evberix.model
{
    /// <summary>
    /// Base class for the stages that take buffers from an input queue, process them and pass the results to the output queues
    /// </summary>
    public abstract class BlockingStage : IPipelineStage
    {
        /// <summary>
        /// Queue for input and processing
        /// </summary>
        protected BlockingCollection<RefCountedBuffer> _input;

        /// <summary>
        /// Output queue collection used internally
        /// </summary>
        protected IEnumerable<BlockingCollection<RefCountedBuffer>> _outputs = Enumerable.Empty<BlockingCollection<RefCountedBuffer>>();

        /// <summary>
        /// Thread for incoming data processing
        /// </summary>
        protected Thread _thread;

        /// <summary>
        /// Invoked on the worker thread with only the first exception of a run, whether from
        /// Process or from adding to an output, because the error path first checks _errorStopFlg.
        /// </summary>
        protected Action<Exception> _onProcessErrorOccured;
        public void SetOnProcessErrorOccured(Action<Exception> onProcessErrorOccured)
        {
            _onProcessErrorOccured = onProcessErrorOccured;
        }

        /// <summary>
        /// Reset by Start and set by the worker's error path or by Stop; while true, each buffer
        /// still taken from the input is released unprocessed.
        /// </summary>
        protected bool _errorStopFlg;

        protected BlockingStage() { }

        /// <summary>
        /// Set the input queue
        /// </summary>
        /// <param name="input">Input queue</param>
        public void SetInputQueue(BlockingCollection<RefCountedBuffer> input)
        {
            _input = input;
        }

        public void SetOutputQueueCollection(params BlockingCollection<RefCountedBuffer>[] outputs)
        {
            _outputs = outputs;
        }

        /// <summary>
        /// Start the task
        /// </summary>
        public virtual void Start(Measurement measurement)
        {
            // Without an input queue no thread is created, so Stop returns at once and
            // GetInputQueueCount reports 0.
            if (_input == null)
            {
                return;
            }

            _errorStopFlg = false;

            _thread = new Thread(() =>
            {
                // The consuming enumerable blocks while the queue is empty and ends only once the
                // queue is marked complete and emptied.
                foreach (var buffer in _input.GetConsumingEnumerable())
                {
                    try
                    {
                        if (_errorStopFlg)
                        {
                            buffer.Release();
                            continue;
                        }
                        // The loop never releases the input buffer itself, so Process owns it;
                        // each yielded buffer carries one reference held by this loop.
                        foreach (var proc in Process(buffer))
                        {
                            try
                            {
                                foreach (var output in _outputs)
                                {
                                    if (!output.IsAddingCompleted)
                                    {
                                        // One reference is added per open output so each consumer
                                        // can release on its own; an output completed between the
                                        // check and Add throws InvalidOperationException, and that
                                        // reference is dropped again.
                                        proc.AddRef();
                                        try
                                        {
                                            output.Add(proc);
                                        }
                                        catch (InvalidOperationException)
                                        {
                                            proc.Release();
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                // Drops the loop's reference after fan-out, e.g. with two open
                                // outputs two references are added and this one removed, leaving
                                // one per consumer.
                                proc.Release();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Completing and draining the input here releases every queued buffer and
                        // lets the outer loop end, since the queue is then complete and empty.
                        if (!_errorStopFlg)
                        {
                            _errorStopFlg = true;
                            if (!_input.IsAddingCompleted)
                            {
                                _input.CompleteAdding();
                            }
                            foreach (var remainingBuffer in _input.GetConsumingEnumerable())
                                remainingBuffer.Release();

                            _onProcessErrorOccured?.Invoke(ex);
                        }
                    }
                }
            });
            _thread.Start();
        }

        /// <summary>
        /// Stop the task
        /// </summary>
        public virtual void Stop(bool errorStopFlg = false)
        {
            if (_input == null)
            {
                return;
            }
            try
            {
                // Set before joining so that, with errorStopFlg true, buffers still queued are
                // released rather than processed while the worker finishes.
                _errorStopFlg = errorStopFlg;

                if (Thread.CurrentThread != _thread)
                {
                    // If the Join method is called for the own thread, 
                    // it will stop forever, so it is necessary to judge it.
                    _thread.Join();
                }

                // Outputs are completed only after the worker has ended, so no result is added to
                // a completed queue and downstream loops can finish.
                foreach (var output in _outputs)
                {
                    output.CompleteAdding();
                }
                if (!_input.IsAddingCompleted)
                {
                    _input.CompleteAdding();
                }

                // Releasing buffers that are left after interruption
                foreach (var buffer in _input.GetConsumingEnumerable())
                {
                    buffer.Release();
                }
            }
            catch (Exception ex)
            {
                // Failures while stopping are logged and not rethrown.
                Logger.Instance.Error(ex.ToString());
            }
        }

        public virtual int GetInputQueueCount()
        {
            if (_input == null)
            {
                return 0;
            }
            return _input.Count;
        }

        /// <summary>
        /// Implementations must release the input buffer and yield buffers with one reference each;
        /// the base adds and drops references around the fan-out.
        /// </summary>
        protected abstract IEnumerable<RefCountedBuffer> Process(RefCountedBuffer buffer);
    }
}
