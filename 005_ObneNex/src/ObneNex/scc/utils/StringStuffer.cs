namespace ObneNex.scc.utils
{
    /// <summary>
    /// Plain stand-in for the decoder of the library's hidden strings. It decodes nothing: each
    /// string comes back as given, so what rests on a hidden string fails as it will.
    /// </summary>
    public sealed class StringStuffer
    {
        private static readonly StringStuffer instance = new StringStuffer();

        private StringStuffer()
        {
        }

        public static StringStuffer GetInstance()
        {
            return instance;
        }

        public string Decode64(string hidden)
        {
            return hidden;
        }
    }
}
