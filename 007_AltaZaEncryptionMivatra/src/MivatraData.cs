namespace AltaZa.Encryption.Mivatra
{
    /// <summary>
    /// One field of a Mivatra file, as written to or read from it: a header value, or content
    /// bytes (whole, or a chunk at an offset).
    /// </summary>
    public sealed class MivatraData
    {
        private MivatraData(MivatraParam param, bool isHeader, int headerValue, byte[] contentValue, int offset, bool isLast)
        {
            Param = param;
            IsHeader = isHeader;
            HeaderValue = headerValue;
            ContentValue = contentValue;
            Offset = offset;
            IsLast = isLast;
        }

        public static MivatraData GetWriteHeaderData(MivatraParam param, int value)
        {
            return new MivatraData(param, true, value, null, 0, true);
        }

        public static MivatraData GetWriteCompleteContentData(MivatraParam param, byte[] value)
        {
            return GetWritePartialContentData(param, value, 0, true);
        }

        /// <summary>
        /// A chunk of a content, written at offset; isLast marks the content complete.
        /// </summary>
        public static MivatraData GetWritePartialContentData(MivatraParam param, byte[] chunk, int offset, bool isLast)
        {
            return new MivatraData(param, false, 0, chunk, offset, isLast);
        }

        /// <summary>
        /// A request for the whole value of a field.
        /// </summary>
        public static MivatraData GetReadCompleteData(MivatraParam param)
        {
            return new MivatraData(param, false, 0, null, 0, true);
        }

        internal static MivatraData GetReadResult(MivatraParam param, bool isHeader, int headerValue, byte[] contentValue)
        {
            return new MivatraData(param, isHeader, headerValue, contentValue, 0, true);
        }

        public MivatraParam Param { get; private set; }
        public bool IsHeader { get; private set; }
        public int HeaderValue { get; private set; }
        public byte[] ContentValue { get; private set; }
        public int Offset { get; private set; }
        public bool IsLast { get; private set; }
    }
}
