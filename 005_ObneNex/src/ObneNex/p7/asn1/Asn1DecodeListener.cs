/*
 * Callback contract for reporting each decoded ASN.1 element, any exception, and the end of input.
 */
using System;
using System.Runtime.CompilerServices;

namespace ObneNex.p7.asn1
{
	public interface Asn1DecodeListener
    {
        bool decodeCallback(Asn1Element element);
        void exceptionCallback(Exception e);
        void noMoreElementsCallback();
    }
}
