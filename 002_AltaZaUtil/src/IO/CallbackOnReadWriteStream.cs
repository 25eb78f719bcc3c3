/*
 * Adapts read and write delegates to a forward-only Stream. The factory methods decide which
 * directions exist by the callbacks they set. Each Read or Write hands its buffer arguments to the
 * matching callback, together with the state object given at creation. A closed flag, set by Close
 * or Dispose, makes every later Read, Write and Flush throw, and seeking, length and position are
 * not supported.
 */
using System;
using System.IO;

namespace AltaZa.Util.IO
{
    public class CallbackOnReadWriteStream : Stream
    {
        /// <summary>
        /// Private, so instances only come from the factory methods, which leave the callbacks they
        /// don't set as null.
        /// </summary>
        private CallbackOnReadWriteStream()
        {
        }

        public static CallbackOnReadWriteStream ForReading(ReadCallback readCallback, Object readState)
        {
            return new CallbackOnReadWriteStream
            {
                ReadCallback = readCallback,
                ReadState = readState,
            };
        }

        public static CallbackOnReadWriteStream ForWriting(WriteCallback writeCallback, Object writeState)
        {
            return new CallbackOnReadWriteStream
            {
                WriteCallback = writeCallback,
                WriteState = writeState,
            };
        }

        public static CallbackOnReadWriteStream ForReadingAndWriting(ReadCallback readCallback, Object readState, WriteCallback writeCallback, Object writeState)
        {
            return new CallbackOnReadWriteStream
            {
                ReadCallback = readCallback,
                ReadState = readState,
                WriteCallback = writeCallback,
                WriteState = writeState,
            };
        }

        #region Overrides of Stream

        public override void Write(byte[] buffer, Int32 offset, Int32 count)
        {
            // Closed is checked before the callback, so a closed stream throws even when writing
            // was allowed.
            if (this.Closed)
                throw new InvalidOperationException("Stream closed");
            if (this.WriteCallback == null)
                throw new InvalidOperationException("Write not allowed");

            this.WriteCallback(this.WriteState, buffer, offset, count);
        }

        public override void WriteByte(Byte value)
        {
            // Routes through Write, so the same closed and permission checks apply to a
            // one-element array.
            this.Write(new[] { value }, 0, 1);
        }

        public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
        {
            if (this.Closed)
                throw new InvalidOperationException("Stream closed");
            if (this.ReadCallback == null)
                throw new InvalidOperationException("Read not allowed");

            // Whatever count the callback returns is passed back unchanged.
            return this.ReadCallback(this.ReadState, buffer, offset, count);
        }

        public override Int32 ReadByte()
        {
            var buffer = new Byte[1];
            var readCount = this.Read(buffer, 0, 1);

            // A zero count means end of stream, which the Stream contract reports as -1 from
            // ReadByte.
            if (readCount == 0)
                return -1;

            return buffer[0];
        }

        public override void SetLength(Int64 value)
        {
            throw new NotSupportedException();
        }

        public override Int64 Seek(Int64 offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Does nothing beyond the closed check, since writes go straight to the callback.
        /// </summary>
        public override void Flush()
        {
            if (this.Closed)
                throw new InvalidOperationException("Stream closed");
        }

        public override Int64 Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override Int64 Length
        {
            get { throw new NotSupportedException(); }
        }

        public override Boolean CanWrite
        {
            // CanWrite and CanRead turn false after Close, matching the checks in Write and Read.
            get { return !this.Closed && this.WriteCallback != null; }
        }

        public override Boolean CanSeek
        {
            get { return false; }
        }

        public override Boolean CanRead
        {
            get { return !this.Closed && this.ReadCallback != null; }
        }

        public override void Close()
        {
            // Only sets the flag; no callback is told that the stream was closed.
            this.Closed = true;
        }

        protected override void Dispose(Boolean disposing)
        {
            // Disposing has the same effect as closing, so a using block leaves the stream closed.
            this.Close();
        }

        #endregion

        private ReadCallback ReadCallback { get; set; }
        private Object ReadState { get; set; }
        private WriteCallback WriteCallback { get; set; }
        private Object WriteState { get; set; }
        private Boolean Closed { get; set; }
    }
}
