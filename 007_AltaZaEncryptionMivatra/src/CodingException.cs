/*
 * Internal exception type deriving straight from Exception; its four constructors only forward an
 * optional message, inner exception or serialization data to the base class.
 */
using System;
using System.Runtime.Serialization;
 
namespace AltaZa.Encryption.Mivatra
{
    [Serializable]
    class CodingException : Exception
    {
        public CodingException() : base() { }
        public CodingException(string message) : base(message) { }
        public CodingException(string message, Exception innerException) : base(message, innerException) { }
        public CodingException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
