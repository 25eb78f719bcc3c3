/*
 * Holds the message texts that the Mivatra readers and writers put in their exceptions.
 */
namespace AltaZa.Encryption.Mivatra
{
    /// <summary>
    /// Messages of the exceptions the Mivatra files throw.
    /// </summary>
    static class MivatraMsg
    {
        /// <summary>
        /// The {0} placeholder is filled in by string.Format.
        /// </summary>
        public const string FileParamTypeValidation = "The value is not a field of {0} that this file version supports.";
        public const string ParamNotAvailableYet = "The field is not available: the count that allows it is not set.";
        public const string ParamIsHeader = "The field is a header, not a content.";
        public const string IndexMustBe0 = "The index must be 0.";
        public const string OperationCancelled = "The operation was cancelled.";
    }
}
