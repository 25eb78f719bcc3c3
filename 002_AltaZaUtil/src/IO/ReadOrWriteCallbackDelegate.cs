using System;

namespace AltaZa.Util.IO
{
    /// <summary>
    /// Provide an option to specify a read callback to the stream.
    /// </summary>
    /// <param name="buffer">Buffer to be read.</param>
    /// <param name="offset">Offset within the buffer to be started from.</param>
    /// <param name="count">Number of bytes to be read.</param>
    public delegate int ReadCallback(object state, byte[] buffer, int offset, int count);

    /// <summary>
    /// Provide an option to specify a write callback to the stream
    /// </summary>
    /// <param name="buffer">Buffer to be written.</param>
    /// <param name="offset">Offset within the buffer to be started from.</param>
    /// <param name="count">Number of bytes to be written.</param>
    public delegate void WriteCallback(object state, byte[] buffer, int offset, int count);  
  
    /// <summary>  
    /// Provide an option to specify a close callback to the stream. This callback   
    /// will be called once when stream is closed.  
    /// </summary>  
    public delegate void CloseCallback(object state);  
}  
