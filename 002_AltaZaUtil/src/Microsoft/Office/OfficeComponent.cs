namespace AltaZa.Util.Microsoft.Office
{
    /// <summary>
    /// Enumeration of Office components
    /// </summary>
    public enum OfficeComponent
    {
        /// <summary>
        /// Microsoft Word
        /// </summary>
        [ExecutableFilename("winword.exe")]
        Word,

        /// <summary>
        /// Microsoft Excel
        /// </summary>
        [ExecutableFilename("excel.exe")]
        Excel,

        /// <summary>
        /// Microsoft Powerpoint
        /// </summary>
        [ExecutableFilename("powerpnt.exe")]
        PowerPoint,

        /// <summary>
        /// Microsoft Outlook
        /// </summary>
        [ExecutableFilename("outlook.exe")]
        Outlook
    }
}
