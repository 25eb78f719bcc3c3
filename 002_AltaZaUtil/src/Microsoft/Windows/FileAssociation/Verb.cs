namespace AltaZa.Util.Microsoft.Windows.FileAssociation
{
    /// <summary>
    /// Verb is a command that can be performed on a specific file type
    /// </summary>
    public class Verb
    {
        /// <summary>
        /// This is the verb name shown for the file type.
        /// </summary>
        public string Name { get; set; }

        public string PathAndArgument { get; set; }
    }
}
