/*
 * General certificate exception whose three constructors pass an optional message and inner cause
 * straight to the base Exception.
 */
using System;

namespace ObneNex.p7.security {
    public class CertificateException : Exception {
        public CertificateException() : base() {
        }

        public CertificateException(string message) : base(message) {
        }

        public CertificateException(String message, Exception cause) : base(message, cause) {
        }
    }
}
