namespace AltaZa.Encryption.Mivatra
{
    /// <summary>
    /// Fields of MivatraLiteVer1pt0.AsyncData. The Lite 1.0 writer collects partial content
    /// itself, so nothing hands content over through them.
    /// </summary>
    public sealed class PipeStream
    {
    }

    public sealed class ThreadSignal
    {
    }
}
