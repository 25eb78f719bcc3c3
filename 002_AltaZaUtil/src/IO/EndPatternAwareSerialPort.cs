using System.IO.Ports;

namespace AltaZa.Util.IO
{
    /// <summary>
    /// A serial port whose reads end at a byte pattern instead of a count.
    /// </summary>
    public abstract class EndPatternAwareSerialPort
    {
        protected EndPatternAwareSerialPort()
        {
            BaseSerialPort = new SerialPort();
        }

        public virtual void Open()
        {
            BaseSerialPort.Open();
        }

        /// <summary>
        /// Returns the bytes read up to and including the end pattern.
        /// </summary>
        public abstract byte[] ReadTillPatternReached(byte[] endPattern);

        /// <summary>
        /// Milliseconds a read may wait for the end pattern.
        /// </summary>
        public int ReadTimeout
        {
            get { return BaseSerialPort.ReadTimeout; }
            set { BaseSerialPort.ReadTimeout = value; }
        }

        public SerialPort BaseSerialPort { get; private set; }
    }
}
