/*
 * Exception thrown by the vCard parsing code for malformed input, with message, inner-exception
 * and serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace AltaZa.VCard {
    public class VCardException : Exception {
        public VCardException(string message) : base(message) {
        }
        public VCardException(string message, Exception innerException) : base(message, innerException) {
        }
        public VCardException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
