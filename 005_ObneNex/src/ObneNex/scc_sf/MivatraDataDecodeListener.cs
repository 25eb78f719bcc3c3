/*
 * Callback contract that reports each decoded MivatraData element, any exception, and the end of
 * elements.
 */
using System;
using System.Runtime.CompilerServices;

namespace ObneNex.scc_sf
{
	public interface MivatraDataDecodeListener
    {
        bool decodeCallback(AltaZa.Encryption.Mivatra.MivatraData element);
        void exceptionCallback(Exception e);
        void noMoreElementsCallback();
    }
}
