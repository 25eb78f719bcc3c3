using System.Collections.Generic;

namespace AltaZa.Encryption.Mivatra
{
    /// <summary>
    /// Base of every version of the Mivatra file format.
    /// </summary>
    public abstract class MivatraFile
    {
        /// <summary>
        /// The fields this version of the format accepts.
        /// </summary>
        protected abstract IEnumerable<MivatraParam> SupportedParams { get; }
    }
}
