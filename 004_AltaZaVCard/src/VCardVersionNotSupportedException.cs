/*
 * Exception for an unsupported vCard version, with a message, message plus inner exception, or
 * serialized-data constructor.
 */
using System;
using System.Runtime.Serialization;

namespace AltaZa.VCard
{
    public class VCardVersionNotSupportedException : Exception
    {
        public VCardVersionNotSupportedException(string message) : base(message)
        {
        }

        public VCardVersionNotSupportedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public VCardVersionNotSupportedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
