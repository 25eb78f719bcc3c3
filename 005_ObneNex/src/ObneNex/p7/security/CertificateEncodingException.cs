/*
 * Exception type for certificate encoding failures; it extends Exception directly, so catching
 * CertificateException will not catch it.
 */
using System;

namespace ObneNex.p7.security {
    public class CertificateEncodingException : Exception {

        public CertificateEncodingException() : base() {
        }

        public CertificateEncodingException(string message) : base(message) {
        }

        public CertificateEncodingException(String message, Exception cause) : base(message, cause) {
        }
    }
}
