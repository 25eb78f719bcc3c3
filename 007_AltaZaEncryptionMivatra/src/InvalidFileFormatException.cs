using System;
using System.Runtime.Serialization;

namespace AltaZa.Encryption.Mivatra
{
    /// <summary>
    /// The exception that is thrown when an error in the input file format is found.
    /// </summary>
    [Serializable]
    public class InvalidFileFormatException : FormatException
    {
        // Exceptions in .NET must expose these constructors in order to be serializable
        
        public InvalidFileFormatException() : base() { }
        /// <summary>
        /// Deriving from FormatException means a catch for FormatException also takes
        /// malformed-file errors.
        /// </summary>
        public InvalidFileFormatException(string message) : base(message) { }
        public InvalidFileFormatException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Called during deserialization to restore the message and inner exception.
        /// </summary>
        public InvalidFileFormatException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
