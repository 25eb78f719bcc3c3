/*
 * Exception type that carries an optional message and inner cause, each constructor forwarding
 * them unchanged to System.Exception.
 */
using System;

namespace ObneNex.p7.asn1
{
    public class BerConversionException : Exception
    {
        public BerConversionException()
        {
        }

        public BerConversionException(String message) : base(message)
        {
        }

        public BerConversionException(String message, Exception cause) : base(message, cause)
        {
        }

        /// <summary>
        /// A null message makes Exception report its default message text, while the cause is kept
        /// as the inner exception.
        /// </summary>
        public BerConversionException(Exception cause) : base(null, cause)
        {
        }
    }

}
