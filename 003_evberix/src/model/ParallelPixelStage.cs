/*
 * Pipeline stage that reorders pixel data in parallel. Its own consumer thread gathers incoming
 * buffers into batches of four, runs Process on each buffer of a batch on worker threads, and
 * forwards the results to every output in arrival order. The first error stops the stage, drains
 * and releases the remaining input, and reports the exception.
 */
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Threading;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using evberix.model;
using evberix.util;

namespace evberix.model
{
    public class ParallelPixelStage : BlockingStage
    {
        int[] _indexMap;
        private const int BatchSize = 4; // バッチサイズ
        bool _enableInvert = false;

        public ParallelPixelStage() : base() { }

        public void SetInvert(bool enableInvert) => _enableInvert = enableInvert;


        public override void Start(Measurement measurement)
        {
            if( _input == null ) return;
            _errorStopFlg = false;

            _thread = new Thread(() =>
            {
                var batch = new List<RefCountedBuffer>(BatchSize);

                // 従来通りコンシューマー側でバッチ処理
                foreach( var buffer in _input.GetConsumingEnumerable() )
                {
                    // Full batches are processed as they fill; the partial batch left when the
                    // input completes is handled after the loop.
                    batch.Add(buffer);
                    if( batch.Count == BatchSize )
                    {
                        ProcessBatch(ref batch);
                    }
                }
                ProcessBatch(ref batch);
            });
            _thread.Start();
        }

        void ProcessBatch(ref List<RefCountedBuffer> batch)
        {
            try
            {
                if( batch.Count == 0 ) return;
                if( _errorStopFlg  ) return;

                // Results are stored by input index, so the output order does not depend on which
                // worker finishes first.
                var resultList = new RefCountedBuffer[batch.Count];

                // 何もせず、シンプルに並列処理
                
                var _batch = batch;
                Parallel.For(0, _batch.Count, new ParallelOptions
                {
                    MaxDegreeOfParallelism = Environment.ProcessorCount
                }, i =>
                {
                    // Process が「1件だけ yield」する保証を2段で担保
                    using var enumerator = Process(_batch[i]).GetEnumerator();

                    // Process is an iterator, so its body runs inside MoveNext on the worker
                    // thread. Any exception there reaches Parallel.For and comes back as an
                    // AggregateException.
                    if( !enumerator.MoveNext() )
                        throw new InvalidOperationException("Process must return exactly 1 buffer, but returned 0.");

                    var single = enumerator.Current;

                    if( enumerator.MoveNext() )
                        throw new InvalidOperationException("Process must return exactly 1 buffer, but returned 2+.");

                    resultList[i] = single;
                });


                // アウトプット配信 (結果順はインデックス順)
                for( int i = 0; i < resultList.Length; i++ )
                {
                    var result = resultList[i];
                    try
                    {
                        foreach( var output in _outputs )
                        {
                            // Each output gets its own reference before Add; if Add throws because
                            // that collection no longer accepts items, the reference is taken
                            // back.
                            result.AddRef();

                            try
                            {
                                output.Add(result);     // blocking（backpressure維持） 
                            } catch( InvalidOperationException )
                            {
                                // 下流が先にCompleteしていたら、加算した参照を戻す
                                result.Release();
                            }



                        }
                    }
                    finally
                    {
                        // Drops the reference the result held from Rent, leaving only the
                        // references held by the outputs.
                        result.Release();
                    }
                }



            } catch( AggregateException ex )
            {
                if( !_errorStopFlg )
                {
                    _errorStopFlg = true;
                    if( !_input.IsAddingCompleted ) _input.CompleteAdding();

                    // 残りも回収（guaranteeのため）
                    foreach( var b in _input.GetConsumingEnumerable() )
                        b.Release();

                    // Only the first error is reported, and only its first inner exception; later
                    // batches return at once because the flag is set.
                    _onProcessErrorOccured?.Invoke(ex.InnerExceptions.First()); 
                }



                return;
            } catch( Exception ex )
            {
                if( !_errorStopFlg )
                {
                    _errorStopFlg = true;
                    if( !_input.IsAddingCompleted ) _input.CompleteAdding();
                    // 残りも回収（guaranteeのため）
                    foreach( var b in _input.GetConsumingEnumerable() )
                        b.Release();

                    _onProcessErrorOccured?.Invoke(ex);
                }



                return;
            }
            finally
            {

                // The inputs are released here in every case (success, error or early return),
                // since Process does not release them. Clearing the list lets the caller reuse it
                // for the next batch.
                foreach( var b in batch )
                    b.Release();

                batch.Clear();
            }
        }

        public void SetIndexMap(int[] indexMap)
        {
            _indexMap = indexMap;
        }

        // バッファ処理を定義する。
        protected override IEnumerable<RefCountedBuffer> Process(RefCountedBuffer buffer)
        {
            // If filling the rented buffer throws, the buffer is released before the exception is
            // rethrown, so it is not left rented.
            RefCountedBuffer outBuffer = RefCountedBuffer.Rent(Params.BufferSize);

            try
            {
                // The source skips Params.Header.Length bytes and reads the payload as 16-bit
                // values in machine byte order.
                ReadOnlySpan<ushort> src = MemoryMarshal.Cast<byte, ushort>(buffer.Buffer.AsSpan(Params.Header.Length, Params.PayloadSize));
                Span<ushort> dst = MemoryMarshal.Cast<byte, ushort>(outBuffer.Buffer.AsSpan(0, Params.PixelDataSize));

                for( int a = 0; a < Params.MemoryAddressCount; a++ )
                {
                    for( int p = 0; p < Params.PixelCount; p++ )
                    {
                        // Output index a*PixelCount+p takes its value from the source index stored
                        // at the same position in _indexMap. With PixelCount 4, address 1 pixel 2
                        // fills output 6 from source _indexMap[6].
                        int srcIndex = _indexMap[a * Params.PixelCount + p];
                        ushort pixelData = src[srcIndex];

                        // Inverting keeps the upper byte and clears bits 6 and 7; for example,
                        // 0x0010 inverts to 0xFFEF, and masking gives 0xFF2F.
                        if( _enableInvert )
                            pixelData = (ushort)((~pixelData) & 0xFF3F); // 結果の上位ビットが立たないようにする

                        dst[a * Params.PixelCount + p] = pixelData;
                    }
                }

                outBuffer.Length = Params.PixelDataSize;
                outBuffer.EventDataNumber = buffer.EventDataNumber;
                outBuffer.SubEventDataNumber = buffer.SubEventDataNumber;
                outBuffer.Timestamp = buffer.Timestamp;

            }
            catch( Exception ) // 理論上ならない
            {
                outBuffer.Release();
                throw;
            }

            yield return outBuffer;

        }
    }
}
