/*
 * Buffers the bytes that arrive in DataReceived into a memory stream and lets a caller block until
 * a given end pattern shows up. ReadTillPatternReached first searches leftover bytes under the
 * lock. If they hold no match, it marks a search active, arms a one-shot timer for ReadTimeout and
 * waits on a manual-reset event. DataReceivedHandler, on finding the pattern, or TimeoutHandler,
 * on expiry, clears the search flag and sets the event; both test that flag under the same lock,
 * so only the first of them acts. The reader then cuts the buffer just after the first match and
 * keeps the rest for the next read.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace AltaZa.Util.IO
{
    /// <summary>
    /// Collects bytes from DataReceived into ReadBuffer, also between reads.
    /// ReadTillPatternReached blocks until EndPattern shows up in the buffer or ReadTimeout
    /// elapses.
    /// </summary>
    public class EndPatternAwareSerialPortForWindows : EndPatternAwareSerialPort
    {
        public EndPatternAwareSerialPortForWindows()
        {
            // The timer starts disarmed; each wait arms it with one due time and no period.
            Timer = new Timer(TimeoutHandler, null, Timeout.Infinite, Timeout.Infinite);
            ReadBufferLocker = new object();
            _searchInOperation = false;
            _timeoutExceptionOccured = false;
            EndPatternReachedSignal = new ManualResetEvent(false);
            ReadBuffer = new MemoryStream();
            BaseSerialPort.DataReceived += DataReceivedHandler;
        }

        public override void Open()
        {
            base.Open();
            lock (ReadBufferLocker)
            {
                // Dropping bytes from an earlier session stops a new read from matching them.
                ReadBuffer.SetLength(0);
            }
        }

        public override byte[] ReadTillPatternReached(byte[] endPattern)
        {
            if (!BaseSerialPort.IsOpen)
            {
                throw new InvalidOperationException("Port not opened");
            }
            EndPattern = endPattern;
            lock (ReadBufferLocker)
            {
                // Bytes left by an earlier read may already hold the pattern.
                if (IsEndPatternFound())
                {
                    return ExtractResultAndTruncateReadBuffer();
                }
                _searchInOperation = true;
            }
            Timer.Change(ReadTimeout, Timeout.Infinite);
            EndPatternReachedSignal.WaitOne();
            Timer.Change(Timeout.Infinite, Timeout.Infinite);
            // The event is manual-reset and would stay signalled, so the next read would return at
            // once without this reset.
            EndPatternReachedSignal.Reset();
            if (_timeoutExceptionOccured)
            {
                // Cleared before throwing so the following read does not report a stale timeout.
                _timeoutExceptionOccured = false;
                throw new TimeoutException("Timeout while reading from serial port");
            }
            return ExtractResultAndTruncateReadBuffer();
        }

        private byte[] ExtractResultAndTruncateReadBuffer()
        {
            byte[] result;
            lock (ReadBufferLocker)
            {
                // Example: buffer "AB\r\nCD" with pattern "\r\n" gives FirstOccurenceIndex 2 and
                // length 4, so the result is "AB\r\n" and "CD" stays for the next read.
                int length = FirstOccurenceIndex + EndPattern.Length;
                var readBuffer = ReadBuffer.ToArray();
                result = readBuffer.Take(length).ToArray();
                var remainingPart = readBuffer.Skip(length).ToArray();
                ReadBuffer = new MemoryStream();
                ReadBuffer.Write(remainingPart, 0, remainingPart.Length);
            }
            return result;
        }

        private void TimeoutHandler(object notUsed)
        {
            lock (ReadBufferLocker)
            {
                // A search that already found its pattern is not turned into a timeout.
                if (!_searchInOperation)
                {
                    return;
                }
                _searchInOperation = false;
                _timeoutExceptionOccured = true;
                EndPatternReachedSignal.Set();
            }
        }

        private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            // Data arriving outside a search is buffered too; the next read searches it first.
            // The lock keeps appending and searching atomic with respect to
            // ExtractResultAndTruncateReadBuffer.
            lock (ReadBufferLocker)
            {
                TransferDataFromSerialPort2ReadBuffer((SerialPort)sender);
                if (_searchInOperation && IsEndPatternFound())
                {
                    _searchInOperation = false;
                    EndPatternReachedSignal.Set();
                }
            }
        }

        private void TransferDataFromSerialPort2ReadBuffer(SerialPort sp)
        {
            var buffer = new byte[sp.BytesToRead];
            int read = BaseSerialPort.Read(buffer, 0, buffer.Length);
            // Only the count actually read is written, which may be less than the array size.
            ReadBuffer.Write(buffer, 0, read);
        }

        private bool IsEndPatternFound()
        {
            // GetBuffer exposes the backing array, which can be longer than the written data,
            // hence ReadBuffer.Length as the bound.
            var firstIndex = ReadBuffer.GetBuffer().LocateIndexOfAllOccurenceOfBytePattern(0, (int)ReadBuffer.Length, EndPattern);
            if (firstIndex.Length == 0)
            {
                return false;
            }
            // Only the first match counts; the extraction step cuts right after it.
            FirstOccurenceIndex = firstIndex[0];
            return true;
        }

        private Timer Timer { get; set; }

        private volatile bool _searchInOperation;

        private volatile bool _timeoutExceptionOccured;

        private object ReadBufferLocker { get; set; }

        private int FirstOccurenceIndex { get; set; }

        private byte[] EndPattern { get; set; }

        private MemoryStream ReadBuffer { get; set; }

        private ManualResetEvent EndPatternReachedSignal { get; set; }
    }
}
