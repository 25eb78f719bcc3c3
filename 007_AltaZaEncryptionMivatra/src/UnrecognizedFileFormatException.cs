/*
 * An exception type deriving from FormatException, so handlers catching FormatException also catch
 * it; every constructor passes its arguments unchanged to the base.
 */
using System;

namespace AltaZa.Encryption.Mivatra
{

    public class UnrecognizedFileFormatException : FormatException
    {
        public UnrecognizedFileFormatException() : base() { }
        public UnrecognizedFileFormatException(string message) : base(message) { }
        public UnrecognizedFileFormatException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Rebuilds the exception from serialized data through the base serialization constructor.
        /// </summary>
        public UnrecognizedFileFormatException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

}
